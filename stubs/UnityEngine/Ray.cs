// Stands in for the Unity engine's API (UnityEngine.Ray, Plane). Written from the callers; no engine code is copied.
namespace UnityEngine
{
    /// <summary>A half line from an origin along a unit direction.</summary>
    public struct Ray
    {
        /// <summary>Creates a ray; the direction is normalized.</summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        /// <summary>Start point.</summary>
        public Vector3 origin { get; }

        /// <summary>Unit direction.</summary>
        public Vector3 direction { get; }

        /// <summary>The point at the given distance along the ray.</summary>
        public Vector3 GetPoint(float distance)
        {
            return this.origin + (this.direction * distance);
        }
    }

    /// <summary>An infinite plane.</summary>
    public struct Plane
    {
        /// <summary>Unit normal.</summary>
        private readonly Vector3 normal;

        /// <summary>Signed distance of the origin from the plane along the normal, negated.</summary>
        private readonly float distance;

        /// <summary>The plane through three points (normal by the left-hand rule: (b - a) x (c - a)).</summary>
        public Plane(Vector3 a, Vector3 b, Vector3 c)
        {
            this.normal = Vector3.Cross(b - a, c - a).normalized;
            this.distance = -Vector3.Dot(this.normal, a);
        }

        /// <summary>Intersects a ray with the plane: enter is the distance along the ray. False when the ray is
        /// parallel to the plane or the plane lies behind the origin.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, this.normal);
            float toPlane = -Vector3.Dot(ray.origin, this.normal) - this.distance;
            if (Mathf.Abs(along) < 1e-6f)
            {
                enter = 0f;
                return false;
            }

            enter = toPlane / along;
            return enter > 0f;
        }
    }
}
