/*
 * Limits how many times in a row a hazard with the same name may spawn. SetPreviousHazard counts
 * consecutive spawns by GameObject name. Once that count reaches the allowed limit, Check removes
 * the name from the creator's choices. Init resets the count and should run first.
 */
using UnityEngine;


/// <summary>
/// 스테이지 난이도와 무관하게 위험 객체 생성에 제한을 둔다.
/// </summary>
public class PolicyCreateHazardRepeatCount : PolicyCreateHazard
{

    [SerializeField]
    private int m_repeatCountAllowed;

    private GameObject m_previousHazard;
    private int m_repeatedCounter;

    public PolicyCreateHazardRepeatCount() { }

    public void Init()
    {
        m_previousHazard = null;
        m_repeatedCounter = 0;
        // Raised to at least 1, e.g. 0 becomes 1, so after one spawn Check already removes that
        // name.
        m_repeatCountAllowed = Mathf.Max(1, m_repeatCountAllowed);
    }

    public void Check(HazardCreater creater)
    {
        if (creater == null)
        {
            return;
        }

        if (m_previousHazard == null)
        {
            return;
        }

        if (m_repeatedCounter >= m_repeatCountAllowed)
        {
            HazardCreaterTool.RemoveRatioGameObjectViaName(creater, m_previousHazard.name);
        }
    }

    public void SetPreviousHazard(GameObject hazard)
    {
        if (m_previousHazard == null)
        {
            m_previousHazard = hazard;
            m_repeatedCounter = 1;
            return;
        }

        if (m_previousHazard.name.Equals(hazard.name))
        {
            m_repeatedCounter++;
        }
        else
        {
            m_previousHazard = hazard;
            m_repeatedCounter = 1;
        }
    }
}
