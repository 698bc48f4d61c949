// Stand-in for UnityEngine's Time (engine not available here): simulated from the host's frame
// ticks (PlayerLoop.Tick), so a run does not depend on the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static double realtimeD;

        public static float deltaTime { get; internal set; }

        public static float time
        {
            get { return (float)timeD; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)realtimeD; }
        }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }
}
