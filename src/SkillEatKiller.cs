/*
 * Lets the character destroy a hazard it touches instead of being harmed by it, up to a number of
 * uses read once at start. CanEat both tests and acts. When it answers true, it has already spent
 * a use, hidden the hazard's host, played the effect and sound, and reported the skill to
 * missions, so a caller must treat true as the eating having happened. OnTriggerCall feeds it from
 * a collider by finding the Killer on that collider or on one of its parents.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character eats the hazards that touch it (its body through Killer.Check, or its mouth trigger
/// through TriggerCallParent), all but the unbeatable ones unless m_foodTypes names them. Uses: skill
/// attribute "NumberRange".
/// </summary>
public class SkillEatKiller : SkillBase
{
    [SerializeField]
    private List<CharacterBase.eCharacterDeathCause> m_foodTypes = new List<CharacterBase.eCharacterDeathCause>();
    [SerializeField]
    private string m_eatAnimation = "eat";
    [SerializeField]
    private GameObject m_vfxEat;
    [SerializeField]
    private AudioClip m_audioEat;
    [SerializeField]
    private float m_defaultSkillNumbers = 1f;

    private float m_skillNumbers;

    protected override void Start()
    {
        base.Start();
        m_skillNumbers = GetSkillAttributes("NumberRange");
        // Only a negative value falls back to the inspector default. Zero is kept, which leaves
        // the skill with no uses, so CanEat refuses every hazard.
        if (m_skillNumbers < 0f)
        {
            m_skillNumbers = m_defaultSkillNumbers;
        }
    }

    bool IsFood(Killer killer)
    {
        CharacterBase.eCharacterDeathCause cause = killer.DeathCause;
        // A non-empty list replaces the default rule entirely. Listing the crocodile cause makes
        // crocodiles edible, and any cause left out of the list is refused.
        if (m_foodTypes.Count > 0)
        {
            return m_foodTypes.Contains(cause);
        }
        return cause != CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE
            && cause != CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CHASER
            && cause != CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GIANT;
    }

    public bool CanEat(Killer killer)
    {
        if (killer == null || m_skillNumbers <= 0f || m_character == null || m_character.IsDead() || !IsFood(killer))
        {
            return false;
        }
        // Uses are counted in whole steps on a float. With NumberRange 2, the first two hazards
        // take it to 1 and then 0, and the third is refused by the check above.
        m_skillNumbers -= 1f;

        GameObject food = killer.Host;
        if (m_vfxEat != null)
        {
            GameObject vfx = Instantiate(m_vfxEat) as GameObject;
            if (vfx != null)
            {
                vfx.transform.position = food.transform.position;
                Destroy(vfx, 1f);
            }
        }
        if (m_audioEat != null)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_audioEat, transform);
        }
        food.SetActive(false);

        // The eat animation plays only while running, and the looping run animation is queued
        // behind it at default priority so running resumes afterwards.
        if (m_character.GetState() == CharacterBase.eCharacterState.STATE_RUNNING)
        {
            m_character.SetAnimation(m_eatAnimation, false);
            m_character.AddAnimation(CharacterBase.eAnimationPriority.PRIORITY_DEFAULT, CharacterBase.RUN_ANIMATION, true, 0f);
        }
        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);
        return true;
    }

    public void OnTriggerCall(Collider2D other)
    {
        Killer killer = other.GetComponentInParent<Killer>();
        if (killer != null)
        {
            // The result is dropped, and a refused hazard is left untouched here.
            CanEat(killer);
        }
    }
}
