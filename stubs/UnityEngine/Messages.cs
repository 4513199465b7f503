// Stand-in for the engine's message dispatch: finds a method by name on a component's class and its bases and calls it; an exception is logged and the caller goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Looks up, for each class and name, the instance methods of that name with at most one
    /// parameter, from the class up to Component, keeping one per override chain, and caches the
    /// list. Send prefers a one-parameter method whose type fits the argument, then a parameterless
    /// one, and logs an error when only a mismatched one fits. A returned IEnumerator is started as
    /// a coroutine on a MonoBehaviour. Call logs any exception thrown inside the invoked method and
    /// returns null.
    /// </summary>
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            MethodInfo[] found;
            if (s_methods.TryGetValue((type, name), out found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            found = list.ToArray();
            s_methods[(type, name)] = found;
            return found;
        }

        internal static bool Has(Component c, string name) { return Find(c.GetType(), name).Length > 0; }

        // Calls c.name(arg) (or c.name() when the method takes nothing); true when the class has the method.
        internal static bool Send(Component c, string name, object arg, bool withArg)
        {
            MethodInfo[] methods = Find(c.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo pick = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && withArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; break; }
                if (ps.Length == 0 && pick == null) pick = m;
            }
            if (pick == null)
            {
                pick = methods[0];
                ParameterInfo p = pick.GetParameters()[0];
                arg = p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
                if (withArg) { Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": the argument does not match"); return true; }
            }
            object[] args = pick.GetParameters().Length == 1 ? new[] { arg } : null;
            object result = Call(c, pick, args);
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = c as MonoBehaviour;
            if (routine != null && mb != null) mb.StartCoroutine(routine);
            return true;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
    }
}
