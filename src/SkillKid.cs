using UnityEngine;

/// <summary>
/// A newborn kid cannot be killed for a moment (Killer.Check asks IsGod).
/// </summary>
public class SkillKid : MonoBehaviour
{
    public float m_godTime = 1.5f;

    private float m_godEndTime = 0f;

    void Start()
    {
        SetGod(m_godTime);
    }

    public void SetGod(float time)
    {
        m_godEndTime = Time.time + time;
    }

    public bool IsGod()
    {
        return Time.time < m_godEndTime;
    }
}
