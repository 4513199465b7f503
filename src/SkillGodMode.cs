using UnityEngine;

/// <summary>
/// God mode skill: the character flies on untouchable through the rooms. A plain SkillGodMode starts
/// it once at the first landing of the run (CharacterBase); the ice queen grants it from a roulette.
/// It lasts through the next m_roomCount rooms entered. IsUsed is true while it runs and once no use is
/// left after it.
/// </summary>
public class SkillGodMode : SkillBase
{
    public enum eState
    {
        STATE_NONE,
        STATE_GOD,
        STATE_END,
    }

    /// <summary>Set on the ice queen, whose god mode only comes from its roulette.</summary>
    public bool m_isIceQueen = false;
    [SerializeField]
    protected int m_roomCount = 1;
    [SerializeField]
    protected float m_speedRatio = 1.5f;
    [SerializeField]
    protected string m_animationGod = CharacterBase.SPRINT_ANIMATION;

    protected CharacterBase m_host;
    protected float m_skillNumbers = 0f;
    protected eState m_state = eState.STATE_NONE;
    protected int m_roomCounter = 0;
    protected Vector3 m_direction = Vector3.right;

    public bool IsGod
    {
        get { return m_state == eState.STATE_GOD; }
    }

    protected override void Start()
    {
        base.Start();
        m_host = GetComponentInParent<CharacterBase>();
    }

    public bool IsUsed()
    {
        return m_state == eState.STATE_GOD || (m_state == eState.STATE_END && m_skillNumbers <= 0);
    }

    public void SetGodMode()
    {
        SetState(eState.STATE_GOD);
    }

    protected void SetState(eState state)
    {
        if (m_state == state)
        {
            return;
        }
        eState last = m_state;
        m_state = state;

        if (m_host == null)
        {
            m_host = GetComponentInParent<CharacterBase>();
        }

        if (state == eState.STATE_GOD)
        {
            m_roomCounter = 0;
            m_direction = Vector3.right;
            m_host.SetState(CharacterBase.eCharacterState.STATE_GOD);
            m_host.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL, m_animationGod, true);
            CreateVfxBG(1f);
        }
        else if (last == eState.STATE_GOD)
        {
            EndVfxBG();
            m_host.ClearAnimationPriority(CharacterBase.eAnimationPriority.PRIORITY_SKILL);
            m_host.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        }
    }

    public void SetDirection(Vector3 direction)
    {
        m_direction = direction.normalized;
    }

    /// <summary>Counts the rooms entered in god mode; the one after m_roomCount ends it.</summary>
    public void OnEnterRoom(RoomBase room)
    {
        if (!IsGod)
        {
            return;
        }
        m_roomCounter++;
        if (m_roomCounter > m_roomCount)
        {
            SetState(eState.STATE_END);
        }
    }

    public void OnPassDoor()
    {
        m_direction = Vector3.right;
    }

    protected virtual void Update()
    {
        if (!IsGod || m_host == null || Helper.IsGamePaused())
        {
            return;
        }
        m_host.transform.position += m_direction * m_host.m_InitSpeed * m_speedRatio * Time.deltaTime;
    }
}
