// Stands in for the Unity engine's API (UnityEngine.Object). Written from the callers; no engine code is copied.
using System;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null.</summary>
    public class Object
    {
        /// <summary>The object's name (kept by the GameObject for components).</summary>
        private string objectName = string.Empty;

        /// <summary>Set by Destroy.</summary>
        internal bool destroyed;

        /// <summary>The name of the object; a component shares the name of its GameObject.</summary>
        public string name
        {
            get { return this.GetName(); }
            set { this.SetName(value); }
        }

        /// <summary>True while the object has not been destroyed.</summary>
        internal virtual bool IsAlive
        {
            get { return !this.destroyed; }
        }

        /// <summary>Clones a GameObject with its children and components, or the GameObject of a component (returning the
        /// clone's matching component). The clone is a root named original name + "(Clone)".</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCopier.Copy(original);
        }

        /// <summary>Clones the original and puts the copy at the given world position and rotation.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return ObjectCopier.Copy(original, position, rotation);
        }

        /// <summary>Destroys the object at once (a GameObject with its children and components).</summary>
        public static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }

            obj.DestroyObject();
        }

        /// <summary>True when both are null or destroyed, or both are the same object.</summary>
        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        /// <summary>Same test as ==.</summary>
        public override bool Equals(object other)
        {
            var otherObject = other as Object;
            if ((object)otherObject == null && other != null)
            {
                return false;
            }

            return CompareBaseObjects(this, otherObject);
        }

        /// <summary>Identity hash.</summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Reads the name.</summary>
        internal virtual string GetName()
        {
            return this.objectName;
        }

        /// <summary>Writes the name.</summary>
        internal virtual void SetName(string value)
        {
            this.objectName = value;
        }

        /// <summary>Marks the object destroyed; GameObjects and components override this.</summary>
        internal virtual void DestroyObject()
        {
            this.destroyed = true;
        }

        /// <summary>Unity's null test: a destroyed object equals null.</summary>
        private static bool CompareBaseObjects(Object x, Object y)
        {
            bool xNull = (object)x == null;
            bool yNull = (object)y == null;
            if (xNull && yNull)
            {
                return true;
            }

            if (yNull)
            {
                return !x.IsAlive;
            }

            if (xNull)
            {
                return !y.IsAlive;
            }

            return ReferenceEquals(x, y);
        }
    }
}
