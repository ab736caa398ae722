// Stand-in for UnityEngine.Random (Unity engine), written from the game's calls.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // min inclusive, max exclusive; min when they are equal.
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            return min < max ? random.Next(min, max) : random.Next(max + 1, min + 1);
        }

        // A float between min and max.
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
