// Stands in for UnityEngine.TextureFormat: the pixel formats a Texture2D is made with.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }
}
