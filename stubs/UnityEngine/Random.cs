// Stands in for UnityEngine.Random: Range (int max exclusive, float max inclusive) and value, backed by System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_random = new System.Random();

        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return s_random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (float)(s_random.Next(0, 0x1000001) / (double)0x1000000); }
        }
    }
}
