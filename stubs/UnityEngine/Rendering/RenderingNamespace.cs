// Stands in for the UnityEngine.Rendering namespace: src/ only names it in a using, so it holds the least that makes it exist.
namespace UnityEngine.Rendering
{
    internal static class RenderingNamespace
    {
    }
}
