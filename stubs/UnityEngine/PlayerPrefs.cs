// Stand-in for the Unity engine: PlayerPrefs, kept in one text file (path from the setting PLAYERPREFS,
// default PlayerPrefs.txt in the working folder), read on first use and written by Save().
// One key a line: type <TAB> key <TAB> value, with backslash, tab and line breaks escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<string, string>> entries;   // key -> (type, value)

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
            }
        }

        static Dictionary<string, KeyValuePair<string, string>> Entries
        {
            get
            {
                if (entries == null) Load();
                return entries;
            }
        }

        // For the host: forget what was read, so the next use reads the file again.
        public static void Reload()
        {
            entries = null;
        }

        static void Load()
        {
            entries = new Dictionary<string, KeyValuePair<string, string>>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                entries[Unescape(parts[1])] = new KeyValuePair<string, string>(parts[0], Unescape(parts[2]));
            }
        }

        /// <summary>
        /// Only this writes the file: nothing in this stub writes on quit, unlike Unity, which also
        /// saves prefs when the application quits.
        /// </summary>
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<string, string>> e in Entries)
            {
                sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static string Get(string key, string type)
        {
            KeyValuePair<string, string> e;
            return Entries.TryGetValue(key, out e) && e.Key == type ? e.Value : null;
        }

        static void Set(string key, string type, string value)
        {
            Entries[key] = new KeyValuePair<string, string>(type, value);
        }

        public static bool HasKey(string key) { return Entries.ContainsKey(key); }
        public static void DeleteKey(string key) { Entries.Remove(key); }
        public static void DeleteAll() { Entries.Clear(); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "int");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, "float");
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            string v = Get(key, "string");
            return v == null ? defaultValue : v;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
    }
}
