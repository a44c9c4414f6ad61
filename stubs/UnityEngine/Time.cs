// Stand-in for Unity's UnityEngine.Time: real time since start, advanced once per frame.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch sClock = Stopwatch.StartNew();
        private static float sTime;

        /// <summary>
        /// Unscaled: no timeScale, unlike Unity's Time.time.
        /// </summary>
        public static float time { get { return sTime; } }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        private static float realtimeSinceStartup { get { return (float)sClock.Elapsed.TotalSeconds; } }

        internal static void NextFrame()
        {
            float now = realtimeSinceStartup;
            deltaTime = now - sTime;
            sTime = now;
            frameCount++;
        }
    }
}
