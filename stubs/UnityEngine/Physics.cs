// Stands in for the Unity engine's API (UnityEngine.Physics, RaycastHit, Collider, BoxCollider, LayerMask). Written from
// the callers; no engine code is copied.
namespace UnityEngine
{
    /// <summary>Ray casts against the colliders of the scene.</summary>
    public static class Physics
    {
        /// <summary>Finds the nearest enabled BoxCollider hit by the ray within maxDistance, on an object active in the
        /// hierarchy whose layer is in layerMask. A ray starting inside a box does not hit it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (var gameObject in EngineHost.Objects())
            {
                if ((layerMask & (1 << gameObject.layer)) == 0 || !gameObject.activeInHierarchy)
                {
                    continue;
                }

                foreach (var component in gameObject.components)
                {
                    var box = component as BoxCollider;
                    float distance;
                    if ((object)box == null || !box.enabled || !box.Intersect(ray, out distance) || distance > maxDistance)
                    {
                        continue;
                    }

                    if (!found || distance < hitInfo.distance)
                    {
                        found = true;
                        hitInfo = new RaycastHit(box, ray.GetPoint(distance), distance);
                    }
                }
            }

            return found;
        }
    }

    /// <summary>What a ray cast hit.</summary>
    public struct RaycastHit
    {
        /// <summary>Fills the hit.</summary>
        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        /// <summary>The collider hit.</summary>
        public Collider collider { get; }

        /// <summary>The Transform of the collider hit.</summary>
        public Transform transform
        {
            get { return (object)this.collider == null ? null : this.collider.transform; }
        }

        /// <summary>World point of the hit.</summary>
        public Vector3 point { get; }

        /// <summary>Distance from the ray origin to the hit.</summary>
        public float distance { get; }
    }

    /// <summary>Base of the colliders.</summary>
    public class Collider : Component
    {
        /// <summary>The enabled flag.</summary>
        [SerializeField]
        private bool enabledValue = true;

        /// <summary>Disabled colliders are not hit by ray casts.</summary>
        public bool enabled
        {
            get { return this.enabledValue; }
            set { this.enabledValue = value; }
        }
    }

    /// <summary>A box collider: center and size in the Transform's local space (scaled by lossyScale).</summary>
    public class BoxCollider : Collider
    {
        /// <summary>Box centre in local space.</summary>
        [SerializeField]
        private Vector3 centerValue;

        /// <summary>Box size in local space.</summary>
        [SerializeField]
        private Vector3 sizeValue = Vector3.one;

        /// <summary>Box centre in local space.</summary>
        public Vector3 center
        {
            get { return this.centerValue; }
            set { this.centerValue = value; }
        }

        /// <summary>Box size in local space.</summary>
        public Vector3 size
        {
            get { return this.sizeValue; }
            set { this.sizeValue = value; }
        }

        /// <summary>Slab test of the ray against the oriented box; distance is along the (unit) world ray.</summary>
        internal bool Intersect(Ray ray, out float distance)
        {
            var transform = this.transform;
            var scale = transform.lossyScale;
            var toLocal = Quaternion.Inverse(transform.rotation);
            var origin = Vector3.Divide(toLocal * (ray.origin - transform.position), scale) - this.centerValue;
            var direction = Vector3.Divide(toLocal * ray.direction, scale);
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = axis == 0 ? origin.x : (axis == 1 ? origin.y : origin.z);
                float d = axis == 0 ? direction.x : (axis == 1 ? direction.y : direction.z);
                float half = 0.5f * (axis == 0 ? this.sizeValue.x : (axis == 1 ? this.sizeValue.y : this.sizeValue.z));
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < -half || o > half)
                    {
                        return false;
                    }

                    continue;
                }

                float t1 = (-half - o) / d;
                float t2 = (half - o) / d;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }

            if (near > far || near < 0f)
            {
                return false;
            }

            distance = near;
            return true;
        }
    }

    /// <summary>Layer names.</summary>
    public struct LayerMask
    {
        /// <summary>The layer index of a name: "Default" 0, "Board" 8, unknown -1.</summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default":
                    return 0;
                case "Board":
                    return 8;
                default:
                    return -1;
            }
        }
    }
}
