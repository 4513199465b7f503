/**
 * @class	ScoreChangedSubject
 * @brief	觀察者模式：訂閱分數變化的訊息
 * @date	2014/12/25
 */
public class ScoreChangedSubject : Subject {


	/**
	 * @brief	Notify 觸發
	 * @date	2014/12/25
	 */
	public delegate void EventHandler();
	// OnNotify 事件
	private EventHandler m_onNotify;
	public event EventHandler OnNotify {
		add { 
			m_onNotify += value;
			value();
		}
		remove { m_onNotify -= value; }
	}

	/**
	 * @brief	Notify
	 * @date	2014/12/25
	 */
	public override void Notify() {
		if (m_onNotify != null) m_onNotify();
	}
}
