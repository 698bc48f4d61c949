// Stand-in for UnityEngine's Resources (engine not available here): serves the assets the host
// added with Resources.Add (host API), then TextAssets read from Resources/<path>.json (or .txt)
// beside the program. A missing path gives null; LoadAsync is done at once.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly List<KeyValuePair<string, Object>> added = new List<KeyValuePair<string, Object>>();
        private static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

        // Host API: registers assets under a path (a prefab, art, sounds).
        public static void Add(string path, params Object[] assets)
        {
            foreach (Object a in assets)
            {
                added.Add(new KeyValuePair<string, Object>(path, a));
            }
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (KeyValuePair<string, Object> kv in added)
            {
                if (string.Equals(kv.Key, path, StringComparison.OrdinalIgnoreCase) && systemTypeInstance.IsInstanceOfType(kv.Value) && kv.Value)
                {
                    return kv.Value;
                }
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            if (texts.TryGetValue(path, out TextAsset cached))
            {
                return cached;
            }
            foreach (string ext in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file))
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file));
                    asset.name = Path.GetFileName(path);
                    texts[path] = asset;
                    return asset;
                }
            }
            return null;
        }

        // Every added asset of type T whose path is the folder or lies under "folder/".
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            List<T> found = new List<T>();
            foreach (KeyValuePair<string, Object> kv in added)
            {
                bool inside = string.Equals(kv.Key, path, StringComparison.OrdinalIgnoreCase) || kv.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
                if (inside && kv.Value is T t && kv.Value)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { asset = Load(path, typeof(T)) };
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest { asset = Load(path) };
        }
    }
}
