// Stand-in for UnityEngine's PlayerPrefs (real): values in memory; Save writes them under Application.persistentDataPath, read back on first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, object> V
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var key = Uri.UnescapeDataString(p[1]);
                        var inv = CultureInfo.InvariantCulture;
                        values[key] = p[0] switch { "i" => int.Parse(p[2], inv), "f" => float.Parse(p[2], inv), _ => (object)Uri.UnescapeDataString(p[2]) };
                    }
                return values;
            }
        }
        internal static void Unload() => values = null;

        public static void SetInt(string key, int value) => V[key] = value;
        public static void SetFloat(string key, float value) => V[key] = value;
        public static void SetString(string key, string value) => V[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => V.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => V.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => V.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => V.ContainsKey(key);
        /// <summary>
        /// Unity's DeleteKey has no counterpart in this stub, so a single key cannot be removed.
        /// </summary>
        public static void DeleteAll() => V.Clear();
        /// <summary>
        /// Only this method writes the file, whereas Unity also writes prefs when the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            var inv = CultureInfo.InvariantCulture;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, V.Select(kv => kv.Value switch
            {
                int i => $"i\t{Uri.EscapeDataString(kv.Key)}\t{i.ToString(inv)}",
                float f => $"f\t{Uri.EscapeDataString(kv.Key)}\t{f.ToString("R", inv)}",
                _ => $"s\t{Uri.EscapeDataString(kv.Key)}\t{Uri.EscapeDataString((string)kv.Value)}"
            }));
        }
    }
}
