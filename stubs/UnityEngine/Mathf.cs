// Stand-in for Unity's UnityEngine.Mathf (engine stand-in; not Unity's code).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static float Sqrt(float f) => (float)Math.Sqrt(f);

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        /// <summary>
        /// Clamp01 is internal here, unlike Unity, where it is public.
        /// </summary>
        internal static float Clamp01(float value) => Clamp(value, 0f, 1f);

        public static float Max(float a, float b) => Math.Max(a, b);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static int CeilToInt(float f) => (int)Math.Ceiling(f);

        public static int FloorToInt(float f) => (int)Math.Floor(f);

        public static int RoundToInt(float f) => (int)Math.Round(f);
    }
}
