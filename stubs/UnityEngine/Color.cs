// Stands in for the Unity engine's API (UnityEngine.Color). Written from the callers; no engine code is copied.
namespace UnityEngine
{
    /// <summary>An RGBA colour with components in 0..1.</summary>
    public struct Color
    {
        /// <summary>Red.</summary>
        public float r;

        /// <summary>Green.</summary>
        public float g;

        /// <summary>Blue.</summary>
        public float b;

        /// <summary>Alpha.</summary>
        public float a;

        /// <summary>Creates a colour.</summary>
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>Opaque white.</summary>
        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }
    }
}
