// Stands in for the Unity engine's API (UnityEngine.Application, Social). Written from the callers; no engine code is
// copied.
using System;

namespace UnityEngine
{
    /// <summary>Application paths.</summary>
    public static class Application
    {
        /// <summary>Folder for saved data: EngineHost.PersistentDataPath.</summary>
        public static string persistentDataPath
        {
            get { return EngineHost.PersistentDataPath; }
        }
    }

    /// <summary>The platform's social service (achievements), kept as a plain stand-in.</summary>
    public static class Social
    {
        /// <summary>Records the progress in EngineHost.ReportedProgress and calls back with success.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            EngineHost.ReportedProgress.Add((achievementID, progress));
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
