// Stands in for the Unity engine's API (UnityEngine.Vector2). Written from the callers; no engine code is copied.
namespace UnityEngine
{
    /// <summary>A 2D vector or point.</summary>
    public struct Vector2
    {
        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Creates a vector.</summary>
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>(0, 0).</summary>
        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }

        /// <summary>Component-wise sum.</summary>
        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        /// <summary>Component-wise difference.</summary>
        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        /// <summary>Drops z.</summary>
        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }
}
