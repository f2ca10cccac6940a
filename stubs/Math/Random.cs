// Stand-in for UnityEngine.Random (no Unity here): one seeded System.Random; float max inclusive, int exclusive.
using System;

namespace UnityEngine
{
    public static class Random
    {
        const int kDefaultSeed = 12345;
        static int sSeed = kDefaultSeed;
        static System.Random sRandom = new System.Random(kDefaultSeed);

        public static int seed { get { return sSeed; } set { InitState(value); } }
        public static void InitState(int inSeed) { sSeed = inSeed; sRandom = new System.Random(inSeed); }

        internal static void StandInReset() { InitState(kDefaultSeed); }

        // 0..1, both ends included.
        public static float value { get { return (float)(sRandom.Next() / (double)(int.MaxValue - 1)); } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // min..max-1; when min > max, max+1..min; min when equal.
        public static int Range(int min, int max)
        {
            if (min < max) return sRandom.Next(min, max);
            if (min > max) return (int)(min - sRandom.NextInt64(0, (long)min - max));
            return min;
        }
    }
}
