// Stands in for the Unity engine's API (UnityEngine.Vector3). Written from the callers; no engine code is copied.
namespace UnityEngine
{
    /// <summary>A 3D vector or point.</summary>
    public struct Vector3
    {
        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Z component.</summary>
        public float z;

        /// <summary>Creates a vector.</summary>
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>(0, 0, 0).</summary>
        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        /// <summary>(1, 1, 1).</summary>
        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        /// <summary>(0, 1, 0).</summary>
        public static Vector3 up
        {
            get { return new Vector3(0f, 1f, 0f); }
        }

        /// <summary>Length of the vector.</summary>
        public float magnitude
        {
            get { return Mathf.Sqrt(Dot(this, this)); }
        }

        /// <summary>The vector scaled to length 1 (zero stays zero).</summary>
        public Vector3 normalized
        {
            get
            {
                float length = this.magnitude;
                return length > 1e-5f ? this / length : zero;
            }
        }

        /// <summary>Distance between two points.</summary>
        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        /// <summary>Linear interpolation, t clamped to 0..1.</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + ((b - a) * t);
        }

        /// <summary>Component-wise sum.</summary>
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        /// <summary>Component-wise difference.</summary>
        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        /// <summary>Negation.</summary>
        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        /// <summary>Scales the vector.</summary>
        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>Divides each component.</summary>
        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        /// <summary>True when the vectors are closer than 1e-5.</summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return Dot(d, d) < 1e-10f;
        }

        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        /// <summary>Same test as ==.</summary>
        public override bool Equals(object other)
        {
            return other is Vector3 v && this == v;
        }

        /// <summary>Hash of the components.</summary>
        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.x, this.y, this.z);
        }

        /// <summary>Component-wise product.</summary>
        internal static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        /// <summary>Dot product.</summary>
        internal static float Dot(Vector3 a, Vector3 b)
        {
            return (a.x * b.x) + (a.y * b.y) + (a.z * b.z);
        }

        /// <summary>Cross product.</summary>
        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3((a.y * b.z) - (a.z * b.y), (a.z * b.x) - (a.x * b.z), (a.x * b.y) - (a.y * b.x));
        }

        /// <summary>Component-wise quotient.</summary>
        internal static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }
    }
}
