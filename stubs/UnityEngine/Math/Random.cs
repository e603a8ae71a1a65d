// Stand-in for UnityEngine's Random (plain engine stand-in): seeded pseudo-random numbers.
using System;
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        /// <summary>
        /// NextDouble stays below 1, so unlike Unity the maximum is never returned.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
        public static float value => (float)rng.NextDouble();
        public static Vector3 onUnitSphere
        {
            get { var z = Range(-1f, 1f); var a = value * 2 * MathF.PI; var r = MathF.Sqrt(1 - z * z); return new Vector3(MathF.Cos(a) * r, MathF.Sin(a) * r, z); }
        }
    }
}
