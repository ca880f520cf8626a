// Stand-in for the Unity engine: Mathf.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Atan2(float y, float x)
        {
            return MathF.Atan2(y, x);
        }
    }
}
