// Stand-in for UnityEngine.Screen and Resolution: a 720x1280 portrait phone screen.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static Resolution currentResolution { get { return new Resolution { width = 720, height = 1280 }; } }

        /// <summary>
        /// The fullscreen flag is ignored here; Unity applies it.
        /// </summary>
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
        }
    }
}
