// Stand-in for the Unity engine: Time, kept by the frame loop (PlayerLoop).
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Seconds of this frame in scaled time (0.02 inside FixedUpdate).</summary>
        public static float deltaTime { get; internal set; }
        /// <summary>Scaled seconds since the start, at the beginning of this frame.</summary>
        public static float time => (float)timeAsDouble;

        /// <summary>The same in double precision, as Unity keeps it, so long runs keep their timing.</summary>
        internal static double timeAsDouble;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
