// Stands in for UnityEngine.EventSystems.IEndDragHandler: told when a drag on the object ends.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
