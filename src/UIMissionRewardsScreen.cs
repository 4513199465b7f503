using UnityEngine;
using UnityEngine.UI;

// 任务奖励界面 (Missions/CompleteScreen): at the end of a run each completed mission is shown with
// its reward; claiming gives the gold and moves on to the next completed mission, and after the
// last one to the game-over screen (UIMissions.ShowCompeleteMissionScreen).
public class UIMissionRewardsScreen : MonoBehaviour
{
    [SerializeField]
    private Text m_textMission;
    [SerializeField]
    private Text m_textReward;
    [SerializeField]
    private AudioClip m_soundReward;

    private RoDMission m_mission;

    // 一局结束: the trial character's purchase offer first when its trial has just ended, else the
    // mission rewards (or the game-over screen when there is none)
    public static void CheckRewards()
    {
        if (Global.TRIAL_SHOW_PURCHASE)
        {
            Global.TRIAL_SHOW_PURCHASE = false;
            SingletonBehaviour<UIManager>.Instance().LoadUI("UITrialPurchaseScreen");
            return;
        }
        UIMissions.ShowCompeleteMissionScreen();
    }

    void OnEnable()
    {
        MissionManager missionManager = MissionManager.Instance;
        m_mission = missionManager != null ? missionManager.PeekCompeleteMission() : null;
        if (m_mission == null)
        {
            return;
        }
        if (m_textMission != null)
        {
            m_textMission.text = m_mission.m_counter.MissionDesc;
        }
        if (m_textReward != null)
        {
            m_textReward.text = "x" + m_mission.m_counter.RewardGold;
        }
    }

    public void ClickBtnClaim()
    {
        MissionManager missionManager = MissionManager.Instance;
        if (missionManager != null && missionManager.PopCompeleteMission() != null && m_soundReward != null)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundReward, transform);
        }
        UIMissions.ShowCompeleteMissionScreen();
    }
}
