// Stand-in for Unity's UnityEngine.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random sRandom = new System.Random();

        /// <summary>With ints the maximum is excluded, as in Unity.</summary>
        public static int Range(int min, int max)
        {
            lock (sRandom)
            {
                return max <= min ? min : sRandom.Next(min, max);
            }
        }

        public static float Range(float min, float max)
        {
            lock (sRandom)
            {
                return min + (float)sRandom.NextDouble() * (max - min);
            }
        }
    }
}
