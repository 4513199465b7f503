/*
 * Eating is driven from two sides that both end in CanEat: the mouth trigger hands its collider to
 * OnTriggerCall, and a body hit asks CanEat directly. Eat spends one use, turns off the food's
 * collider, plays the eat animation and remembers the food; after a short delay FinishEating hides
 * it and clears the eating flag. When the last use is spent, EndActive is scheduled after the same
 * delay.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In the water the character eats the sea hazards it meets (through its mouth trigger,
/// TriggerCallParent, or its body, Killer.Check). Active from DropInWater (StartActive) until it
/// leaves the water (EndActive); uses: skill attribute "NumberRange".
/// </summary>
public class SkillEatFish : SkillBase
{
    public const string EAT_ANIMATION = "swim_eat";
    /// <summary>
    /// Seconds between the bite and the food vanishing; also the wait before the skill switches off
    /// after its last use.
    /// </summary>
    const float DELAY_UNTIL_FISH_EATEN = 0.2f;

    /// <summary>
    /// Only hazards whose death cause is in this list can be eaten; any other makes CanEat return
    /// false.
    /// </summary>
    [SerializeField]
    private List<CharacterBase.eCharacterDeathCause> m_foodTypes = new List<CharacterBase.eCharacterDeathCause>()
    {
        CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DEFAULT,
        CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ELECTRICITY,
        CharacterBase.eCharacterDeathCause.DEATH_CAUSE_OCTOPUS,
    };
    [SerializeField]
    private GameObject m_vfxEatFish;
    [SerializeField]
    private AudioClip m_audioEat;
    [SerializeField]
    private float m_defaultSkillNumbers = 3f;

    private bool m_enable = false;
    private bool m_flagEating = false;
    private float m_skillNumbers;
    private GameObject m_eatenFood;

    public bool IsLaunch
    {
        get { return m_enable; }
    }

    protected override void Start()
    {
        base.Start();
        // A negative attribute means the inspector default is used.
        m_skillNumbers = GetSkillAttributes("NumberRange");
        if (m_skillNumbers < 0f)
        {
            m_skillNumbers = m_defaultSkillNumbers;
        }
    }

    public void StartActive()
    {
        // With no uses left the skill is never enabled, so no background effect appears.
        if (m_skillNumbers <= 0f)
        {
            return;
        }
        m_enable = true;
        CreateVfxBG(1f);
    }

    public void EndActive()
    {
        if (!m_enable)
        {
            return;
        }
        m_enable = false;
        m_flagEating = false;
        EndVfxBG();
    }

    public bool IsEating()
    {
        return m_flagEating;
    }

    public bool CanEat(Killer killer)
    {
        // the food being eaten, met again by the body or the mouth before it is gone: one use
        if (killer != null && killer.gameObject == m_eatenFood)
        {
            return true;
        }
        // For example, with m_skillNumbers at 1 the first matching hazard is eaten and the count
        // drops to 0; the next one returns false here.
        if (!m_enable || m_skillNumbers <= 0f || killer == null || !m_foodTypes.Contains(killer.DeathCause))
        {
            return false;
        }
        Eat(killer.gameObject);
        return true;
    }

    public void OnTriggerCall(Collider2D other)
    {
        // Searching the parents lets a trigger on a child part of a hazard still find its Killer;
        // the result of CanEat is not needed here.
        Killer killer = other.GetComponentInParent<Killer>();
        if (killer != null)
        {
            CanEat(killer);
        }
    }

    void Eat(GameObject food)
    {
        Collider2D collider = food.GetComponent<Collider2D>();
        if (collider != null)
        {
            // Turning off the collider stops further collisions with the food during the swallow
            // delay.
            collider.enabled = false;
        }

        m_skillNumbers -= 1f;
        m_flagEating = true;
        m_character.SetAnimation(EAT_ANIMATION, false);
        // The eat clip plays once, then an open-mouth loop is queued, picked by whether the
        // character is diving.
        m_character.AddAnimation(CharacterBase.eAnimationPriority.PRIORITY_DEFAULT, m_character.IsSwimDiving ? "swim2_openmouth" : "swim_openmouth", true, 0f);

        if (m_vfxEatFish != null)
        {
            GameObject vfx = Instantiate(m_vfxEatFish) as GameObject;
            if (vfx != null)
            {
                vfx.transform.position = food.transform.position;
                Destroy(vfx, 1.2f);
            }
        }
        if (m_audioEat != null)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_audioEat, transform);
        }

        m_eatenFood = food;
        Invoke("FinishEating", DELAY_UNTIL_FISH_EATEN);
        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);

        // EndActive waits as long as FinishEating does, so the last bite completes before the
        // skill switches off.
        if (m_skillNumbers <= 0f)
        {
            Invoke("EndActive", DELAY_UNTIL_FISH_EATEN);
        }
    }

    void FinishEating()
    {
        m_flagEating = false;
        // The food is hidden, not destroyed, and the reference is cleared so CanEat no longer
        // matches it.
        if (m_eatenFood != null)
        {
            m_eatenFood.SetActive(false);
            m_eatenFood = null;
        }
    }
}
