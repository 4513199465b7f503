// Stands in for UnityEngine.UI.Text: a UI element showing a string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
