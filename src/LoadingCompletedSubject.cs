/**
 * @class	LoadingCompletedSubject
 * @brief	觀察者模式：訂閱載入完成的訊息
 * @date	2014/12/08
 */
public class LoadingCompletedSubject : Subject {


	/**
	 * @brief	Notify 觸發
	 * @date	2014/12/09
	 */
	public delegate void EventHandler();
	// OnNotify 事件
	private EventHandler m_onNotify;
	public event EventHandler OnNotify {
		add { m_onNotify += value; }
		remove { m_onNotify -= value; }
	}

	/**
	 * @brief	Notify
	 * @date	2014/12/09
	 */
	public override void Notify() {
		if (m_onNotify != null) m_onNotify();
	}
}
