// Stands in for UnityEngine.EventSystems.IPointerClickHandler: takes a click (press and release on the same object).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
