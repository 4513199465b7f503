// Stands in for UnityEditor.Events.UnityEventTools: what the editor does when a prefab's event (a button's
// onClick) is wired in the inspector: a persistent call to a public method of an object of the prefab.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.AddPersistent((UnityEngine.Object)call.Target, call.Method.Name);
        }
    }
}
