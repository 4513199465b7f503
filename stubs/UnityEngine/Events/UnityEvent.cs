// Stands in for UnityEngine.Events.UnityEvent: a list of runtime listeners called in order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        // runtime listeners are not copied by Instantiate, as in the engine
        [NonSerialized] List<UnityAction> m_calls = new List<UnityAction>();

        List<UnityAction> Calls
        {
            get { if (m_calls == null) m_calls = new List<UnityAction>(); return m_calls; }
        }

        public void AddListener(UnityAction call) { Calls.Add(call); }

        public void RemoveListener(UnityAction call)
        {
            // removes every registration of this callback
            Calls.RemoveAll(c => c == call);
        }

        public void Invoke()
        {
            // a listener may add or remove listeners while it runs
            UnityAction[] calls = Calls.ToArray();
            foreach (UnityAction call in calls) call();
        }
    }
}
