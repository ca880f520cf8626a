// Stand-in for the Unity engine: Random, seeded again at each Engine.Reset.
namespace UnityEngine
{
    public static class Random
    {
        internal static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }
    }
}
