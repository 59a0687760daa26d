// Stands in for the Unity engine's API (UnityEngine.SerializeField, HideInInspector, ContextMenu). Written from the
// callers; no engine code is copied.
using System;

namespace UnityEngine
{
    /// <summary>Marks a non-public field as serialized (copied by Instantiate).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Hides a field from the inspector (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>Adds a method to the inspector's context menu (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>Names the menu item.</summary>
        public ContextMenu(string itemName)
        {
        }
    }
}
