// Stands in for UnityEngine.RenderTexture: a texture a camera renders into (nothing is drawn here).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }
}
