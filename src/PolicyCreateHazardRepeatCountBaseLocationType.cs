/*
 * Limits how many hazards in a row can share a location type. SetPreviousHazard counts consecutive
 * hazards of the same type. Check, called before a creater builds its hazards, has
 * HazardCreaterTool drop that type from the creater once the count reaches the allowed amount.
 * Init must run first to reset the streak.
 */
using UnityEngine;

public class PolicyCreateHazardRepeatCountBaseLocationType : PolicyCreateHazard
{
    //持续相同循环n次
    [SerializeField]
    private int m_repeatAmountAllowed;

    private SceneObjectLocationType m_previousHazard;
    private int m_repeatedCounter;

    public void Init(int amountAllowed)
    {
        m_previousHazard = SceneObjectLocationType.UNDEFINED;
        m_repeatedCounter = 0;
        m_repeatAmountAllowed = amountAllowed;
        // Clamped so that 0 or negative values from difficulty data still allow one hazard of a
        // type.
        m_repeatAmountAllowed = Mathf.Max(1, m_repeatAmountAllowed);
    }

    public void Check(HazardCreater creater)
    {
        if (creater == null)
        {
            return;
        }

        if (m_repeatedCounter >= m_repeatAmountAllowed)
        {
            //throw away a hazard which location type is same as m_previousHazard.
            HazardCreaterTool.RemoveRatioGameObjectViaLocationType(creater, m_previousHazard);
        }
    }

    public void SetPreviousHazard(SceneObjectLocationType locationType)
    {
            // Example: BOTTOM then BOTTOM gives a count of 2; any other type that follows resets
            // the count to 1.
            if (m_previousHazard == locationType)
            {
                    m_repeatedCounter++;
            }
            else
            {
                    m_previousHazard = locationType;
                    m_repeatedCounter = 1;
            }
    }
}
