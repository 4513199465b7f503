// Stands in for UnityEngine.Events.UnityEvent: the persistent calls a prefab holds (a target object and
// a method name, copied and pointed at the copy by Instantiate), then the runtime listeners, in order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        // runtime listeners are not copied by Instantiate, as in the engine
        [NonSerialized] List<UnityAction> m_calls = new List<UnityAction>();
        Object[] m_persistentTargets = new Object[0];
        string[] m_persistentMethods = new string[0];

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

        internal void AddPersistent(Object target, string method)
        {
            int n = m_persistentTargets.Length;
            Array.Resize(ref m_persistentTargets, n + 1);
            Array.Resize(ref m_persistentMethods, n + 1);
            m_persistentTargets[n] = target;
            m_persistentMethods[n] = method;
        }

        public void Invoke()
        {
            for (int i = 0; i < m_persistentTargets.Length; i++)
            {
                Object target = m_persistentTargets[i];
                if (target == null) continue;
                MethodInfo m = target.GetType().GetMethod(m_persistentMethods[i], BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
                Messages.Call(target, m, null);
            }
            // a listener may add or remove listeners while it runs
            UnityAction[] calls = Calls.ToArray();
            foreach (UnityAction call in calls) call();
        }
    }
}
