// Stand-in for UnityEngine's Time (plain engine stand-in): advanced by EngineLoop.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, fixedTimeD, unscaledD, levelLoadD, fixedAccum;
        internal static bool inFixed;
        static float delta, unscaledDelta;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float time => (float)(inFixed ? fixedTimeD : timeD);
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float timeSinceLevelLoad => (float)(timeD - levelLoadD);

        /// <summary>
        /// The frame delta is applied exactly as passed in; Unity also caps deltaTime at
        /// Time.maximumDeltaTime, which this stub does not.
        /// </summary>
        internal static void BeginFrame(float frameDelta)
        {
            frameCount++;
            unscaledDelta = frameDelta;
            delta = frameDelta * timeScale;
            timeD += delta;
            unscaledD += frameDelta;
        }
        internal static bool Due(double at) => at <= timeD + 1e-5;
        internal static void LevelLoaded() => levelLoadD = timeD;
        internal static void Reset()
        {
            timeD = fixedTimeD = unscaledD = levelLoadD = fixedAccum = 0;
            inFixed = false; delta = unscaledDelta = 0; frameCount = 0;
            timeScale = 1; fixedDeltaTime = 0.02f;
        }
    }
}
