// Stands in for UnityEngine.UI.Scrollbar: a control holding a scroll position from 0 to 1.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
