// Stand-in for Unity's UnityEngine.Time (engine stand-in; not Unity's code). EngineLoop advances it.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        internal static readonly Stopwatch Clock = Stopwatch.StartNew();
        // Game time (sum of the frame steps) and frames run so far.
        internal static double Now;
        internal static int Frame;
        internal static bool InFixedUpdate;

        public static float deltaTime => InFixedUpdate ? EngineLoop.FixedStep : EngineLoop.Step;

        // Frames all last one step here, so the smoothed value is that step.
        public static float smoothDeltaTime => EngineLoop.Step;

        public static float realtimeSinceStartup => (float)Clock.Elapsed.TotalSeconds;
    }
}
