// Stands in for the Unity engine's API (UnityEngine.Transform, RectTransform). Written from the callers; no engine code
// is copied.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale of a GameObject, relative to its parent; holds the ordered children.</summary>
    public class Transform : Component, IEnumerable
    {
        /// <summary>The children in sibling order.</summary>
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>The parent, or null for a root.</summary>
        private Transform parentTransform;

        /// <summary>Position relative to the parent.</summary>
        [SerializeField]
        private Vector3 localPositionValue;

        /// <summary>Rotation relative to the parent.</summary>
        [SerializeField]
        private Quaternion localRotationValue = Quaternion.identity;

        /// <summary>Scale relative to the parent.</summary>
        [SerializeField]
        private Vector3 localScaleValue = Vector3.one;

        /// <summary>The parent; setting it keeps the world pose.</summary>
        public Transform parent
        {
            get { return this.parentTransform; }
            set { this.SetParent(value, true); }
        }

        /// <summary>Position relative to the parent.</summary>
        public Vector3 localPosition
        {
            get { return this.localPositionValue; }
            set { this.localPositionValue = value; }
        }

        /// <summary>Rotation relative to the parent.</summary>
        public Quaternion localRotation
        {
            get { return this.localRotationValue; }
            set { this.localRotationValue = value.NormalizedSafe(); }
        }

        /// <summary>Scale relative to the parent.</summary>
        public Vector3 localScale
        {
            get { return this.localScaleValue; }
            set { this.localScaleValue = value; }
        }

        /// <summary>World position.</summary>
        public Vector3 position
        {
            get
            {
                return (object)this.parentTransform == null
                    ? this.localPositionValue
                    : this.parentTransform.TransformPoint(this.localPositionValue);
            }

            set
            {
                this.localPositionValue = (object)this.parentTransform == null
                    ? value
                    : this.parentTransform.InverseTransformPoint(value);
            }
        }

        /// <summary>World rotation.</summary>
        public Quaternion rotation
        {
            get
            {
                return (object)this.parentTransform == null
                    ? this.localRotationValue
                    : this.parentTransform.rotation * this.localRotationValue;
            }

            set
            {
                var normalized = value.NormalizedSafe();
                this.localRotationValue = (object)this.parentTransform == null
                    ? normalized
                    : (Quaternion.Inverse(this.parentTransform.rotation) * normalized).NormalizedSafe();
            }
        }

        /// <summary>World scale (product of the local scales up the hierarchy).</summary>
        public Vector3 lossyScale
        {
            get
            {
                return (object)this.parentTransform == null
                    ? this.localScaleValue
                    : Vector3.Scale(this.parentTransform.lossyScale, this.localScaleValue);
            }
        }

        /// <summary>The object's up axis (local +Y) in world space.</summary>
        public Vector3 up
        {
            get { return this.rotation * Vector3.up; }
        }

        /// <summary>Number of children.</summary>
        public int childCount
        {
            get { return this.children.Count; }
        }

        /// <summary>Sets the parent keeping the world pose.</summary>
        public void SetParent(Transform parent)
        {
            this.SetParent(parent, true);
        }

        /// <summary>Sets the parent (null makes a root); a new parent gets this as its last child. With worldPositionStays the
        /// world position, rotation and scale are kept; otherwise the local ones.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var worldPosition = this.position;
            var worldRotation = this.rotation;
            var worldScale = this.lossyScale;
            var newParent = parent == null ? null : parent;
            if ((object)newParent != this.parentTransform)
            {
                if ((object)this.parentTransform != null)
                {
                    this.parentTransform.children.Remove(this);
                }

                this.parentTransform = newParent;
                if ((object)newParent != null)
                {
                    newParent.children.Add(this);
                }
            }

            if (worldPositionStays)
            {
                this.position = worldPosition;
                this.rotation = worldRotation;
                this.localScaleValue = (object)this.parentTransform == null
                    ? worldScale
                    : Vector3.Divide(worldScale, this.parentTransform.lossyScale);
            }

            EngineHost.AwakeTree(this.gameObject);
        }

        /// <summary>Moves this to the front of its parent's children.</summary>
        public void SetAsFirstSibling()
        {
            if ((object)this.parentTransform != null)
            {
                this.parentTransform.children.Remove(this);
                this.parentTransform.children.Insert(0, this);
            }
        }

        /// <summary>The child at the given sibling index.</summary>
        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        /// <summary>Maps a point from this transform's local space to world space.</summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            var inParent = this.localPositionValue + (this.localRotationValue * Vector3.Scale(this.localScaleValue, point));
            return (object)this.parentTransform == null ? inParent : this.parentTransform.TransformPoint(inParent);
        }

        /// <summary>Maps a world point into this transform's local space.</summary>
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var inParent = (object)this.parentTransform == null ? position : this.parentTransform.InverseTransformPoint(position);
            return Vector3.Divide(Quaternion.Inverse(this.localRotationValue) * (inParent - this.localPositionValue), this.localScaleValue);
        }

        /// <summary>Enumerates the children (a snapshot taken when the enumeration starts).</summary>
        public IEnumerator GetEnumerator()
        {
            return this.children.ToArray().GetEnumerator();
        }

        /// <summary>Adds a copied child at the end without touching poses (used while cloning).</summary>
        internal void AppendChild(Transform child)
        {
            child.parentTransform = this;
            this.children.Add(child);
        }

        /// <summary>Takes the pose, parent and children of the Transform this one replaces.</summary>
        internal void TakeOver(Transform old)
        {
            this.localPositionValue = old.localPositionValue;
            this.localRotationValue = old.localRotationValue;
            this.localScaleValue = old.localScaleValue;
            this.parentTransform = old.parentTransform;
            if ((object)this.parentTransform != null)
            {
                var siblings = this.parentTransform.children;
                siblings[siblings.IndexOf(old)] = this;
            }

            foreach (var child in old.children)
            {
                child.parentTransform = this;
                this.children.Add(child);
            }
        }
    }

    /// <summary>The Transform of UI objects. With no layout rectangles here, anchoredPosition is the local x and y.</summary>
    public sealed class RectTransform : Transform
    {
        /// <summary>The pivot (kept only).</summary>
        [SerializeField]
        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        /// <summary>The position in the parent, as local x and y (z is kept).</summary>
        public Vector2 anchoredPosition
        {
            get { return this.localPosition; }
            set { this.localPosition = new Vector3(value.x, value.y, this.localPosition.z); }
        }

        /// <summary>The pivot point in normalized rectangle coordinates.</summary>
        public Vector2 pivot
        {
            get { return this.pivotValue; }
            set { this.pivotValue = value; }
        }
    }
}
