// Stand-in for UnityEngine.Time: scaled and unscaled clocks advanced by the engine's frames.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static float frameDelta;
        internal static float fixedPending;
        internal static bool inFixedStep;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float smoothDeltaTime
        {
            // Unlike Unity, no smoothing is done here: this is the last scaled frame step.
            get { return frameDelta; }
        }

        public static float realtimeSinceStartup
        {
            // Here this is the sum of frame steps given to Advance, not wall-clock time as in
            // Unity.
            get { return unscaledTime; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Mathf.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            frameDelta = dt * scale;
            time += frameDelta;
            fixedPending += frameDelta;
        }

        internal static void Reset()
        {
            scale = 1f;
            frameDelta = 0f;
            fixedPending = 0f;
            time = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            fixedTime = 0f;
            frameCount = 0;
        }
    }
}
