// Stands in for UnityEngine.SpriteRenderer: a renderer of one sprite with a tint colour.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        Sprite m_sprite;
        Color m_color = Color.white;

        public Sprite sprite
        {
            get { return m_sprite; }
            set { m_sprite = value; }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        internal override string DefaultShaderName { get { return "Sprites/Default"; } }
    }
}
