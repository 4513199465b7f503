/*
 * Holds a list of difficulties set in the inspector and reports by linear search whether a given
 * one is in it. Subclasses add their own spawn rules.
 */
using UnityEngine;


/// <summary>
/// 스테이지 난이도와 무관하게 위험 객체 생성에 제한을 둔다.
/// </summary>
public class PolicyCreateHazard : MonoBehaviour
{

    [SerializeField]
    private eDifficulty[] m_targetDifficulties;

    public PolicyCreateHazard() { }

    public bool IsTargetDifficulty(eDifficulty edifficulty)
    {
        for (int i = 0, length = m_targetDifficulties.Length; i < length; i++)
        {
            if (m_targetDifficulties[i] == edifficulty)
            { 
                return true; 
            }
        }

        // Also returned when the list is empty.
        return false;
    }
}
