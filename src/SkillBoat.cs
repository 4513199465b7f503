/*
 * Boat mode is a paired toggle: SetGodMode spends one use, parents a boat to the character and
 * sets the god state and skill animation, and EndEffect undoes each of these and pushes the
 * character upward. While the mode lasts, Update moves the character forward itself.
 */
using UnityEngine;

/// <summary>
/// The character crosses water in a boat instead of swimming: DropInWater calls SetGodMode while the
/// skill has uses (skill attribute "NumberRange"); the boat sails on the surface, untouchable, until
/// GetOutOfWater calls EndEffect, where the character climbs out as a swimmer does.
/// </summary>
public class SkillBoat : SkillBase
{
    [SerializeField]
    private GameObject m_boatPrefab;
    [SerializeField]
    private string m_boatAnimation = CharacterBase.STAND_ANIMATION;
    [SerializeField]
    private float m_defaultSkillNumbers = 1f;

    private float m_skillNumbers;
    private bool m_isGod = false;
    private GameObject m_boat;

    protected override void Start()
    {
        base.Start();
        // A negative attribute falls back to m_defaultSkillNumbers; zero leaves the skill without
        // uses.
        m_skillNumbers = GetSkillAttributes("NumberRange");
        if (m_skillNumbers < 0f)
        {
            m_skillNumbers = m_defaultSkillNumbers;
        }
    }

    public bool IsEffective()
    {
        // False while already sailing, so a second drop into water is not counted as a new use.
        return !m_isGod && m_skillNumbers > 0f;
    }

    public bool IsGod()
    {
        return m_isGod;
    }

    public void SetGodMode()
    {
        // Repeat calls while sailing return here and spend nothing; m_isGod is also the flag
        // EndEffect checks.
        if (m_isGod)
        {
            return;
        }
        m_skillNumbers -= 1f;
        m_isGod = true;

        if (m_boatPrefab != null)
        {
            m_boat = Instantiate(m_boatPrefab) as GameObject;
            if (m_boat != null)
            {
                // Placed at the character's origin so the boat follows it with no movement of its
                // own.
                m_boat.transform.SetParent(m_character.transform);
                m_boat.transform.localPosition = Vector3.zero;
            }
        }

        m_character.SetState(CharacterBase.eCharacterState.STATE_GOD);
        m_character.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL, m_boatAnimation, true);
        CreateVfxBG(1f);
        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);
    }

    public void EndEffect()
    {
        if (!m_isGod)
        {
            return;
        }
        m_isGod = false;
        if (m_boat != null)
        {
            Destroy(m_boat);
            m_boat = null;
        }
        EndVfxBG();
        // Clearing the skill priority lets the normal animations play again.
        m_character.ClearAnimationPriority(CharacterBase.eAnimationPriority.PRIORITY_SKILL);
        m_character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        m_character.CRigidbody.AddForce(Vector2.up * CharacterBase.GET_OUT_OF_WATER_FORCE);
    }

    void Update()
    {
        if (m_isGod && m_character != null && !Helper.IsGamePaused())
        {
            // Moves right at the character's initial speed, scaled by Time.deltaTime and skipped
            // while the game is paused.
            m_character.transform.position += Vector3.right * m_character.m_InitSpeed * Time.deltaTime;
        }
    }
}
