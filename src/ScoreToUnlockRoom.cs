using UnityEngine;
using UnityEngine.UI;

// 解锁房间进度 (on the game-over screen): the bar of the score gathered over all runs toward the
// score that builds the next room. After the banner's animation (AnimEventScoreBanner) the bar
// fills from the score before this run to the score after it, and a room the run has built is
// shown at the end.
public class ScoreToUnlockRoom : MonoBehaviour
{
    [SerializeField]
    private ProgressBar m_scoreBar;
    [SerializeField]
    private Text m_textScoreToUnlock;
    [SerializeField]
    private GameObject m_newRoomBanner;
    [SerializeField]
    private Text m_textNewRoom;
    [SerializeField]
    private float m_animTime = 1f;

    private float m_fromScore;
    private float m_toScore;
    private int m_unlockScore;
    private RoomManager.RoomInfo m_unlockedRoom;
    private bool m_isAnimating;
    private float m_timer;

    // set by UIGameOver once the run's score is recorded
    public void SetScore(float fromScore, float toScore, int unlockScore, RoomManager.RoomInfo unlockedRoom)
    {
        m_fromScore = fromScore;
        m_toScore = toScore;
        m_unlockScore = unlockScore;
        m_unlockedRoom = unlockedRoom;

        if (m_newRoomBanner != null)
        {
            m_newRoomBanner.SetActive(false);
        }
        if (m_scoreBar != null)
        {
            m_scoreBar.maxValue = unlockScore;
            m_scoreBar.value = Mathf.Min(fromScore, unlockScore);
        }
        if (m_textScoreToUnlock != null)
        {
            int gap = Mathf.Max(0, unlockScore - (int)toScore);
            m_textScoreToUnlock.text = TextHelper.Text("TXT_SCORE_TO_CONSTRUCT").Replace("{0}", Utility.SetNumFormat(gap));
        }
    }

    public void AnimateScoreBar()
    {
        m_timer = 0f;
        m_isAnimating = true;
    }

    void Update()
    {
        if (!m_isAnimating)
        {
            return;
        }
        m_timer += Time.deltaTime;
        float t = m_animTime > 0f ? Mathf.Clamp01(m_timer / m_animTime) : 1f;
        if (m_scoreBar != null)
        {
            m_scoreBar.value = Mathf.Lerp(Mathf.Min(m_fromScore, m_unlockScore), Mathf.Min(m_toScore, m_unlockScore), t);
        }
        if (t >= 1f)
        {
            m_isAnimating = false;
            if (m_unlockedRoom != null && m_newRoomBanner != null)
            {
                m_newRoomBanner.SetActive(true);
                if (m_textNewRoom != null)
                {
                    m_textNewRoom.text = m_unlockedRoom.m_name;
                }
            }
        }
    }
}
