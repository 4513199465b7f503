// Stands in for UnityEngine.MeshRenderer: the renderer of a mesh (a Spine skeleton draws through one).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
