// Stands in for the Unity engine's API (UnityEngine.GameObject). Written from the callers; no engine code is copied.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An object of the scene: a Transform, further components, an active flag, a layer and a tag.</summary>
    public sealed class GameObject : Object
    {
        /// <summary>The components in the order they were added; the Transform is the first.</summary>
        internal readonly List<Component> components = new List<Component>();

        /// <summary>The object's own active flag.</summary>
        private bool activeSelfValue = true;

        /// <summary>Creates an active root object with a Transform (a RectTransform if asked for) and the given components.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            this.tag = "Untagged";
            this.transform = new Transform();
            this.transform.Attach(this);
            this.components.Add(this.transform);
            EngineHost.Register(this);
            foreach (var type in components)
            {
                this.AddComponent(type);
            }
        }

        /// <summary>The object's Transform (or RectTransform).</summary>
        public Transform transform { get; private set; }

        /// <summary>The layer index (0 = "Default").</summary>
        public int layer { get; set; }

        /// <summary>The tag ("Untagged" unless set; Camera.main looks for "MainCamera").</summary>
        public string tag { get; set; }

        /// <summary>The object's own active flag.</summary>
        public bool activeSelf
        {
            get { return this.activeSelfValue; }
        }

        /// <summary>True when the object and all its parents are active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                var parent = this.transform.parent;
                return this.activeSelfValue && ((object)parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Sets the active flag; an object that becomes active in the hierarchy for the first time gets Awake.</summary>
        public void SetActive(bool value)
        {
            if (this.activeSelfValue == value)
            {
                return;
            }

            this.activeSelfValue = value;
            EngineHost.AwakeTree(this);
        }

        /// <summary>Adds a component of type T.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        /// <summary>Adds a component; Awake runs at once when the object is active in the hierarchy.
        /// Adding a RectTransform replaces the Transform.</summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return this.ReplaceTransform(componentType);
            }

            var component = this.AttachNew(componentType);
            if (this.activeInHierarchy && component is MonoBehaviour behaviour)
            {
                EngineHost.Awake(behaviour);
            }

            return component;
        }

        /// <summary>The first component of type T, or null.</summary>
        public T GetComponent<T>()
        {
            foreach (var component in this.components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return default(T);
        }

        /// <summary>The first component of type T on this object or its children (depth first), on active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            var all = this.GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>All components of type T on this object and its children (depth first), on active objects only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            this.CollectInChildren(found);
            return found.ToArray();
        }

        /// <summary>Sets the active flag without Awake (used while cloning).</summary>
        internal void SetActiveQuietly(bool value)
        {
            this.activeSelfValue = value;
        }

        /// <summary>Creates a component of the given type (its field initializers run) and attaches it without Awake.</summary>
        internal Component AttachNew(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            this.components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineHost.Register(behaviour);
            }

            return component;
        }

        /// <inheritdoc/>
        internal override void DestroyObject()
        {
            var parent = this.transform.parent;
            if ((object)parent != null)
            {
                parent.children.Remove(this.transform);
            }

            this.MarkDestroyed();
        }

        /// <summary>Marks this object, its components and its children destroyed.</summary>
        private void MarkDestroyed()
        {
            this.destroyed = true;
            foreach (var component in this.components)
            {
                component.destroyed = true;
            }

            foreach (var child in this.transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }

        /// <summary>Collects the components of type T depth first, skipping objects not active in the hierarchy.</summary>
        private void CollectInChildren<T>(List<T> found)
        {
            if (!this.activeInHierarchy)
            {
                return;
            }

            foreach (var component in this.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }

            foreach (var child in this.transform.children)
            {
                child.gameObject.CollectInChildren(found);
            }
        }

        /// <summary>Turns the Transform into a RectTransform (the only Transform that can be added); null otherwise.</summary>
        private Transform ReplaceTransform(Type transformType)
        {
            if (transformType != typeof(RectTransform) || this.transform is RectTransform)
            {
                return null;
            }

            var old = this.transform;
            var replacement = new RectTransform();
            replacement.Attach(this);
            replacement.TakeOver(old);
            this.components[0] = replacement;
            this.transform = replacement;
            old.destroyed = true;
            return replacement;
        }
    }
}
