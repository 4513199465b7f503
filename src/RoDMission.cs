// A mission on stage: which mission (_missionID, its MissionInfo), its progress and its state.
public class RoDMission
{
    public int _missionID;
    public MissionInfo m_info;
    public MissionDataCounter m_counter;
    public MISSION_STATE m_state;

    public RoDMission(MissionInfo info, MissionDataCounter counter, MISSION_STATE state)
    {
        _missionID = info.m_id;
        m_info = info;
        m_counter = counter;
        m_state = state;
    }

    public MISSION_STATE GetState()
    {
        return m_state;
    }
}
