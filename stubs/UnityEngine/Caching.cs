// Stand-in for UnityEngine.Caching (Unity engine): the cache size limit the game sets; the game keeps its bundles itself.
namespace UnityEngine
{
    public static class Caching
    {
        public static long maximumAvailableDiskSpace = long.MaxValue;

        internal static void Reset() { maximumAvailableDiskSpace = long.MaxValue; }
    }
}
