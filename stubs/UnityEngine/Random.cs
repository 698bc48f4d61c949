// Stand-in for UnityEngine's Random (engine not available here): one System.Random, replaced by
// InitState(seed) so that a seeded run is repeatable. Range(int, int) excludes max; Range(float,
// float) may return either end.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return (float)(generator.Next(0, 0x1000001) / (double)0x1000000); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (max > min)
            {
                return generator.Next(min, max);
            }
            if (max == min)
            {
                return min;
            }
            // As Unity, a reversed range gives a value in (max, min].
            return (int)(min - (long)(generator.NextDouble() * ((long)min - max)));
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }
    }
}
