using UnityEngine;

/// <summary>
/// 스테이지 난이도와 무관하게 위험 객체 생성에 제한을 둔다.
/// </summary>
public class PolicyCreateHazardIndexNoHazard : PolicyCreateHazard
{
    [System.Serializable]
    public struct IndexViaName
    {
        public int Index { get { return m_index; } }
        public string Name { get { return m_name; } }

        [SerializeField]
        private int m_index;
        [SerializeField]
        private string m_name;
    }

    [SerializeField]
    private IndexViaName[] m_indexHazardNames;
    private int m_indexCurrent;

    public PolicyCreateHazardIndexNoHazard() { }

    public void Init()
    {
        m_indexCurrent = 0;
    }

    /// <summary>
    /// 위험 목록 중 이름중 일부를 검사해서 반드시 이렇지 않으면 위험을 생성하지 않는다.
    /// </summary>
    /// <param name="creater"></param>
    public void Check(HazardCreater creater)
    {
        string targetName = null;
        m_indexCurrent++;

        foreach (IndexViaName indexViaName in m_indexHazardNames)
        {
            if (indexViaName.Index == m_indexCurrent)
            {
                targetName = indexViaName.Name;
                break;
            }
        }

        if(targetName == null)
        {
            return;
        }

        HazardCreaterTool.RemoveRatioGameObjectViaName(creater, targetName);
    }
}
