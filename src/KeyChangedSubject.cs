/*
 * Keeps a list of parameterless handlers and runs them all on Notify; each handler added through
 * OnNotify also runs once at the moment it subscribes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通知対象のSubject.
/// </summary>
public class KeyChangedSubject : Subject
{
	public delegate void EventHandler();
	private EventHandler m_onNotify = null;
	public event EventHandler OnNotify
	{
		add 
		{ 
			m_onNotify += value;
			value.Invoke();
		}   // 購読登録
		remove { m_onNotify -= value; }   // 購読解除
	}

	public override void Notify()
	{
		if(m_onNotify != null)
		{
			m_onNotify.Invoke();
		}
	}
}
