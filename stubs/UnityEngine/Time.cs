// Stands in for the Unity engine's API (UnityEngine.Time). Written from the callers; no engine code is copied.
namespace UnityEngine
{
    /// <summary>Frame time (advanced by EngineHost.Step).</summary>
    public static class Time
    {
        /// <summary>Seconds of the last frame times timeScale.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>Scaled seconds since the start.</summary>
        public static float time { get; internal set; }

        /// <summary>Frames stepped since the start.</summary>
        public static int frameCount { get; internal set; }

        /// <summary>Scale of game time (1 = real time, 0 = paused).</summary>
        public static float timeScale { get; set; } = 1f;
    }
}
