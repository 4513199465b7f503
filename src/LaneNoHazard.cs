using UnityEngine;

// 没有障碍的区段 (FishTank): hazards are pushed past the x range between m_min and m_max.
[System.Serializable]
public class LaneNoHazard
{
    public Transform m_min;
    public Transform m_max;
}
