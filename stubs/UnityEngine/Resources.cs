// Stand-in for UnityEngine.Resources (Unity engine): loads <app dir>/Assets/Resources/<path>.json through PrefabJson, cached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly HashSet<string> loading = new HashSet<string>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance) { return PrefabJson.Adapt(Load(path), systemTypeInstance, false); }

        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            Object o;
            if (cache.TryGetValue(key, out o) && (ReferenceEquals(o, null) || !o.destroyed)) return o;
            string file = FindFile(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"), path.Replace('\\', '/').Trim('/') + ".json");
            o = null;
            // A missing file gives null, as in Unity; here a file that cannot be read or built
            // also gives null, with an error logged.
            if (file != null && loading.Add(key))
            {
                try
                {
                    var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
                        o = PrefabJson.Build(doc.RootElement);
                    if (o != null && o.objName == "") o.objName = Path.GetFileNameWithoutExtension(file);
                }
                catch (Exception e) { Debug.LogError("Resources.Load(\"" + path + "\"): " + e.Message); o = null; }
                finally { loading.Remove(key); }
            }
            cache[key] = o;
            return o;
        }

        // Unity's resource paths ignore letter case; each part is matched exactly first, then without case.
        static string FindFile(string dir, string relative)
        {
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string exact = Path.Combine(dir, parts[i]);
                bool last = i == parts.Length - 1;
                if (last ? File.Exists(exact) : Directory.Exists(exact)) { dir = exact; continue; }
                IEnumerable<string> entries = last ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir);
                dir = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return dir;
        }

        internal static void Reset() { cache.Clear(); loading.Clear(); }
    }
}
