// Stands in for UnityEngine.LineRenderer: a renderer of a line; nothing is drawn.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        public void SetColors(Color start, Color end) { }
    }
}
