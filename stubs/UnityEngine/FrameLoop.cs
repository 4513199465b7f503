// Stand-in for the engine's player loop (host surface): Step runs one frame of messages, physics, Invoke timers, coroutines and the destroys of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> s_afterDestroys = new List<Action>();
        static float s_fixedAccumulator;
        static int s_fixedSteps;

        // Runs one frame: Start of new components, FixedUpdate steps with physics and contacts, Update, Invoke timers,
        // coroutines, LateUpdate, end-of-frame coroutines, then the destroys that are due.
        public static void Step(float deltaTime = 0.02f)
        {
            // Time moves only by the deltaTime given here, not by wall-clock time as in the
            // engine, and a frame has no rendering, animation or OnGUI stage; only the stages
            // named above run.
            Time.Advance(deltaTime);
            InputFeed.BeginFrame();
            RunStarts();

            float fixedStep = Time.fixedDeltaTime;
            s_fixedAccumulator += Time.deltaTime;
            while (fixedStep > 0f && s_fixedAccumulator >= fixedStep - 1e-5f)
            {
                s_fixedAccumulator -= fixedStep;
                Time.fixedTime += fixedStep;
                s_fixedSteps++;
                Time.s_inFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Rigidbody2D.Simulate(fixedStep);
                    Contacts.Step(fixedStep);
                    ResumeCoroutines(typeof(WaitForFixedUpdate));
                }
                finally { Time.s_inFixedStep = false; }
            }

            Broadcast("Update");
            RunInvokes();
            ResumeCoroutines(null);
            Broadcast("LateUpdate");
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            RunDestroys();
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = (int)Math.Round(seconds / deltaTime);
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        // Destroys every scene object and clears timers, coroutines, Time, Input, physics settings, contacts and the Resources cache.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.SceneObjects())
                if (go.transform.parent == null) Object.DestroyNow(go);
            foreach (GameObject go in GameObject.SceneObjects()) Object.DestroyNow(go);
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_afterDestroys.Clear();
            s_fixedAccumulator = 0f;
            s_fixedSteps = 0;
            Time.Clear();
            InputFeed.Clear();
            Resources.ClearCache();
            Physics2D.Clear();
            Contacts.Clear();
        }

        // ---- messages to every live component ----

        static void RunStarts()
        {
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.IsLive || !go.m_components.Exists(c => !c.m_started)) continue;
                foreach (Component c in go.m_components.ToArray())
                    if (c.m_awoken && !c.m_started && c.IsEnabledBehaviour && !c.m_destroyed && go.IsLive)
                    {
                        c.m_started = true;
                        Messages.Send(c, "Start", null, false);
                    }
            }
        }

        // the components are copied only on an object that has a receiver
        static void Broadcast(string message)
        {
            Predicate<Component> receives = c => Messages.Has(c, message);
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.IsLive || !go.m_components.Exists(receives)) continue;
                foreach (Component c in go.m_components.ToArray())
                    if (c.m_started && c.IsEnabledBehaviour && !c.m_destroyed && go.IsLive && Messages.Has(c, message))
                        Messages.Send(c, message, null, false);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + Math.Max(0f, delay), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            var due = s_invokes.FindAll(e => e.due <= Time.time);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (InvokeEntry e in due)
            {
                if (!s_invokes.Contains(e)) continue;    // cancelled meanwhile
                if (e.owner == null) { s_invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.due += e.repeat;
                else s_invokes.Remove(e);
                MethodInfo m = FindInvoked(e.owner.GetType(), e.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                object result = Messages.Call(e.owner, m, null);
                if (result is IEnumerator && e.owner.gameObject.activeInHierarchy) e.owner.StartCoroutine((IEnumerator)result);
            }
        }

        static MethodInfo FindInvoked(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == 0) return m;
            return null;
        }

        // ---- coroutines ----

        internal static void StartCoroutine(Coroutine co)
        {
            s_coroutines.Add(co);
            Advance(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
                if (co.m_owner == (object)owner && match(co))
                {
                    co.m_done = true;
                    s_coroutines.Remove(co);
                }
        }

        // waitKind: null for the pass after Update (null, WaitForSeconds, a coroutine, a custom instruction),
        // or typeof(WaitForFixedUpdate) / typeof(WaitForEndOfFrame)
        static void ResumeCoroutines(Type waitKind)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done || !s_coroutines.Contains(co)) continue;
                if (co.m_owner == null) { co.m_done = true; s_coroutines.Remove(co); continue; }
                object wait = co.m_wait;
                bool ready;
                if (wait is WaitForFixedUpdate) ready = waitKind == typeof(WaitForFixedUpdate) && s_fixedSteps > co.m_yieldFixedStep;
                else if (wait is WaitForEndOfFrame) ready = waitKind == typeof(WaitForEndOfFrame);
                else if (waitKind != null) ready = false;
                else if (wait is WaitForSeconds) ready = Time.time >= co.m_resumeTime && Time.frameCount > co.m_yieldFrame;
                else if (wait is Coroutine) ready = ((Coroutine)wait).m_done;
                else ready = Time.frameCount > co.m_yieldFrame;
                if (ready) Advance(co);
            }
        }

        // runs the coroutine to its next yield and notes what it waits for
        static void Advance(Coroutine co)
        {
            while (true)
            {
                if (co.m_done) return;
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_done) return;    // stopped from inside
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null) { co.m_stack.Push(nested); continue; }
                Coroutine inner = current as Coroutine;
                if (inner != null && inner.m_done) continue;
                co.m_wait = current;
                co.m_yieldFrame = Time.frameCount;
                co.m_yieldFixedStep = s_fixedSteps;
                WaitForSeconds seconds = current as WaitForSeconds;
                if (seconds != null) co.m_resumeTime = Time.time + seconds.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            s_coroutines.Remove(co);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float due)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, due));
        }

        static void RunDestroys()
        {
            var due = s_destroys.FindAll(p => p.Value <= Time.time);
            s_destroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) Object.DestroyNow(p.Key);
            Action[] after = s_afterDestroys.ToArray();
            s_afterDestroys.Clear();
            foreach (Action a in after)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // runs after this frame's destroys (a scene load)
        internal static void AfterDestroys(Action action) { s_afterDestroys.Add(action); }
    }
}
