// Stand-in for the Unity engine (plain, no renderer): Time, advanced only by the host through Engine.Frame.

namespace UnityEngine
{
    public static class Time
    {
        private static float s_timeScale = 1f;

        /// <summary>
        /// Scaled game time in seconds since the start.
        /// </summary>
        public static float time { get; private set; }

        /// <summary>
        /// This frame's seconds times timeScale.
        /// </summary>
        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        /// <summary>
        /// Unscaled seconds of all frames so far (the host's clock, not the wall clock).
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        /// <summary>
        /// Held only: frame times come from the host.
        /// </summary>
        public static int captureFramerate { get; set; }

        internal static void BeginFrame(float _unscaledDelta)
        {
            frameCount++;
            unscaledDeltaTime = _unscaledDelta;
            deltaTime = _unscaledDelta * s_timeScale;
            time += deltaTime;
            unscaledTime += _unscaledDelta;
            realtimeSinceStartup += _unscaledDelta;
        }

        internal static void ResetState()
        {
            s_timeScale = 1f;
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            unscaledTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            captureFramerate = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
