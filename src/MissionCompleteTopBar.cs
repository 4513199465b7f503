/*
 * Queues completed missions and shows them on a bar one at a time. Each ShowNext fills the texts
 * with the mission's goal text and reward, plays the sound, and schedules itself again after
 * m_showTime, until an empty queue hides the bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 任务完成提示条 (Missions/CompleteMidGameScreen): missions completed during a run are shown one
// after the other at the top of the screen, each for m_showTime seconds.
public class MissionCompleteTopBar : MonoBehaviour
{
    [SerializeField]
    private GameObject m_bar;
    [SerializeField]
    private Text m_textMission;
    [SerializeField]
    private Text m_textReward;
    [SerializeField]
    private AudioClip m_soundComplete;
    [SerializeField]
    private float m_showTime = 2f;

    private Queue<RoDMission> m_completeMissions = new Queue<RoDMission>();
    private bool m_isShowing;

    public void EnqueueCompleteMission(RoDMission completeMission)
    {
        if (completeMission == null)
        {
            return;
        }
        m_completeMissions.Enqueue(completeMission);
        // While a chain runs, a new mission only waits in the queue; a second chain would show
        // missions faster than m_showTime.
        if (!m_isShowing)
        {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        if (m_completeMissions.Count == 0)
        {
            m_isShowing = false;
            if (m_bar != null)
            {
                m_bar.SetActive(false);
            }
            return;
        }

        m_isShowing = true;
        RoDMission mission = m_completeMissions.Dequeue();
        if (m_bar != null)
        {
            m_bar.SetActive(true);
        }
        if (m_textMission != null)
        {
            m_textMission.text = mission.m_counter.MissionDesc;
        }
        if (m_textReward != null)
        {
            m_textReward.text = "x" + mission.m_counter.RewardGold;
        }
        if (m_soundComplete != null)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundComplete, transform);
        }
        // Invoked by name, so renaming ShowNext breaks the chain without a compile error.
        Invoke("ShowNext", m_showTime);
    }
}
