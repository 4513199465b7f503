/*
 * Keeps the in-run HUD current and offers show and hide calls for its pieces. Start subscribes to
 * the score subject and four coin subjects, all coin ones sharing OnCoinChanged, and OnDestroy
 * unsubscribes. The handlers read current values from GameController and Helper rather than from
 * the notification. Reward calls add the amount to the wallet or the cards, show a "+n" label and
 * hide it with a timed Invoke. The other public methods toggle objects, the pause button's
 * interactability or the HUD panel position.
 */
using UnityEngine;
using UnityEngine.UI;

// 游戏中的HUD (UIInfo): the run's score and coins (through their subjects), the letter box, the pause
// button, the combo text, the add-gold/add-card effects of rewards, the chase room's speed bar, the
// tip of a pending revive video and the video recording status.
public class UIInfo : MonoBehaviour
{
    /// <summary>
    /// Public so other scripts can reach them. The revive tip starts hidden in Awake.
    /// </summary>
    public ShowScore m_comboGetCoin;
    public UIChaseRoomProgress m_chaseProgress;
    public GameObject m_showReviveAdsTip;

    [SerializeField]
    private Text m_textScore;
    [SerializeField]
    private Text m_textCoin;
    [SerializeField]
    private Text m_textCoinInGame;
    [SerializeField]
    private GameObject m_letterBox;
    [SerializeField]
    private Button m_pauseButton;
    [SerializeField]
    private Transform m_hudPanel;
    /// <summary>
    /// Local positions that ShiftHUDGamePlay and ShiftHUDGameRevive move the HUD panel to. The
    /// revive one lifts the panel 120 units by default.
    /// </summary>
    [SerializeField]
    private Vector3 m_hudPosGamePlay = Vector3.zero;
    [SerializeField]
    private Vector3 m_hudPosGameRevive = new Vector3(0f, 120f, 0f);
    [SerializeField]
    private Text m_textAddGold;
    [SerializeField]
    private Text m_textAddCard;
    /// <summary>
    /// Seconds a "+n" reward label stays visible after its most recent reward.
    /// </summary>
    [SerializeField]
    private float m_addEffectTime = 1.5f;
    [SerializeField]
    private GameObject m_skillCountDown;
    [SerializeField]
    private GameObject m_videoStatus;

    /// <summary>
    /// Cached in Start so OnDestroy can unsubscribe from the same instances. They stay null if
    /// Start never ran, which is why OnDestroy checks each one for null.
    /// </summary>
    private ScoreChangedSubject m_scoreChangedSubject;
    private CoinChangedSubject m_coinChangedSubject;
    private CoinCopperChangedSubject m_coinCopperChangedSubject;
    private CoinSliverChangedSubject m_coinSliverChangedSubject;
    private CoinGoldChangedSubject m_coinGoldChangedSubject;

    void Awake()
    {
        if (m_showReviveAdsTip != null)
        {
            m_showReviveAdsTip.SetActive(false);
        }
        if (m_textAddGold != null)
        {
            m_textAddGold.gameObject.SetActive(false);
        }
        if (m_textAddCard != null)
        {
            m_textAddCard.gameObject.SetActive(false);
        }
        // Hidden at start whatever Global.VideoRecording says.
        HideVideoStatus(true);
    }

    void Start()
    {
        SubjectManager subjectManager = SingletonBehaviour<SubjectManager>.Instance();
        m_scoreChangedSubject = subjectManager.GetSubject<ScoreChangedSubject>();
        m_coinChangedSubject = subjectManager.GetSubject<CoinChangedSubject>();
        m_coinCopperChangedSubject = subjectManager.GetSubject<CoinCopperChangedSubject>();
        m_coinSliverChangedSubject = subjectManager.GetSubject<CoinSliverChangedSubject>();
        m_coinGoldChangedSubject = subjectManager.GetSubject<CoinGoldChangedSubject>();

        // One handler serves all four coin subjects, so a change to any coin kind rewrites both
        // coin texts.
        m_scoreChangedSubject.OnNotify += OnScoreChanged;
        m_coinChangedSubject.OnNotify += OnCoinChanged;
        m_coinCopperChangedSubject.OnNotify += OnCoinChanged;
        m_coinSliverChangedSubject.OnNotify += OnCoinChanged;
        m_coinGoldChangedSubject.OnNotify += OnCoinChanged;
    }

    void OnDestroy()
    {
        if (m_scoreChangedSubject != null)
        {
            m_scoreChangedSubject.OnNotify -= OnScoreChanged;
        }
        if (m_coinChangedSubject != null)
        {
            m_coinChangedSubject.OnNotify -= OnCoinChanged;
        }
        if (m_coinCopperChangedSubject != null)
        {
            m_coinCopperChangedSubject.OnNotify -= OnCoinChanged;
        }
        if (m_coinSliverChangedSubject != null)
        {
            m_coinSliverChangedSubject.OnNotify -= OnCoinChanged;
        }
        if (m_coinGoldChangedSubject != null)
        {
            m_coinGoldChangedSubject.OnNotify -= OnCoinChanged;
        }
    }

    public void OnScoreChanged()
    {
        if (m_textScore != null)
        {
            // The score shown is GameController's distance, read at the time of notification.
            m_textScore.text = SingletonBehaviour<GameController>.Instance().GetDistance().ToString();
        }
    }

    public void OnCoinChanged()
    {
        if (m_textCoin != null)
        {
            // The wallet total and the coins picked up in this run are both rewritten together.
            m_textCoin.text = Helper.GetCoinToShow();
        }
        if (m_textCoinInGame != null)
        {
            m_textCoinInGame.text = Helper.GetGoldCoinsInGame().ToString();
        }
    }

    #region letter box / pause / HUD position

    public void ShowLetterBox()
    {
        if (m_letterBox != null)
        {
            m_letterBox.SetActive(true);
        }
    }

    public void HideLetterBox()
    {
        if (m_letterBox != null)
        {
            m_letterBox.SetActive(false);
        }
    }

    public void EnablePause(bool enable)
    {
        if (m_pauseButton != null)
        {
            m_pauseButton.interactable = enable;
        }
    }

    public void ShiftHUDGamePlay()
    {
        if (m_hudPanel != null)
        {
            m_hudPanel.localPosition = m_hudPosGamePlay;
        }
    }

    // 复活界面时HUD让出位置
    public void ShiftHUDGameRevive()
    {
        if (m_hudPanel != null)
        {
            m_hudPanel.localPosition = m_hudPosGameRevive;
        }
    }

    #endregion

    #region reward effects

    // 奖励金币: the coins go to the wallet and "+n" shows for a moment
    public void ShowAddGoldEffect(int rewardGold)
    {
        // The coins are added before the label is shown, so the wallet changes even when
        // m_textAddGold is unassigned.
        Helper.AddCoin(rewardGold);
        ShowAddEffect(m_textAddGold, rewardGold);
        // Cancelling first restarts the timer. A second reward 1 second after the first keeps the
        // label up until 1.5 seconds after the second. The hide method is found by its name
        // string, so renaming HideAddGoldEffect stops the label from hiding.
        CancelInvoke("HideAddGoldEffect");
        Invoke("HideAddGoldEffect", m_addEffectTime);
    }

    // 奖励卡片 (tickets of the card gacha)
    public void ShowAddCardEffect(int rewardGold)
    {
        // The amount is added as cards through Helper.AddCard.
        Helper.AddCard(rewardGold);
        ShowAddEffect(m_textAddCard, rewardGold);
        // Restarts this label's own timer, in the same way as the gold label's.
        CancelInvoke("HideAddCardEffect");
        Invoke("HideAddCardEffect", m_addEffectTime);
    }

    private void ShowAddEffect(Text text, int value)
    {
        if (text != null)
        {
            text.text = "+" + value;
            text.gameObject.SetActive(true);
        }
    }

    private void HideAddGoldEffect()
    {
        if (m_textAddGold != null)
        {
            m_textAddGold.gameObject.SetActive(false);
        }
    }

    private void HideAddCardEffect()
    {
        if (m_textAddCard != null)
        {
            m_textAddCard.gameObject.SetActive(false);
        }
    }

    #endregion

    // 技能倒计时结束
    public void EndCountDown()
    {
        if (m_skillCountDown != null)
        {
            m_skillCountDown.SetActive(false);
        }
    }

    // 录像状态: shown only while a video is being recorded
    public void HideVideoStatus(bool isHide)
    {
        if (m_videoStatus != null)
        {
            // Visible only when it is not asked to hide and Global.VideoRecording is true at the
            // moment of the call. It is re-evaluated only when this method runs.
            m_videoStatus.SetActive(!isHide && Global.VideoRecording);
        }
    }
}
