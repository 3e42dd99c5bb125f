// Stand-in for the Unity engine: Time, advanced by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        static float s_time;
        static float s_deltaTime;
        static float s_unscaledDeltaTime;
        static float s_realtime;
        static int s_frameCount;
        static float s_timeScale = 1f;
        static float s_fixedDeltaTime = 0.02f;

        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }
        public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value; } }

        internal static void Advance(float seconds)
        {
            s_frameCount++;
            s_unscaledDeltaTime = seconds;
            // realtimeSinceStartup here only adds up the seconds passed to Advance, unlike Unity,
            // which reads a real clock.
            s_realtime += seconds;
            s_deltaTime = seconds * s_timeScale;
            s_time += s_deltaTime;
        }
    }
}
