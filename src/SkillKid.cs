using UnityEngine;

/// <summary>
/// A newborn kid cannot be killed for a moment (Killer.Check asks IsGod).
/// </summary>
public class SkillKid : MonoBehaviour
{
    public float m_godTime = 1.5f;

    private float m_godEndTime = 0f;

    public void SetGod()
    {
        m_godEndTime = Time.time + m_godTime;
    }

    public bool IsGod()
    {
        return Time.time < m_godEndTime;
    }
}
