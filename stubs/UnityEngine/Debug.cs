// Stands in for the Unity engine's API (UnityEngine.Debug). Written from the callers; no engine code is copied.
using System;

namespace UnityEngine
{
    /// <summary>Logging to the console (messages to standard output, errors to standard error).</summary>
    public static class Debug
    {
        /// <summary>Logs a message.</summary>
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>Logs an error.</summary>
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        /// <summary>Logs an exception.</summary>
        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }

        /// <summary>Draws a debug line in the editor: nothing here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }
}
