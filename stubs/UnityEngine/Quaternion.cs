// Stands in for the Unity engine's API (UnityEngine.Quaternion). Written from the callers; no engine code is copied.
namespace UnityEngine
{
    /// <summary>A rotation. Euler angles follow the engine's order: z first, then x, then y (q = qY * qX * qZ).</summary>
    public struct Quaternion
    {
        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Z component.</summary>
        public float z;

        /// <summary>W component.</summary>
        public float w;

        /// <summary>Creates a quaternion from its components.</summary>
        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>No rotation.</summary>
        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        /// <summary>The rotation as Euler angles in degrees, each in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                // Rotation matrix elements of R = Ry * Rx * Rz.
                float m02 = 2f * ((this.x * this.z) + (this.w * this.y));
                float m22 = 1f - (2f * ((this.x * this.x) + (this.y * this.y)));
                float m12 = 2f * ((this.y * this.z) - (this.w * this.x));
                float m10 = 2f * ((this.x * this.y) + (this.w * this.z));
                float m11 = 1f - (2f * ((this.x * this.x) + (this.z * this.z)));
                float m00 = 1f - (2f * ((this.y * this.y) + (this.z * this.z)));
                float m20 = 2f * ((this.x * this.z) - (this.w * this.y));
                float sinX = Mathf.Clamp(-m12, -1f, 1f);
                float ex = (float)System.Math.Asin(sinX);
                float ey;
                float ez;
                if (Mathf.Abs(sinX) < 0.99999f)
                {
                    ey = (float)System.Math.Atan2(m02, m22);
                    ez = (float)System.Math.Atan2(m10, m11);
                }
                else
                {
                    // Gimbal lock: z is folded into y.
                    ey = (float)System.Math.Atan2(-m20, m00);
                    ez = 0f;
                }

                return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
            }
        }

        /// <summary>Rotation by z degrees about z, then x about x, then y about y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AxisRotation(0f, 1f, 0f, y) * AxisRotation(1f, 0f, 0f, x) * AxisRotation(0f, 0f, 1f, z);
        }

        /// <summary>Rotation from Euler angles in degrees.</summary>
        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>The opposite rotation.</summary>
        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        /// <summary>Interpolates component-wise along the shorter way and normalizes; t clamped to 0..1.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = Dot(a, b) < 0f ? -1f : 1f;
            return new Quaternion(
                a.x + (((sign * b.x) - a.x) * t),
                a.y + (((sign * b.y) - a.y) * t),
                a.z + (((sign * b.z) - a.z) * t),
                a.w + (((sign * b.w) - a.w) * t)).NormalizedSafe();
        }

        /// <summary>Spherical interpolation along the shorter way; t clamped to 0..1.</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float cos = Dot(a, b);
            if (cos < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                cos = -cos;
            }

            if (cos > 0.9995f)
            {
                return Lerp(a, b, t);
            }

            float angle = (float)System.Math.Acos(cos);
            float sin = Mathf.Sin(angle);
            float wa = Mathf.Sin((1f - t) * angle) / sin;
            float wb = Mathf.Sin(t * angle) / sin;
            return new Quaternion(
                (wa * a.x) + (wb * b.x),
                (wa * a.y) + (wb * b.y),
                (wa * a.z) + (wb * b.z),
                (wa * a.w) + (wb * b.w));
        }

        /// <summary>Combined rotation: first rhs, then lhs.</summary>
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                (lhs.w * rhs.x) + (lhs.x * rhs.w) + (lhs.y * rhs.z) - (lhs.z * rhs.y),
                (lhs.w * rhs.y) + (lhs.y * rhs.w) + (lhs.z * rhs.x) - (lhs.x * rhs.z),
                (lhs.w * rhs.z) + (lhs.z * rhs.w) + (lhs.x * rhs.y) - (lhs.y * rhs.x),
                (lhs.w * rhs.w) - (lhs.x * rhs.x) - (lhs.y * rhs.y) - (lhs.z * rhs.z));
        }

        /// <summary>Rotates a vector.</summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var u = new Vector3(rotation.x, rotation.y, rotation.z);
            var t = Vector3.Cross(u, point) * 2f;
            return point + (t * rotation.w) + Vector3.Cross(u, t);
        }

        /// <summary>The quaternion scaled to length 1; identity for a zero quaternion.</summary>
        internal Quaternion NormalizedSafe()
        {
            float length = Mathf.Sqrt(Dot(this, this));
            if (length < 1e-5f)
            {
                return identity;
            }

            return new Quaternion(this.x / length, this.y / length, this.z / length, this.w / length);
        }

        /// <summary>Rotation by the given degrees about a unit axis.</summary>
        private static Quaternion AxisRotation(float ax, float ay, float az, float degrees)
        {
            float half = degrees * Mathf.Deg2Rad * 0.5f;
            float s = Mathf.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, Mathf.Cos(half));
        }

        /// <summary>4D dot product.</summary>
        private static float Dot(Quaternion a, Quaternion b)
        {
            return (a.x * b.x) + (a.y * b.y) + (a.z * b.z) + (a.w * b.w);
        }

        /// <summary>Brings an angle into 0..360.</summary>
        private static float Wrap(float degrees)
        {
            degrees %= 360f;
            return degrees < 0f ? degrees + 360f : degrees;
        }
    }
}
