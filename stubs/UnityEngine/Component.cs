// Stands in for the Unity engine's API (UnityEngine.Component, Behaviour, MonoBehaviour). Written from the callers;
// no engine code is copied.
using System;

namespace UnityEngine
{
    /// <summary>A part attached to a GameObject.</summary>
    public class Component : Object
    {
        /// <summary>The object this component is attached to.</summary>
        private GameObject owner;

        /// <summary>The GameObject this component is attached to.</summary>
        public GameObject gameObject
        {
            get { return this.owner; }
        }

        /// <summary>The Transform of the GameObject.</summary>
        public Transform transform
        {
            get { return this.owner.transform; }
        }

        /// <inheritdoc/>
        internal override bool IsAlive
        {
            get { return !this.destroyed && !this.owner.destroyed; }
        }

        /// <summary>The first component of type T on the same GameObject, or null.</summary>
        public T GetComponent<T>()
        {
            return this.owner.GetComponent<T>();
        }

        /// <summary>The first component of type T on the GameObject or its children (active objects only).</summary>
        public T GetComponentInChildren<T>()
        {
            return this.owner.GetComponentInChildren<T>();
        }

        /// <summary>All components of type T on the GameObject and its children (active objects only).</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return this.owner.GetComponentsInChildren<T>();
        }

        /// <summary>Sets the owner.</summary>
        internal void Attach(GameObject gameObject)
        {
            this.owner = gameObject;
        }

        /// <inheritdoc/>
        internal override string GetName()
        {
            return this.owner.name;
        }

        /// <inheritdoc/>
        internal override void SetName(string value)
        {
            this.owner.name = value;
        }

        /// <summary>Removes the component from its GameObject (a Transform cannot be destroyed on its own).</summary>
        internal override void DestroyObject()
        {
            if (this is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + this.owner.name + "'.");
                return;
            }

            this.owner.components.Remove(this);
            this.destroyed = true;
        }
    }

    /// <summary>A component that can be enabled or disabled.</summary>
    public class Behaviour : Component
    {
        /// <summary>The enabled flag (serialized, so a copy keeps it).</summary>
        [SerializeField]
        private bool enabledValue = true;

        /// <summary>Enabled behaviours get Start and Update.</summary>
        public bool enabled
        {
            get { return this.enabledValue; }
            set { this.enabledValue = value; }
        }

        /// <summary>Enabled and on an object active in the hierarchy.</summary>
        internal bool IsActiveAndEnabled
        {
            get { return this.enabledValue && this.IsAlive && this.gameObject.activeInHierarchy; }
        }
    }

    /// <summary>Base of the scripts: its Awake, Start, Update, OnApplicationQuit and OnApplicationFocus(bool) are
    /// called by the engine (see EngineHost), whatever their access modifier.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Awake has been called.</summary>
        internal bool awoken;

        /// <summary>Start has been called.</summary>
        internal bool started;
    }
}
