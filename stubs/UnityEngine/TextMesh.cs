// Stands in for UnityEngine.TextMesh: 3D text on a mesh, kept as its string.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
