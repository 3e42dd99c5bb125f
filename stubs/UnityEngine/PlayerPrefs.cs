// Stand-in for the Unity engine: PlayerPrefs, kept in the file PlayerPrefs.txt under
// Application.persistentDataPath (one "key<TAB>type<TAB>value" line each, written at every change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string s_file;
        static Dictionary<string, object> s_values;

        static Dictionary<string, object> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (s_values != null && file == s_file) return s_values;
            s_file = file;
            s_values = new Dictionary<string, object>();
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[0]);
                    if (parts[1] == "i") s_values[key] = int.Parse(parts[2]);
                    else s_values[key] = Unescape(parts[2]);
                }
            }
            return s_values;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            // Every SetInt or SetString writes the whole file at once in this stub, whereas Unity
            // keeps changes in memory until Save is called or the application quits.
            Save();
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values();
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
            }
            File.WriteAllText(s_file, sb.ToString(), Encoding.UTF8);
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values().Remove(key)) Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values().TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }
}
