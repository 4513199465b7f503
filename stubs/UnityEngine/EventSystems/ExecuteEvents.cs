// Stands in for UnityEngine.EventSystems.ExecuteEvents: finding the object that handles an event.
namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        // the nearest object at or above root with a handler of the event
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (t.GetComponent<T>() != null) return t.gameObject;
            }
            return null;
        }
    }
}
