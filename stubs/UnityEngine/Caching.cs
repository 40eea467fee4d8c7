// Stand-in for UnityEngine.Caching (Unity engine): downloaded bundles kept under <Application.persistentDataPath>/Cache/<name>/<version>/__data.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Caching
    {
        public static long maximumAvailableDiskSpace = long.MaxValue;

        internal static string CacheDir { get { return Path.Combine(Application.persistentDataPath, "Cache"); } }

        // The cache entry of a url is named after its file name (no query), as Unity keys bundles by name and version.
        internal static string PathFor(string url, int version)
        {
            return Path.Combine(CacheDir, WWW.UrlName(url), version.ToString(), "__data");
        }

        public static bool ready { get { return true; } }

        public static long spaceOccupied
        {
            get
            {
                if (!Directory.Exists(CacheDir)) return 0;
                long n = 0;
                foreach (string f in Directory.GetFiles(CacheDir, "*", SearchOption.AllDirectories)) n += new FileInfo(f).Length;
                return n;
            }
        }

        public static long spaceFree { get { return Math.Max(0, maximumAvailableDiskSpace - spaceOccupied); } }

        public static bool IsVersionCached(string url, int version) { return File.Exists(PathFor(url, version)); }

        public static bool CleanCache()
        {
            if (Directory.Exists(CacheDir)) Directory.Delete(CacheDir, true);
            return true;
        }

        // Keeps a body if it fits in the space left; a bundle that does not fit is used but not kept.
        internal static void Store(string file, byte[] body)
        {
            if (body.Length > spaceFree) { Debug.LogWarning("Caching: no space left for " + file); return; }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, body);
        }

        internal static void Reset() { maximumAvailableDiskSpace = long.MaxValue; }
    }
}
