// Stands in for UnityEngine.TextureFormat: the pixel formats a Texture2D is made with.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }
}
