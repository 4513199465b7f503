// The progress of one mission on stage: its goal and reward (drawn within the mission's ranges when
// it came on stage) and the count reached so far.
public class MissionDataCounter
{
    public MissionInfo m_info;

    public int CountGoal;
    public float CountNum;
    public int RewardGold;

    public MissionDataCounter(MissionInfo info, int countGoal, int rewardGold)
    {
        m_info = info;
        CountGoal = countGoal;
        RewardGold = rewardGold;
    }

    public bool IsReached
    {
        get { return CountNum >= CountGoal; }
    }

    // the mission's text with its goal in place of {0}
    public string MissionDesc
    {
        get { return m_info.m_desc_raw.Replace("{0}", CountGoal.ToString()); }
    }
}
