// Stands in for UnityEngine.UI.Image: a UI element showing a sprite (the override sprite when set).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        Sprite m_Sprite;
        [System.NonSerialized] Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // the sprite shown instead of sprite while set
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set { m_OverrideSprite = value; }
        }
    }
}
