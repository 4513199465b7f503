// Where a mission on stage stands: being played for, its goal reached (reward waiting), or rewarded
// (it leaves the stage at the next StageMissions).
public enum MISSION_STATE
{
    MISSION_STATE_START,
    MISSION_STATE_COMPLETE,
    MISSION_STATE_REWARDED,
}
