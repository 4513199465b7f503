/// <summary>
/// Enemies' droppings hitting this character are scaled by m_scaleRatio (BirdPoop, the holiday bird);
/// skill attribute "Ratio" when set.
/// </summary>
public class SkillScaleEnemy : SkillBase
{
    public float m_scaleRatio = 0.5f;

    protected override void Start()
    {
        base.Start();
        float ratio = GetSkillAttributes("Ratio");
        if (ratio > 0f)
        {
            m_scaleRatio = ratio;
        }
    }
}
