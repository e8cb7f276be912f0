// Stand-in for Unity's UnityEngine.Time: frame time advanced by StandIn.Step (scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so many small steps add up without drift.
        internal static double timeAsDouble;
        internal static double unscaledTimeAsDouble;
        static float timeScaleValue = 1f;

        public static float time
        {
            get { return (float)timeAsDouble; }
        }

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = value < 0f ? 0f : value; }
        }

        // Frames stepped since the reset (stand-in internal: coroutines and scheduled calls wait on it).
        internal static int frameCount { get; set; }

        internal static void Reset()
        {
            timeAsDouble = 0;
            unscaledTimeAsDouble = 0;
            timeScaleValue = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }

        // The start of a frame of dt seconds of unscaled time.
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScaleValue;
            timeAsDouble += deltaTime;
            unscaledTimeAsDouble += dt;
        }
    }
}
