// Stands in for UnityEngine.Random: int Range excludes its maximum, float Range and value include it.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random sRandom = new System.Random();

        public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        // [0, 1], both ends included as in Unity.
        public static float value { get { return (float)(sRandom.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); } }
    }
}
