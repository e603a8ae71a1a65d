// Stand-in for UnityEngine's Mathf (plain engine stand-in): float maths helpers.
using System;
using System.Globalization;
namespace UnityEngine
{
    public static partial class Mathf
    {
        internal static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Exp(float f) => MathF.Exp(f);
        public static float Log(float f, float b) => MathF.Log(f, b);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Floor(float f) => MathF.Floor(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }
}
