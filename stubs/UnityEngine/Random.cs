// Stand-in for Unity's UnityEngine.Random: seeded generator; Range(int) excludes max, Range(float) and value include it.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        // Reseeds the generator: the same seed gives the same sequence.
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // Float in [0, 1], both ends included.
        public static float value => NextInclusive01();

        // Int in [min, max); min when both are equal; in (max, min] when max < min, as Unity.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive == minInclusive)
            {
                return minInclusive;
            }
            if (maxExclusive > minInclusive)
            {
                return (int)(minInclusive + (long)(generator.NextDouble() * ((long)maxExclusive - minInclusive)));
            }
            return (int)(maxExclusive + 1 + (long)(generator.NextDouble() * ((long)minInclusive - maxExclusive)));
        }

        // Float in [min, max], both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * NextInclusive01();
        }

        private static float NextInclusive01()
        {
            const int steps = 1 << 24;
            return generator.Next(0, steps + 1) / (float)steps;
        }
    }
}
