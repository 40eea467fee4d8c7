// Stand-in for UnityEngine.PlayerPrefs (Unity engine): typed keys in memory, read lazily from and saved to
// <Application.persistentDataPath>/PlayerPrefs.json ({ "ints": {...}, "floats": {...}, "strings": {...} }).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> store;

        /// <summary>
        /// Unity keeps these preferences in each platform's own store, such as the registry on
        /// Windows or a plist on macOS, while this stub keeps every key in one JSON file under
        /// persistentDataPath.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static Dictionary<string, object> Store
        {
            get
            {
                if (store == null) store = Load();
                return store;
            }
        }

        static Dictionary<string, object> Load()
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return d;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                {
                    JsonElement root = doc.RootElement, part;
                    if (root.TryGetProperty("ints", out part)) foreach (JsonProperty p in part.EnumerateObject()) d[p.Name] = p.Value.GetInt32();
                    if (root.TryGetProperty("floats", out part)) foreach (JsonProperty p in part.EnumerateObject()) d[p.Name] = p.Value.GetSingle();
                    if (root.TryGetProperty("strings", out part)) foreach (JsonProperty p in part.EnumerateObject()) d[p.Name] = p.Value.GetString();
                }
            }
            catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
            return d;
        }

        // Forgets the in-memory copy; the next call reads the file again.
        internal static void ForgetCache() { store = null; }

        public static void SetInt(string key, int value) { Store[key] = value; }
        public static void SetFloat(string key, float value) { Store[key] = value; }
        public static void SetString(string key, string value) { Store[key] = value ?? ""; }

        // A key of another type gives the default, as in Unity.
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Store.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Store.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

        public static bool HasKey(string key) { return Store.ContainsKey(key); }

        public static void Save()
        {
            if (store == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (string part in new[] { "ints", "floats", "strings" })
                    {
                        w.WriteStartObject(part);
                        List<string> keys = new List<string>(store.Keys);
                        keys.Sort(StringComparer.Ordinal);
                        foreach (string k in keys)
                        {
                            object v = store[k];
                            if (part == "ints" && v is int) w.WriteNumber(k, (int)v);
                            else if (part == "floats" && v is float) w.WriteNumber(k, (float)v);
                            else if (part == "strings" && v is string) w.WriteString(k, (string)v);
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(FilePath, ms.ToArray());
            }
        }
    }
}
