// Stand-in for UnityEngine's Time: a fixed-step game clock advanced by Engine.Step (1/30 s per frame).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static double unscaledD;
        static float scale = 1f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public static float deltaTime
        {
            get { return Engine.FrameTime * scale; }
        }

        public static float time
        {
            get { return (float)timeD; }
        }

        public static float realtimeSinceStartup
        {
            // This follows the stepped unscaled clock, not wall time as Unity's does.
            get { return (float)unscaledD; }
        }

        public static int frameCount { get; internal set; }

        internal static void ResetAll()
        {
            timeD = 0;
            unscaledD = 0;
            scale = 1f;
            frameCount = 0;
        }
    }
}
