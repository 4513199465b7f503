/*
 * A Subject whose Notify calls every handler attached to OnNotify, in the order they subscribed.
 * It does nothing when there are no subscribers.
 */
using UnityEngine;

public class LoadingSubject : Subject
{
    public delegate void EventHandler();
    private EventHandler m_onNotify;
    public event EventHandler OnNotify
    {
        add
        {
            this.m_onNotify = (EventHandler)System.Delegate.Combine(this.m_onNotify, value);
        }
        remove
        {
            this.m_onNotify = (EventHandler)System.Delegate.Remove(this.m_onNotify, value);
        }
    }
    public override void Notify()
    {
        if (m_onNotify != null)
            m_onNotify();
    }
}
