using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 任务开始界面 (Missions/StartScreen): shown in the main room before a run, it lists the missions
// on stage with their progress. Hidden while the missions are not active (none on stage).
public class MissionStartScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject m_panel;
    [SerializeField]
    private Text[] m_missionTexts;
    [SerializeField]
    private ProgressBar[] m_missionProgress;
    [SerializeField]
    private Text[] m_rewardTexts;

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        MissionManager missionManager = MissionManager.Instance;
        List<RoDMission> missions = missionManager != null ? missionManager.GetStageMissions() : null;
        bool hasMissions = missions != null && missions.Count > 0;
        if (m_panel != null)
        {
            m_panel.SetActive(hasMissions);
        }

        int count = m_missionTexts != null ? m_missionTexts.Length : 0;
        for (int i = 0; i < count; i++)
        {
            RoDMission mission = (hasMissions && i < missions.Count) ? missions[i] : null;
            ShowMission(mission, m_missionTexts[i], m_missionProgress != null && i < m_missionProgress.Length ? m_missionProgress[i] : null);
            if (m_rewardTexts != null && i < m_rewardTexts.Length && m_rewardTexts[i] != null)
            {
                m_rewardTexts[i].text = mission != null ? "x" + mission.m_counter.RewardGold : string.Empty;
            }
        }
    }

    // a mission's line: its description and its progress, hidden where there is no mission
    public static void ShowMission(RoDMission mission, Text text, ProgressBar progress)
    {
        if (text != null)
        {
            text.gameObject.SetActive(mission != null);
            if (mission != null)
            {
                text.text = mission.m_counter.MissionDesc;
            }
        }
        if (progress != null)
        {
            progress.gameObject.SetActive(mission != null);
            if (mission != null)
            {
                progress.maxValue = mission.m_counter.CountGoal;
                progress.value = Mathf.Min(mission.m_counter.CountNum, mission.m_counter.CountGoal);
            }
        }
    }
}
