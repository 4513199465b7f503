/*
 * Gives the host character a limited number of short sprints. Each sprint calls the host's Sprint
 * every frame for about m_holdTime seconds, at m_maxSpeedRatio times the host's m_maxSpeed. It
 * reports being useful only for chase rooms.
 */
using UnityEngine;

public class SkillEscapeChaser : SkillBase
{
    public int m_count = 2;
    public float m_holdTime = 0.1f;
    public float m_maxSpeedRatio = 2f;

    private bool m_canSprint = false;
    private float m_timer = 0;

    CharacterBase m_host;

	void Update ()
    {
        if (m_canSprint) {
            m_timer -= Time.deltaTime;
            if (m_timer < 0) {
                m_canSprint = false;
            }

            if (m_host != null) {
                m_host.Sprint(m_host.m_maxSpeed * m_maxSpeedRatio);
            }
        }
	}

    /// <summary>
    /// Spends one charge and looks up the host on first use. Called with no charges left, it
    /// removes this component instead of sprinting.
    /// </summary>
    public void Sprint()
    {
        if (m_count > 0) {
            m_canSprint = true;
            m_timer = m_holdTime;
            if (m_host == null) {
                m_host = GetComponent<CharacterBase>();
            }
            --m_count;
        } else {
            Destroy(this);
        }
    }

    public bool CanEscape()
    {
        if (m_count > 0) {
            return true;
        }

        return false;
    }

    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        if (roomType == RoomManager.RoomType.CHASE_ROOM) {
            return true;
        }

        return false;
    }
}
