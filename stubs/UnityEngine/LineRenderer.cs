// Stands in for UnityEngine.LineRenderer: a renderer of a line with colours fading from start to end.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Color m_startColor = Color.white;
        Color m_endColor = Color.white;

        public void SetColors(Color start, Color end)
        {
            m_startColor = start;
            m_endColor = end;
        }
    }
}
