// Stands in for UnityEngine.RenderTexture: a texture a camera renders into (nothing is drawn here).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        int m_depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            m_depth = depth;
        }

        public int depth { get { return m_depth; } set { m_depth = value; } }
    }
}
