/*
 * Passes each game event and its parameter to the MissionManager on the GameManager's global
 * object. If that object or component is missing, the event is dropped without notice.
 */
using UnityEngine;

public class GameEventMgr : Singleton<GameEventMgr>
{
	private GameEventMgr()
	{

	}

	public void SendEvent(GameEvent ge, GameEventParam ep)
	{
        GameObject global = Singleton<GameManager>.Instance().GetGlobal();
        if (global != null)
        {
            MissionManager missionManager = global.GetComponent<MissionManager>();
            if (missionManager)
            {
                missionManager.OnGameEvent(ge, ep);
            }
        }
	}
}
