// Stand-in for the Unity engine: Random over System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_random = new System.Random();

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }

        /// <summary>An int in [min, max) (min when max is not above it).</summary>
        public static int Range(int min, int max) { return max > min ? s_random.Next(min, max) : min; }
    }
}
