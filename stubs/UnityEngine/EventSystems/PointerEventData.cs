// Stands in for UnityEngine.EventSystems.PointerEventData: the pointer (touch or mouse) a UI event is about.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        // the pointer's screen point, and the camera of the canvas it pressed on (none for a screen-space canvas)
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; internal set; }
    }
}
