// Stand-in for UnityEngine.Time: the clock the frame loop advances (scaled and unscaled time, fixed step, frame count).
namespace UnityEngine
{
    public static class Time
    {
        static float s_deltaTime, s_unscaledDeltaTime;
        internal static bool s_inFixedStep;

        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        // inside FixedUpdate deltaTime is the fixed step, as in the engine
        public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }

        internal static void Advance(float dt)
        {
            s_unscaledDeltaTime = dt;
            s_deltaTime = dt * timeScale;
            time += s_deltaTime;
            unscaledTime += dt;
            // Moves only by each frame's step here, so it holds still within a frame; in Unity it
            // follows the real clock.
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Clear()
        {
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_inFixedStep = false;
            time = unscaledTime = fixedTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
