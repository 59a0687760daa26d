// Stands in for the Unity engine's API (UnityEngine.Input, Touch, TouchPhase). Written from the callers; no engine code
// is copied.
namespace UnityEngine
{
    /// <summary>The pointer and touch state of the current frame (set by the host through EngineHost).</summary>
    public static class Input
    {
        /// <summary>The touches of this frame.</summary>
        internal static Touch[] currentTouches = new Touch[0];

        /// <summary>Mouse position in pixels, (0, 0) bottom left.</summary>
        public static Vector3 mousePosition { get; internal set; }

        /// <summary>Number of touches.</summary>
        public static int touchCount
        {
            get { return currentTouches.Length; }
        }

        /// <summary>The touch at the given index.</summary>
        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }
    }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        /// <summary>Id of the finger, stable while it touches.</summary>
        public int fingerId { get; set; }

        /// <summary>Position in pixels.</summary>
        public Vector2 position { get; set; }

        /// <summary>Phase of the touch.</summary>
        public TouchPhase phase { get; set; }
    }

    /// <summary>Phase of a touch.</summary>
    public enum TouchPhase
    {
        /// <summary>The finger moved.</summary>
        Moved,

        /// <summary>The finger was lifted.</summary>
        Ended,

        /// <summary>The touch was cancelled.</summary>
        Canceled,
    }
}
