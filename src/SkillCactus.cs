/*
 * The skill runs in two timed phases: SetEaten spends a use and schedules SetGodMode after
 * m_sickTime, and SetGodMode ends the eaten phase and opens a window of m_protectTime. IsEffective
 * stays true through both phases without spending anything more.
 */
using UnityEngine;

/// <summary>
/// Whatever eats the cactus gets sick: a hazard or the chaser that catches the character swallows
/// it (SetEaten) and spits it out again (SetGodMode), after which the character is untouchable for
/// m_protectTime. Uses: skill attribute "Count".
/// </summary>
public class SkillCactus : SkillBase
{
    [SerializeField]
    private float m_sickTime = 1f;
    [SerializeField]
    private float m_protectTime = 1.5f;
    [SerializeField]
    private GameObject m_vfxSick;
    [SerializeField]
    private float m_defaultCount = 1f;

    private float m_count;
    private bool m_isEaten = false;
    private float m_protectEndTime = 0f;

    protected override void Start()
    {
        base.Start();
        // A negative value falls back to m_defaultCount.
        m_count = GetSkillAttributes("Count");
        if (m_count < 0f)
        {
            m_count = m_defaultCount;
        }
    }

    bool IsProtected()
    {
        // Time.time is scaled game time, so the window does not run down while the time scale is
        // zero.
        return Time.time < m_protectEndTime;
    }

    public bool IsEffective(Killer killer)
    {
        if (killer == null || m_character == null || m_character.IsDead())
        {
            return false;
        }
        // True during either phase even with no uses left, so a killer met again while swallowed
        // or protected does no harm.
        return m_isEaten || IsProtected() || m_count > 0f;
    }

    public void SetEaten()
    {
        // Hits during either phase cost no extra use.
        if (m_isEaten || IsProtected())
        {
            return;
        }
        m_count -= 1f;
        m_isEaten = true;

        if (m_vfxSick != null)
        {
            GameObject vfx = Instantiate(m_vfxSick) as GameObject;
            if (vfx != null)
            {
                vfx.transform.position = transform.position;
                Destroy(vfx, 1f);
            }
        }
        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);
        Invoke("SetGodMode", m_sickTime);
    }

    public void SetGodMode()
    {
        if (!m_isEaten)
        {
            return;
        }
        // When called before its scheduled time, it drops the pending call so that call cannot cut
        // short a later eaten phase.
        CancelInvoke("SetGodMode");
        m_isEaten = false;
        m_protectEndTime = Time.time + m_protectTime;
        if (m_character != null && m_character.GetState() != CharacterBase.eCharacterState.STATE_RUNNING)
        {
            m_character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        }
    }
}
