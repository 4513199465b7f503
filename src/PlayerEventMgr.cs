/// <summary>
/// Forwards each sent PlayerEventParam to handlers on onSendEvent; with none attached, sending does
/// nothing.
/// </summary>
public class PlayerEventMgr : Singleton<PlayerEventMgr> 
{
	public System.Action<PlayerEventParam> onSendEvent;
	private PlayerEventMgr()
	{
	}

	public void SendEvent(PlayerEventParam ep)
	{
		if(onSendEvent != null){
			onSendEvent(ep);
		}
	}
}
