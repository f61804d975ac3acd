// Stand-in for the engine's saved settings and bundled assets (UnityEngine.PlayerPrefs, Resources): prefs in memory and in EngineHost.PlayerPrefsFile; assets the host added, then text files as TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> data = new Dictionary<string, int>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            data[key] = value;
            // Writes the whole file on every set, while Unity keeps changes in memory until Save
            // or a normal quit.
            Save();
        }

        public static bool HasKey(string key) => data.ContainsKey(key);

        public static void DeleteAll()
        {
            data.Clear();
            Save();
        }

        // One "key<TAB>value" line per key; a backslash, tab or newline in a key is escaped.
        public static void Save()
        {
            if (file == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kv in data)
            {
                string key = kv.Key.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
                sb.Append(key).Append('\t').Append(kv.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, sb.ToString());
        }

        internal static void Load(string path)
        {
            data.Clear();
            file = path;
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.LastIndexOf('\t');
                if (tab > 0 && int.TryParse(line.Substring(tab + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
                {
                    data[Unescape(line.Substring(0, tab))] = v;
                }
            }
        }

        internal static void Clear()
        {
            data.Clear();
            file = null;
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object asset) && !Object.IsNull(asset))
            {
                return asset;
            }
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (name.Length == 0 || !Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, name + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (Path.GetFileNameWithoutExtension(f) == name)
                {
                    // Any file with a matching base name becomes a TextAsset here, whatever its
                    // extension, where Unity would load an image or prefab as its own asset type.
                    return new TextAsset(File.ReadAllText(f), File.ReadAllBytes(f)) { name = name };
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // A prefab asset asked for as a component type gives that component.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            if (systemTypeInstance.IsInstanceOfType(o))
            {
                return o;
            }
            return o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance) ? g.GetComponent(systemTypeInstance) : null;
        }
    }
}
