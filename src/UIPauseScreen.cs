using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 暂停界面 (Missions/UIPauseScreen): the missions on stage with their progress, resume, and home
// (ends the run and goes back to the main room).
public class UIPauseScreen : MonoBehaviour
{
    public enum PauseType
    {
        None,
    }

    [SerializeField]
    private Text[] m_missionTexts;
    [SerializeField]
    private ProgressBar[] m_missionProgress;
    [SerializeField]
    private GameObject[] m_missionCompleteMarks;

    public void RefreshView(PauseType pauseType)
    {
        MissionManager missionManager = MissionManager.Instance;
        List<RoDMission> missions = missionManager != null ? missionManager.GetStageMissions() : null;
        int count = m_missionTexts != null ? m_missionTexts.Length : 0;
        for (int i = 0; i < count; i++)
        {
            RoDMission mission = (missions != null && i < missions.Count) ? missions[i] : null;
            MissionStartScreen.ShowMission(mission, m_missionTexts[i], m_missionProgress != null && i < m_missionProgress.Length ? m_missionProgress[i] : null);
            if (m_missionCompleteMarks != null && i < m_missionCompleteMarks.Length && m_missionCompleteMarks[i] != null)
            {
                m_missionCompleteMarks[i].SetActive(mission != null && mission.GetState() != MISSION_STATE.MISSION_STATE_START);
            }
        }
    }

    public void ClickBtnResume()
    {
        GameController gameController = SingletonBehaviour<GameController>.Instance();
        if (gameController.GetGameState() == GameController.eGameState.PAUSE)
        {
            gameController.GameResume();
        }
    }

    // 回到主房间: leave the pause so the time scale comes back (not to PLAYING: the run has no
    // character once it is reset), then the run is reset
    public void ClickBtnHome()
    {
        GameController gameController = SingletonBehaviour<GameController>.Instance();
        if (gameController.GetGameState() == GameController.eGameState.PAUSE)
        {
            gameController.SetGameState(GameController.eGameState.INVALID);
        }
        gameController.PlayAgain();
    }
}
