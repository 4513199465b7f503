/*
 * Extends SkillBase with two public float settings whose defaults are 0.5 and 2.8.
 */
using UnityEngine;

public class SkillSpeedUp : SkillBase
{
    public float m_Acceleration = 0.5f; // 加速度
    public float m_MaxSpeed = 2.8f;

}
