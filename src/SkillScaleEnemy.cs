/// <summary>
/// Enemies' droppings aimed at this character are scaled by m_scaleRatio (BirdPoop, the holiday bird).
/// </summary>
public class SkillScaleEnemy : SkillBase
{
    public float m_scaleRatio = 0.5f;
}
