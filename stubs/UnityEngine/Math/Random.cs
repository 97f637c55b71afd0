// Stand-in for Unity's UnityEngine.Random: written from how the game's scripts call it.
namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed;
        private static System.Random s_Rng = new System.Random(0);

        // The legacy seed property: reading gives the last seed set, writing reseeds.
        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Rng = new System.Random(seed);
        }

        // Inclusive of both 0 and 1.
        public static float value { get { return (float)(s_Rng.Next(0, 0x1000001) / (double)0x1000000); } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return s_Rng.Next(minInclusive, maxExclusive);
        }
    }
}
