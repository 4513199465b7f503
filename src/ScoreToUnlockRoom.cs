using UnityEngine;
using UnityEngine.UI;

// 解锁房间进度 (on the game-over screen): the bar of the score gathered over all runs toward the
// score that builds the next room. After the banner's animation (AnimEventScoreBanner) the bar
// fills from the score before this run to the score after it: the run's score flies into the bar
// in pieces (UIGameOverScoreEffect, a UIGameOverScoreFX burst where each lands), or without them
// the bar fills over m_animTime. A room the run has built is shown at the end.
public class ScoreToUnlockRoom : MonoBehaviour
{
    private const int MAX_SCORE_EFFECTS = 10;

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
    [SerializeField]
    private UIGameOverScoreEffect m_scoreEffectPrefab;
    [SerializeField]
    private UIGameOverScoreFX m_scoreFxPrefab;
    [SerializeField]
    private Transform m_scoreFrom;

    private float m_fromScore;
    private float m_toScore;
    private int m_unlockScore;
    private RoomManager.RoomInfo m_unlockedRoom;
    private bool m_isAnimating;
    private float m_timer;
    private int m_flyingScoreEffects;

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
        float fromValue = Mathf.Min(m_fromScore, m_unlockScore);
        int gain = Mathf.FloorToInt(Mathf.Min(m_toScore, m_unlockScore) - fromValue);
        int effects = Mathf.Min(gain, MAX_SCORE_EFFECTS);
        if (effects <= 0 || m_scoreEffectPrefab == null || m_scoreFrom == null || m_scoreBar == null)
        {
            m_timer = 0f;
            m_isAnimating = true;
            return;
        }
        int perEffect = gain / effects;
        for (int i = 0; i < effects; i++)
        {
            UIGameOverScoreEffect effect = Instantiate(m_scoreEffectPrefab, transform) as UIGameOverScoreEffect;
            // the last one carries the rest
            effect.value = (i == effects - 1) ? gain - perEffect * (effects - 1) : perEffect;
            m_flyingScoreEffects++;
            effect.Move(m_scoreFrom.position, m_scoreBar.transform.position, OnScoreArrived);
        }
    }

    private void OnScoreArrived(UIGameOverScoreEffect effect)
    {
        m_scoreBar.value = Mathf.Min(m_scoreBar.value + effect.value, m_unlockScore);
        if (m_scoreFxPrefab != null)
        {
            UIGameOverScoreFX fx = Instantiate(m_scoreFxPrefab, transform) as UIGameOverScoreFX;
            fx.transform.position = effect.transform.position;
            fx.Play(go => Destroy(go));
        }
        Destroy(effect.gameObject);

        m_flyingScoreEffects--;
        if (m_flyingScoreEffects <= 0)
        {
            m_scoreBar.value = Mathf.Min(m_toScore, m_unlockScore);
            ShowUnlockedRoom();
        }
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
            ShowUnlockedRoom();
        }
    }

    private void ShowUnlockedRoom()
    {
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
