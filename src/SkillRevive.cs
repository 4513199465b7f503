using UnityEngine;

/// <summary>
/// Revive skill. On a death (CharacterBase.Die) Revive rewinds the run to the start of the active
/// room through GameController.ReviveGameForSkill; a reaper revives on the spot through
/// ReviveGameForReaper with a chance (m_currentRatio) that drops by m_attenuationRatio each time,
/// down to m_reviveRatio. A plain revive is used once per run unless the extra revive
/// (skill attribute "RatioExtraRevive") comes up. A failed roll lets the character die.
/// </summary>
public class SkillRevive : SkillBase
{
    public bool m_isReaper = false;
    public float m_reviveRatio = 0.1f;
    public float m_attenuationRatio = 0.2f;
    [HideInInspector]
    public float m_currentRatio = 0f;
    [HideInInspector]
    public bool m_extraRevive = false;
    [SerializeField]
    private float m_reviveDelay = 1f;
    [SerializeField]
    private GameObject m_vfxRevive;

    private bool m_isUsed = false;
    private bool m_isReviving = false;

    public bool IsUsed
    {
        get { return m_isUsed; }
    }

    protected override void Start()
    {
        base.Start();
        if (m_currentRatio <= 0f)
        {
            float ratio = GetSkillAttributes("RatioRevive");
            m_currentRatio = ratio > 0f ? ratio : 1f;
        }
    }

    public bool IsReveving()
    {
        return m_isReviving;
    }

    public void Revive()
    {
        if (m_isReaper && UnityEngine.Random.Range(0f, 1f) > m_currentRatio)
        {
            m_isUsed = true;
            m_character.Invoke("FinishDying", 2f);
            return;
        }

        float extraRatio = GetSkillAttributes("RatioExtraRevive");
        m_extraRevive = extraRatio > 0f && UnityEngine.Random.Range(0f, 1f) < extraRatio;

        m_isReviving = true;
        Invoke("DoRevive", m_reviveDelay);
    }

    void DoRevive()
    {
        GameController gameController = Helper.GetGameController();
        if (m_isReaper)
        {
            gameController.ReviveGameForReaper();
        }
        else
        {
            gameController.ReviveGameForSkill();
        }
        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);
    }

    /// <summary>On the new character once the rewind has put it back: the run goes on.</summary>
    public void RewindFinish()
    {
        m_isReviving = false;
        m_character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
    }

    public void SetUsed()
    {
        m_isUsed = true;
    }

    public void ReviveVfx()
    {
        if (m_vfxRevive == null)
        {
            return;
        }
        GameObject vfx = Instantiate(m_vfxRevive) as GameObject;
        if (vfx != null)
        {
            vfx.transform.SetParent(transform);
            vfx.transform.localPosition = Vector3.zero;
            Destroy(vfx, 2f);
        }
    }
}
