// Stands in for the Unity engine's API (UnityEngine.Events.UnityEvent, UnityAction). Written from the callers; no engine
// code is copied.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>A callback without arguments.</summary>
    public delegate void UnityAction();

    /// <summary>A list of callbacks run by Invoke.</summary>
    public class UnityEvent
    {
        /// <summary>The listeners in the order they were added.</summary>
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        /// <summary>Adds a listener.</summary>
        public void AddListener(UnityAction call)
        {
            this.listeners.Add(call);
        }

        /// <summary>Calls the listeners in order.</summary>
        public void Invoke()
        {
            foreach (var listener in this.listeners.ToArray())
            {
                listener();
            }
        }
    }
}
