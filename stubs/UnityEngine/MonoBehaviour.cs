// Stand-in for UnityEngine.MonoBehaviour: a script component; Invoke timers and coroutines run on the frame loop.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // ---- Invoke ----

        public void Invoke(string methodName, float time) { FrameLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Only rates of zero or less throw here, while Unity also throws for positive rates up
            // to 0.00001.
            if (repeatRate <= 0f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            FrameLoop.AddInvoke(this, methodName, time, repeatRate);
        }
        public void CancelInvoke() { FrameLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { FrameLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return FrameLoop.IsInvoking(this, methodName); }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = null;
            for (Type t = GetType(); t != null && m == null; t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == methodName && candidate.GetParameters().Length == (value == null ? 0 : 1)) { m = candidate; break; }
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Messages.Call(this, m, value == null ? null : new[] { value }) as IEnumerator;
            if (routine == null) return null;
            return Begin(routine, methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_gameObject == null || !m_gameObject.activeInHierarchy || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            FrameLoop.StartCoroutine(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine) { FrameLoop.StopCoroutines(this, c => c.m_root == routine); }
        public void StopCoroutine(string methodName) { FrameLoop.StopCoroutines(this, c => c.m_methodName == methodName); }
        public void StopAllCoroutines() { FrameLoop.StopCoroutines(this, c => true); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
