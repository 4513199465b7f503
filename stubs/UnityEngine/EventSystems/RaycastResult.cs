// Stands in for UnityEngine.EventSystems.RaycastResult: a UI object under a pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
