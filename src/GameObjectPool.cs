/*
 * Recycles instances of a prefab and hands out component T from each one. Pooled instances sit
 * under an inactive root, so they stay hidden. New pops a stored instance or creates a new one,
 * moves it to the scene root and runs the optional reset callback. Store parents the instance back
 * under the root and pushes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameObjectPool<T> where T : Component
{
    private GameObject m_root;
    private Stack<T> m_objectStack = new Stack<T>();
    private GameObject m_prefab;
    /// <summary>
    /// Here Action&lt;T&gt; is System.Action&lt;T&gt;, because the project's own Action class is
    /// not generic.
    /// </summary>
    private Action<T> m_resetAction;

    public GameObjectPool(Transform parent, int initialBufferSize, GameObject prefab, Action<T> ResetAction = null)
    {
        m_root = new GameObject("Pool" + prefab.name);
        m_root.transform.SetParent(parent);
        // Objects under an inactive root are inactive in the hierarchy, which keeps stored
        // instances out of play.
        m_root.SetActive(false);
        this.m_prefab = prefab;

        for (int i = 0; i < initialBufferSize; i++)
        {
            T t = InnerNew();
            // Fills the pool in advance so that the first New calls do not instantiate.
            Store(t);
        }

        m_resetAction = ResetAction;
    }

    public T New()
    {
        T t = null;
        if (m_objectStack.Count > 0)
        {
            t = m_objectStack.Pop();
        }
        else
        {
            t = InnerNew();
        }

        // Moving the instance to the scene root takes it out from under the inactive root.
        t.gameObject.transform.SetParent(null);

        if (m_resetAction != null)
        {
            m_resetAction.Invoke(t);
        }

        return t;
    }

    public void Store(T t)
    {
        // Ignores missing objects and a missing root, so these are not pushed onto the stack.
        if (t == null || t.gameObject == null || m_root == null)
        {
            return;
        }
        t.gameObject.transform.SetParent(m_root.transform);
        m_objectStack.Push(t);
    }

    private T InnerNew()
    {
        GameObject go = GameObject.Instantiate(m_prefab) as GameObject;
        go.transform.SetParent(m_root.transform);
        go.name = m_prefab.name;
        T t = go.GetComponent<T>();
        return t;
    }
}
