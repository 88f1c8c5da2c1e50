// Engine stand-in (not Unity): Time, advanced by the player loop.
namespace UnityEngine
{
    public static class Time
    {
        private const float MaximumDeltaTime = 0.3333333f;
        private static float s_TimeScale = 1f, s_DeltaTime;
        private static bool s_InFixed;

        public static float time { get; private set; }
        /// <summary>Inside FixedUpdate this is fixedDeltaTime, as in the engine.</summary>
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>Sum of the frame times (the player ticks in real time).</summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            s_DeltaTime = System.Math.Min(dt, MaximumDeltaTime) * s_TimeScale;
            time += s_DeltaTime;
        }
        internal static void SetFixed(bool value) { s_InFixed = value; }
    }
}
