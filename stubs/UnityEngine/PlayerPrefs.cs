// Stand-in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    // Changes are written at Save, at the end of each frame, at Reset and when the process exits.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static bool dirty;
        static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush(); }
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        static string UnB64(string s) => Encoding.UTF8.GetString(Convert.FromBase64String(s));

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                // Unlike Unity, which keeps prefs in platform storage such as the registry, here
                // each line is a type letter, a base64 key and a value (base64 for strings) split
                // by tabs, and lines without three fields are dropped.
                if (File.Exists(FilePath))
                    foreach (string[] p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        prefs[UnB64(p[1])] = p[0] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)UnB64(p[2]);
                return prefs;
            }
        }
        internal static void Unload() { Flush(); prefs = null; }
        internal static void Flush() { if (dirty) Save(); }

        public static void Save()
        {
            dirty = false;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(kv => kv.Value switch
            {
                int i => "i\t" + B64(kv.Key) + "\t" + i.ToString(CultureInfo.InvariantCulture),
                float f => "f\t" + B64(kv.Key) + "\t" + f.ToString("R", CultureInfo.InvariantCulture),
                _ => "s\t" + B64(kv.Key) + "\t" + B64((string)kv.Value),
            }));
        }
        static void Set(string key, object value) { Prefs[key] = value; dirty = true; }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
    }
}
