// Stands in for the Unity engine's API (UnityEngine.Mathf). Written from the callers; no engine code is copied.
using System;

namespace UnityEngine
{
    /// <summary>Float maths helpers.</summary>
    public struct Mathf
    {
        /// <summary>Degrees to radians factor.</summary>
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        /// <summary>Radians to degrees factor.</summary>
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        /// <summary>Absolute value.</summary>
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        /// <summary>Square root.</summary>
        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        /// <summary>Sine of an angle in radians.</summary>
        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        /// <summary>Cosine of an angle in radians.</summary>
        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        /// <summary>Clamps a value between min and max.</summary>
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>Clamps a value between 0 and 1.</summary>
        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }
    }
}
