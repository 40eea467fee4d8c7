// Stand-in for UnityEngine.Random (Unity engine): seedable xorshift128 generator; int Range excludes max, float Range includes it.
namespace UnityEngine
{
    public static class Random
    {
        const int HostSeed = 1;
        static uint s0, s1, s2, s3;

        static Random() { InitState(HostSeed); }

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        // The host calls this between runs so every run draws the same numbers.
        internal static void ResetForHost() { InitState(HostSeed); }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // In [0, 1], both ends included.
        public static float value { get { return (Next() & 0x7FFFFFu) / (float)0x7FFFFF; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min <= result < max; with min > max: max < result <= min; min == max gives min.
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(Next() % (uint)((long)max - min)));
            if (min > max) return (int)(min - (long)(Next() % (uint)((long)min - max)));
            return min;
        }
    }
}
