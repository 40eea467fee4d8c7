// Stand-in for UnityEngine.Time (Unity engine): game time advanced by the stand-in's frame loop; never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD, levelLoadD;
        static float scale = 1f;

        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return scale; }
            // This stub rejects only negative values and accepts any value above 100, whereas
            // Unity rejects values above 100 with the same error.
            set { if (value < 0f) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else scale = value; }
        }

        // One frame of 1/rate seconds, scaled by timeScale.
        internal static void BeginFrame(int rate)
        {
            frameCount++;
            double dt = 1.0 / rate;
            unscaledDeltaTime = (float)dt;
            deltaTime = (float)(dt * scale);
            unscaledD += dt;
            timeD += dt * scale;
        }

        internal static void Reset()
        {
            timeD = unscaledD = levelLoadD = 0;
            scale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
