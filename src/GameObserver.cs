/*
 * Three interchangeable subjects for coin, present and gold-present changes, each keeping its own
 * parameterless handler chain that Notify runs in subscription order. Subscribing also calls the
 * new handler once right away, so a listener syncs to the current state without waiting for the
 * next Notify.
 */
using UnityEngine;

public class CoinChangedSubject : Subject {
	public delegate void EventHandler();
	private EventHandler m_onNotify;
	public event EventHandler OnNotify{
        add{
            m_onNotify += value;
			value();
        }
        remove{
            m_onNotify -= value;
        }
     }


	public override void Notify(){
		// The chain is null when no handler is subscribed or every handler was removed.
		if(m_onNotify != null) m_onNotify();
	}
}

public class PresentInGameChangedSubject : Subject {
	public delegate void EventHandler();
	private EventHandler m_onNotify;
	public event EventHandler OnNotify{
        add{
            m_onNotify += value;
			value();
        }
        remove{
            m_onNotify -= value;
        }
     }


	public override void Notify(){
		if(m_onNotify != null) m_onNotify();
	}
}

public class GoldPresentInGameChangedSubject : Subject {
	public delegate void EventHandler();
	private EventHandler m_onNotify;
	public event EventHandler OnNotify{
        add{
            m_onNotify += value;
			value();
        }
        remove{
            m_onNotify -= value;
        }
     }


	public override void Notify(){
		if(m_onNotify != null) m_onNotify();
	}
}
