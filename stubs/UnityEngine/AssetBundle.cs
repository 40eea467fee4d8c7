// Stand-in for UnityEngine.AssetBundle (Unity engine): a bundle file is JSON { "assets": { "<name>": <prefab or asset> } };
// each asset is built with PrefabJson on first load and kept until the bundle is unloaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly List<KeyValuePair<string, JsonElement>> entries = new List<KeyValuePair<string, JsonElement>>();
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        bool unloaded;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return LoadFromMemory(File.ReadAllBytes(path), Path.GetFileName(path));
        }

        static AssetBundle LoadFromMemory(byte[] binary, string bundleName)
        {
            try
            {
                AssetBundle b = new AssetBundle();
                b.name = bundleName;
                string json = Encoding.UTF8.GetString(binary).TrimStart('\uFEFF');
                using (JsonDocument doc = JsonDocument.Parse(json))
                    foreach (JsonProperty p in doc.RootElement.GetProperty("assets").EnumerateObject())
                        b.entries.Add(new KeyValuePair<string, JsonElement>(p.Name, p.Value.Clone()));
                return b;
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + bundleName + "': " + e.Message);
                return null;
            }
        }

        // Names as Unity gives them: lower case.
        public string[] GetAllAssetNames()
        {
            string[] names = new string[entries.Count];
            for (int i = 0; i < names.Length; i++) names[i] = entries[i].Key.ToLowerInvariant();
            return names;
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        // By full name or by file name without extension, case ignored. Asked for a component type, a prefab gives its root's component.
        Object LoadAsset(string name, Type type)
        {
            if (unloaded) { Debug.LogError("AssetBundle.LoadAsset: the bundle " + this.name + " was unloaded"); return null; }
            int i = Find(name);
            return i < 0 ? null : AsType(Get(i), type);
        }

        // With true, the assets loaded from it are destroyed too. The bundle itself is destroyed (== null).
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in loaded.Values)
                    if (o != null) DestroyImmediate(o);
            loaded.Clear();
            unloaded = true;
            DestroyImmediate(this);
        }

        int Find(string name)
        {
            if (name == null) return -1;
            for (int i = 0; i < entries.Count; i++)
            {
                string key = entries[i].Key;
                if (string.Equals(key, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(key), name, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }

        Object Get(int i)
        {
            string key = entries[i].Key;
            Object o;
            if (loaded.TryGetValue(key, out o) && o != null) return o;
            o = PrefabJson.Build(entries[i].Value);
            if (o != null && string.IsNullOrEmpty(o.name)) o.name = Path.GetFileNameWithoutExtension(key);
            loaded[key] = o;
            return o;
        }

        static Object AsType(Object o, Type type)
        {
            if (o == null || type.IsInstanceOfType(o)) return o;
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
    }
}
