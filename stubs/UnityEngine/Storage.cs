// Stand-in for the Unity engine (not Unity): JsonUtility (System.Text.Json) and PlayerPrefs (a JSON file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions opts = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
        };
        /// <summary>
        /// Public properties are read and written too, unlike Unity's JsonUtility, which handles
        /// only serializable fields.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, opts); }
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), opts); }
    }

    public static class PlayerPrefs
    {
        static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p != "" ? p : "playerprefs.json";
        static Dictionary<string, string[]> values;   // key -> [type, value]

        // The file; setting it makes the next access load from the new file.
        public static string FilePath { get { return path; } set { path = value; values = null; } }

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) ?? new Dictionary<string, string[]>()
                        : new Dictionary<string, string[]>();
                }
                return values;
            }
        }
        internal static void Unload() { values = null; }

        /// <summary>
        /// Each set writes the whole file at once, unlike Unity, which writes on Save or when the
        /// application quits.
        /// </summary>
        static void Set(string key, string type, string v) { Values[key] = new[] { type, v }; Save(); }
        static string Get(string key, string type)
        {
            return Values.TryGetValue(key, out var e) && e.Length == 2 && e[0] == type ? e[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            var s = Get(key, "int"); return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            var s = Get(key, "float"); return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }
    }
}
