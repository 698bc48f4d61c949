using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the built player as a process of its own, as a person would: typed commands in, the
/// screen out. Each run gets a fresh folder for its PlayerPrefs file and analytics.log unless it
/// is handed the folder of an earlier run (a restart).
/// </summary>
public sealed class PlayerRun
{
    public string Folder { get; private set; }
    public string Output { get; private set; }

    public string PrefsFile => Path.Combine(Folder, "prefs.txt");

    public string Prefs => File.Exists(PrefsFile) ? File.ReadAllText(PrefsFile) : string.Empty;

    public string Analytics
    {
        get
        {
            string log = Path.Combine(Folder, "analytics.log");
            return File.Exists(log) ? File.ReadAllText(log) : string.Empty;
        }
    }

    /// <summary>Every screen printed, in order: the first is the one after loading.</summary>
    public string[] Screens => Output.Split("--- screen ---").Skip(1).ToArray();

    public string LastScreen => Screens.Last();

    public static PlayerRun Start(string commands, int seed = 1, string folder = null)
    {
        PlayerRun run = new PlayerRun();
        run.Folder = folder ?? Directory.CreateTempSubdirectory("player-").FullName;
        string player = Path.Combine(AppContext.BaseDirectory, "Player.dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = run.Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        foreach (string arg in new[] { player, "--prefs", run.PrefsFile, "--seed", seed.ToString() })
        {
            info.ArgumentList.Add(arg);
        }
        using (Process process = Process.Start(info))
        {
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginErrorReadLine();
            process.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            process.StandardInput.Close();
            run.Output = process.StandardOutput.ReadToEnd();
            if (!process.WaitForExit(600000))
            {
                process.Kill();
            }
        }
        return run;
    }

    /// <summary>The text of one `path: text` line of a screen, or null when it is not there.</summary>
    public static string Text(string screen, string path)
    {
        string line = screen.Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
        return line?.Substring(path.Length + 2).TrimEnd('\r');
    }

    /// <summary>The world labels of a screen as (text, x, y, scale).</summary>
    public static (string text, float x, float y, float scale)[] Labels(string screen)
    {
        return screen.Split('\n').Where(l => l.StartsWith("label \"")).Select(l =>
        {
            int end = l.LastIndexOf("\" at (");
            string[] rest = l.Substring(end + 6).Replace(")", string.Empty).Replace(" scale", ",").Split(',');
            return (l.Substring(7, end - 7), float.Parse(rest[0]), float.Parse(rest[1]), float.Parse(rest[2]));
        }).ToArray();
    }
}
