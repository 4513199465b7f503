/*
 * Counts coin events from the player event manager into a progress bar. When the count reaches a
 * threshold, it switches the character into ghost form for a fixed time. OnPlayerEvent ignores
 * coins while the character is already a ghost, so counting resumes only after the form ends.
 * EnterGhostForm zeroes the count, hides the bar, lowers the alpha and starts the background vfx,
 * and Update ends the form by timer or by death. Start subscribes to the event manager, and
 * OnDestroy removes that subscription and takes the character out of ghost form if it is still in
 * one.
 */
using UnityEngine;

/// <summary>
/// Coins fill the ghost's progress; when "Count" coins are in, the character turns into a ghost for
/// m_ghostTime seconds: chasers and ghosts leave it alone and it passes through the ghost layer.
/// </summary>
public class SkillGhostForm : SkillBase
{
    [SerializeField]
    private GameObject m_coinProgress;
    [SerializeField]
    private Transform m_coinProgressBar;
    [SerializeField]
    private float m_ghostTime = 5f;
    [SerializeField]
    private float m_ghostAlpha = 0.5f;
    [SerializeField]
    private float m_defaultCount = 10f;

    private float m_coinsNeeded;
    private int m_coins = 0;
    private bool m_isGhost = false;
    private float m_ghostTimer = 0f;

    protected override void Start()
    {
        base.Start();
        m_coinsNeeded = GetSkillAttributes("Count");
        // Here zero also falls back to the default. A zero threshold would divide by zero in the
        // progress bar and would trigger on the very first coin.
        if (m_coinsNeeded <= 0f)
        {
            m_coinsNeeded = m_defaultCount;
        }
        Singleton<PlayerEventMgr>.Instance().onSendEvent += OnPlayerEvent;
    }

    void OnDestroy()
    {
        Singleton<PlayerEventMgr>.Instance().onSendEvent -= OnPlayerEvent;
        if (m_isGhost && m_character != null)
        {
            m_character.ExitGhostForm();
        }
    }

    void OnPlayerEvent(PlayerEventParam param)
    {
        if (param.pe != RoDPlayerEvent.PE_COIN || m_isGhost || m_character == null || m_character.IsDead())
        {
            return;
        }
        // Coins counted before a death or a ghost form carry over, because only EnterGhostForm
        // resets the count.
        m_coins++;
        ShowCoinProgress();
        if (m_coins >= m_coinsNeeded)
        {
            EnterGhostForm();
        }
    }

    void ShowCoinProgress()
    {
        if (m_coinProgress != null)
        {
            m_coinProgress.SetActive(true);
        }
        if (m_coinProgressBar != null)
        {
            // The bar's width is the filled fraction: 4 of 10 coins gives an x scale of 0.4.
            // m_coinsNeeded is a float, so the division is not an integer division.
            m_coinProgressBar.localScale = new Vector3(Mathf.Clamp01(m_coins / m_coinsNeeded), 1f, 1f);
        }
    }

    public void HideCoinProgress()
    {
        if (m_coinProgress != null)
        {
            m_coinProgress.SetActive(false);
        }
    }

    public bool IsInGhostForm()
    {
        return m_isGhost;
    }

    void EnterGhostForm()
    {
        m_isGhost = true;
        m_coins = 0;
        m_ghostTimer = m_ghostTime;
        HideCoinProgress();
        m_character.EnterGhostForm();
        SetAlpha(m_ghostAlpha);
        CreateVfxBG(1f);
        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);
    }

    void ExitGhostForm()
    {
        m_isGhost = false;
        m_character.ExitGhostForm();
        SetAlpha(1f);
        EndVfxBG();
    }

    void SetAlpha(float alpha)
    {
        Spine.Unity.SkeletonAnimation skeleton = m_character.GetComponent<Spine.Unity.SkeletonAnimation>();
        if (skeleton != null && skeleton.skeleton != null)
        {
            // Alpha is set on the whole Spine skeleton, and ExitGhostForm passes 1 to restore full
            // opacity.
            skeleton.skeleton.A = alpha;
        }
    }

    void Update()
    {
        if (!m_isGhost)
        {
            return;
        }
        m_ghostTimer -= Time.deltaTime;
        // Death ends the form early too, so the ghost state and transparency are undone for a dead
        // character as well.
        if (m_ghostTimer <= 0f || m_character.IsDead())
        {
            ExitGhostForm();
        }
    }
}
