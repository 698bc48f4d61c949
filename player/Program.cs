// The start: stands in for Unity loading the first scene, running the frame loop and passing
// touches to the UI. Options (after `--`): --prefs FILE, --seed N. Commands, one a line on
// standard input: tap PATH, type PATH TEXT, down|drag|up PATH X Y, wait SECONDS, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1f / 30f;

    static Transform content;

    public static int Main(string[] args)
    {
        string prefs = "playerprefs.txt";
        int? seed = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length)
            {
                prefs = args[++i];
            }
            else if (args[i] == "--seed" && i + 1 < args.Length)
            {
                seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
            }
        }
        PlayerPrefs.FilePath = prefs;
        if (seed.HasValue)
        {
            UnityEngine.Random.InitState(seed.Value);
        }

        GameObject loading = SceneBuilder.Build();
        content = loading.transform.parent.Find("Content");
        for (int frame = 0; frame < 3000 && loading.activeSelf; frame++)
        {
            Tick();
        }
        Console.Write(ScreenText());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
            {
                break;
            }
            if (line.Length > 0)
            {
                Run(line);
            }
        }
        return 0;
    }

    /// <summary>One frame; an exception escaping a script is logged and the loop goes on, as in Unity.</summary>
    static void Tick()
    {
        try
        {
            PlayerLoop.Tick(FrameTime);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }

    /// <summary>Runs one command line.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words[0];
        try
        {
            switch (verb)
            {
                case "show":
                    Console.Write(ScreenText());
                    return;
                case "wait":
                    float seconds;
                    if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        break;
                    }
                    int frames = (int)Math.Round(seconds / FrameTime);
                    for (int i = 0; i < frames; i++)
                    {
                        Tick();
                    }
                    return;
                case "tap":
                    if (words.Length != 2)
                    {
                        break;
                    }
                    Tap(verb, words[1]);
                    Tick();
                    return;
                case "type":
                    string[] parts = line.Split(' ', 3);
                    if (parts.Length < 2 || parts[1].Length == 0)
                    {
                        break;
                    }
                    TypeText(verb, parts[1], parts.Length == 3 ? parts[2] : string.Empty);
                    Tick();
                    return;
                case "down":
                case "drag":
                case "up":
                    float x, y;
                    if (words.Length != 4
                        || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                        || !float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    {
                        break;
                    }
                    Point(verb, words[1], x, y);
                    Tick();
                    return;
                default:
                    Console.WriteLine("unknown command: " + line);
                    return;
            }
            Console.WriteLine("bad command: " + line);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }

    static void Refuse(string verb, string path, string why)
    {
        Console.WriteLine("refused: " + verb + " " + path + " (" + why + ")");
    }

    /// <summary>The target if it exists and is shown, else null after a refusal line.</summary>
    static GameObject Target(string verb, string path)
    {
        Transform t = Resolve(path);
        if (t == null)
        {
            Refuse(verb, path, "missing");
            return null;
        }
        if (!t.gameObject.activeInHierarchy)
        {
            Refuse(verb, path, "hidden");
            return null;
        }
        return t.gameObject;
    }

    static void Tap(string verb, string path)
    {
        GameObject go = Target(verb, path);
        if (go == null)
        {
            return;
        }
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        if (button == null && toggle == null)
        {
            Refuse(verb, path, "not a button");
        }
        else if (!(button != null ? button.interactable && button.enabled : toggle.interactable && toggle.enabled))
        {
            Refuse(verb, path, "not interactable");
        }
        else if (button != null && go.GetComponent<Image>() != null && !go.GetComponent<Image>().raycastTarget)
        {
            Refuse(verb, path, "raycast target off");
        }
        else if (button != null)
        {
            button.onClick.Invoke();
        }
        else
        {
            toggle.isOn = true;
        }
    }

    static void TypeText(string verb, string path, string text)
    {
        GameObject go = Target(verb, path);
        if (go == null)
        {
            return;
        }
        InputField field = go.GetComponent<InputField>();
        if (field == null)
        {
            Refuse(verb, path, "not an input field");
        }
        else if (!field.interactable || !field.enabled)
        {
            Refuse(verb, path, "not interactable");
        }
        else
        {
            field.text = text;
            field.onEndEdit.Invoke(text);
        }
    }

    static void Point(string verb, string path, float x, float y)
    {
        GameObject go = Target(verb, path);
        if (go == null)
        {
            return;
        }
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if (trigger == null || !trigger.enabled)
        {
            Refuse(verb, path, "not a pointer area");
            return;
        }
        PointerEventData data = new PointerEventData();
        data.position = new Vector2(x, y);
        Input.mousePosition = new Vector3(x, y, 0f);
        Input.SetMouseButton(0, verb != "up");
        if (verb == "down")
        {
            trigger.OnPointerDown(data);
        }
        else if (verb == "drag")
        {
            trigger.OnDrag(data);
        }
        else
        {
            trigger.OnPointerUp(data);
        }
    }

    /// <summary>Finds PATH below MainCanvas/Content; `Name#N` is the N-th sibling so named, `Name` the first.</summary>
    public static Transform Resolve(string path)
    {
        Transform t = content;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int index = 0;
            int hash = part.LastIndexOf('#');
            if (hash >= 0 && int.TryParse(part.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out index))
            {
                name = part.Substring(0, hash);
            }
            Transform found = null;
            for (int i = 0; i < t.childCount && found == null; i++)
            {
                Transform child = t.GetChild(i);
                if (child.name == name && index-- == 0)
                {
                    found = child;
                }
            }
            if (found == null)
            {
                return null;
            }
            t = found;
        }
        return t;
    }

    /// <summary>The screen: shown UI texts and controls under Content, then the world's text labels.</summary>
    public static string ScreenText()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("--- screen ---\n");
        WalkUI(content, "", sb);
        foreach (GameObject root in PlayerLoop.RootObjects())
        {
            WalkWorld(root.transform, sb);
        }
        return sb.ToString();
    }

    static void WalkUI(Transform t, string path, StringBuilder sb)
    {
        Dictionary<string, int> seen = new Dictionary<string, int>();
        Dictionary<string, int> counts = new Dictionary<string, int>();
        for (int i = 0; i < t.childCount; i++)
        {
            string name = t.GetChild(i).name;
            counts[name] = counts.TryGetValue(name, out int n) ? n + 1 : 1;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            string name = child.name;
            int index = seen.TryGetValue(name, out int k) ? k : 0;
            seen[name] = index + 1;
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            string label = counts[name] > 1 ? name + "#" + index : name;
            string p = path.Length == 0 ? label : path + "/" + label;
            Text text = child.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                sb.Append(p).Append(": ").Append(text.text).Append('\n');
            }
            InputField field = child.GetComponent<InputField>();
            if (field != null && field.enabled)
            {
                sb.Append(p).Append(": ").Append(field.text).Append('\n');
            }
            Button button = child.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
            {
                sb.Append(p).Append(" [button]\n");
            }
            Toggle toggle = child.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled)
            {
                sb.Append(p).Append(toggle.isOn ? " [toggle on]\n" : " [toggle off]\n");
            }
            WalkUI(child, p, sb);
        }
    }

    static void WalkWorld(Transform t, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        TextMesh mesh = t.GetComponent<TextMesh>();
        if (mesh != null)
        {
            Vector3 p = t.position;
            float scale = t.parent != null ? t.parent.lossyScale.x : t.lossyScale.x;
            sb.Append(string.Format(CultureInfo.InvariantCulture, "label \"{0}\" at ({1:F1}, {2:F1}) scale {3:F2}\n", mesh.text, p.x, p.y, scale));
        }
        for (int i = 0; i < t.childCount; i++)
        {
            WalkWorld(t.GetChild(i), sb);
        }
    }
}
