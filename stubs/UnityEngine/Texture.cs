// Stands in for UnityEngine.Texture: the base of textures, with their size in pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        int m_width;
        int m_height;

        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
    }
}
