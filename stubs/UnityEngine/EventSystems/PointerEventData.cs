// Stands in for UnityEngine.EventSystems.PointerEventData: the pointer (touch or mouse) a UI event is about.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}
