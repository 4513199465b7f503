/*
 * Relays Notify to every handler added through OnNotify, in the order they were added.
 */
using System;

/// <summary>
/// 로비에서 캐릭터 로딩
/// </summary>
public class SubjectLoadingCharacter : Subject{
    public delegate void EventHandler();                        //< Event handler
    private EventHandler m_onNotify;                            //< Event callback

    public event EventHandler OnNotify
    {
        add { m_onNotify += value; }
        remove { m_onNotify -= value; }
    }

    public override void Notify()
    {
        // With no subscribers the delegate is null, and Notify does nothing.
        if ( m_onNotify != null )
        {
            m_onNotify();
        }
    }
}
