/*
 * BirthKid stands in for dying: it either spends a use and makes the host's SkillKid godlike, or,
 * with none left, starts the host's death itself.
 */
using UnityEngine;

/// <summary>
/// Instead of dying the character gives birth to its kid, which runs on, shielded for a moment by
/// SkillKid (uses: skill attribute "Count"). With no use left the character dies.
/// </summary>
public class SkillBirthKid : SkillBase
{
    [SerializeField]
    private GameObject m_vfxBirth;
    [SerializeField]
    private AudioClip m_audioBirth;
    [SerializeField]
    private float m_defaultCount = 1f;

    private float m_count;

    protected override void Start()
    {
        base.Start();
        // A negative value falls back to m_defaultCount; zero is kept, so the first BirthKid call
        // goes straight to dying.
        m_count = GetSkillAttributes("Count");
        if (m_count < 0f)
        {
            m_count = m_defaultCount;
        }
    }

    public void BirthKid()
    {
        CharacterBase host = m_character != null ? m_character : GetComponent<CharacterBase>();
        if (host == null || host.IsDead())
        {
            return;
        }

        SkillKid kid = host.GetComponent<SkillKid>();
        // While the kid is still shielded, another death is ignored and costs no use.
        if (kid != null && kid.IsGod())
        {
            return;
        }

        // With no uses left the host plays the death clip, and FinishDying runs on it two seconds
        // later.
        if (m_count <= 0f)
        {
            host.SetAnimation(CharacterBase.DEATH_ANIMATION, true);
            host.SetState(CharacterBase.eCharacterState.STATE_DYING);
            host.Invoke("FinishDying", 2f);
            return;
        }
        m_count -= 1f;

        if (m_vfxBirth != null)
        {
            GameObject vfx = Instantiate(m_vfxBirth) as GameObject;
            if (vfx != null)
            {
                vfx.transform.position = host.transform.position;
                Destroy(vfx, 1f);
            }
        }
        if (m_audioBirth != null)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_audioBirth, host.transform);
        }

        // SkillKid is added on the first birth and reused after that, so later births only renew
        // its god state through SetGod.
        if (kid == null)
        {
            kid = host.gameObject.AddComponent<SkillKid>();
        }
        kid.SetGod();
        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);
    }
}
