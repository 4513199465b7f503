// game events sent to the missions through GameEventMgr
public enum GameEvent
{
    GE_RESTART,
    GE_ENTERROOM,
}
