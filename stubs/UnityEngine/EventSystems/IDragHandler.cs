// Stands in for UnityEngine.EventSystems.IDragHandler: told each frame a drag on the object moves.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
