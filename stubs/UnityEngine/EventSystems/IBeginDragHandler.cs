// Stands in for UnityEngine.EventSystems.IBeginDragHandler: told when a drag starts on the object.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
