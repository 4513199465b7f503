using UnityEngine;

/// <summary>
/// Base of the second-chance skills (SkillBirdNana): SetGodMode makes the character an untouchable
/// flyer that moves on by itself for m_godTime seconds, then EndGodMode puts it back on its feet.
/// A SkillCombo, as the bird scores a combo when it takes over.
/// </summary>
public class GodModeBase : SkillCombo
{
    [SerializeField]
    protected float m_godTime = 3f;
    [SerializeField]
    protected float m_speedRatio = 1.5f;

    protected GameController kGameController;
    protected CharacterBase m_host;
    protected RoomBase m_curRoom;
    protected string m_animationSprint = CharacterBase.SPRINT_ANIMATION;
    protected bool m_isEffective = false;
    protected bool m_isUsed = false;
    protected float m_godTimer = 0f;
    protected Vector3 m_direction = Vector3.right;

    protected override void Start()
    {
        base.Start();
        Init();
    }

    public virtual void Init()
    {
        kGameController = SingletonBehaviour<GameController>.Instance();
        m_host = GetComponentInParent<CharacterBase>();
    }

    public bool IsGod()
    {
        return m_isEffective;
    }

    public bool IsUsed()
    {
        return m_isUsed;
    }

    public virtual void SetGodMode()
    {
        if (m_host == null)
        {
            Init();
        }

        m_isEffective = true;
        m_isUsed = true;
        m_godTimer = m_godTime;
        m_direction = Vector3.right;

        m_host.SetState(CharacterBase.eCharacterState.STATE_GOD);
        m_host.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL, m_animationSprint, true);
        CreateVfxBG(1f);
    }

    protected virtual void EndGodMode()
    {
        m_isEffective = false;
        EndVfxBG();

        m_host.ClearAnimationPriority(CharacterBase.eAnimationPriority.PRIORITY_SKILL);
        m_host.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
    }

    /// <summary>TriggerToStopFall turns the flight back to the right after a fall.</summary>
    public void SetDirection(Vector3 direction)
    {
        m_direction = direction.normalized;
    }

    public void OnEnterRoom(RoomBase room)
    {
        m_curRoom = room;
    }

    /// <summary>Doors lead right.</summary>
    public void OnPassDoor()
    {
        m_direction = Vector3.right;
    }

    protected override void Update()
    {
        base.Update();

        if (!m_isEffective || m_host == null || Helper.IsGamePaused())
        {
            return;
        }

        m_host.transform.position += m_direction * m_host.m_InitSpeed * m_speedRatio * Time.deltaTime;

        m_godTimer -= Time.deltaTime;
        if (m_godTimer <= 0f)
        {
            EndGodMode();
        }
    }
}
