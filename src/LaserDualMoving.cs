/*
 * Spawns two copies of m_laser under this object and gives each a VMoving, using one preset picked
 * by weight from m_presetInfo. The lower laser sits m_offsetY above this object; the upper laser's
 * height and each laser's direction depend on the preset. Setup happens only in Start, and nothing
 * is spawned when no preset is picked.
 */
using UnityEngine;
using System.Collections;

//兩端會移動
public class LaserDualMoving : MonoBehaviour
{
    /// <summary>
    /// One weighted layout option. m_ratio is its weight in the random pick; the offset, interval
    /// and distance are added to world y positions.
    /// </summary>
    [System.Serializable]
    public struct MovePresetInfo
    {
        /// <summary>
        /// Layout used when this entry wins the pick.
        /// </summary>
        public eMovePreset m_preset;

        public int m_ratio;
        public float m_offsetY;
        public float m_interval; //激光可移動的距離區間
        public float m_distance; //預設兩端移動距離
        public float m_speed; //兩端移動速度                
    }

    public enum eMovePreset
    {
        BOTH_FROM_BOTTOM = 0,
        BOTH_FROM_TOP,
        BOTH_FROM_MIDDLE, //從中間
        FROM_BOTTOM_FROM_TOP,
    }

    public GameObject m_laser;
    [SerializeField]
    private MovePresetInfo[] m_presetInfo;    

    // Use this for initialization
    void Start ()
    {
        // Weights are added in array order, so the returned index points straight back into
        // m_presetInfo.
        ArrayList ratios = new ArrayList();
        for(int i = 0; i < m_presetInfo.Length; i++)
        {
            ratios.Add(m_presetInfo[i].m_ratio);
        }

        // A negative index means no choice was made, and Start then does nothing.
        int index = Ratio.GetRandomIndex(ratios);
        if (index >= 0)
        {
            // 產生出兩個雷射
            var laser1 = Instantiate(m_laser, new Vector3(-1000, 0, 0), Quaternion.identity) as GameObject;
            laser1.transform.SetParent(transform);
            var laser2 = Instantiate(m_laser, new Vector3(-1000, 0, 0), Quaternion.identity) as GameObject;
            laser2.transform.SetParent(transform);

            switch (m_presetInfo[index].m_preset)
            {
                // BOTH_FROM_BOTTOM and BOTH_FROM_TOP share one layout: the upper laser sits
                // exactly m_interval above the lower one. For example, y 0 with offsetY 1 and
                // interval 2 gives 1 and 3. Both lasers get the same direction: BOTH_FROM_BOTTOM
                // gives VMoving FROM_TOP, and BOTH_FROM_TOP gives FROM_BOTTOM.
                case eMovePreset.BOTH_FROM_BOTTOM:
                case eMovePreset.BOTH_FROM_TOP:
                    laser1.transform.position = new Vector3(transform.position.x, transform.position.y + m_presetInfo[index].m_offsetY, transform.position.z);
                    laser2.transform.position = new Vector3(laser1.transform.position.x, laser1.transform.position.y + m_presetInfo[index].m_interval, laser1.transform.position.z);

                    VMoving vm1 = laser1.AddComponent<VMoving>();
                    if (vm1)
                    {
                        vm1.m_direction = (m_presetInfo[index].m_preset == eMovePreset.BOTH_FROM_BOTTOM) ? VMoving.eDirection.FROM_TOP : VMoving.eDirection.FROM_BOTTOM;
                        vm1.m_distance = m_presetInfo[index].m_distance;
                        vm1.m_speed = m_presetInfo[index].m_speed;
                    }

                    VMoving vm2 = laser2.AddComponent<VMoving>();
                    if (vm2)
                    {
                        vm2.m_direction = (m_presetInfo[index].m_preset == eMovePreset.BOTH_FROM_BOTTOM) ? VMoving.eDirection.FROM_TOP : VMoving.eDirection.FROM_BOTTOM;
                        vm2.m_distance = m_presetInfo[index].m_distance;
                        vm2.m_speed = m_presetInfo[index].m_speed;
                    }
                    break;
                // The upper laser starts m_distance plus m_interval above the lower one. For
                // example, y 0 with offsetY 1, distance 3 and interval 2 puts them at 1 and 6. The
                // lower laser gets FROM_TOP and the upper gets FROM_BOTTOM.
                case eMovePreset.BOTH_FROM_MIDDLE:
                    laser1.transform.position = new Vector3(transform.position.x, transform.position.y + m_presetInfo[index].m_offsetY, transform.position.z);
                    laser2.transform.position = new Vector3(laser1.transform.position.x, laser1.transform.position.y + m_presetInfo[index].m_distance + m_presetInfo[index].m_interval, laser1.transform.position.z);

                    VMoving vm = laser1.AddComponent<VMoving>();
                    if (vm)
                    {
                        vm.m_direction = VMoving.eDirection.FROM_TOP;
                        vm.m_distance = m_presetInfo[index].m_distance;
                        vm.m_speed = m_presetInfo[index].m_speed;
                    }

                    VMoving midVm2 = laser2.AddComponent<VMoving>();
                    if (midVm2)
                    {
                        midVm2.m_direction = VMoving.eDirection.FROM_BOTTOM;
                        midVm2.m_distance = m_presetInfo[index].m_distance;
                        midVm2.m_speed = m_presetInfo[index].m_speed;
                    }
                    break;
                // Same positions as BOTH_FROM_MIDDLE, but the directions are swapped: the lower
                // laser gets FROM_BOTTOM and the upper gets FROM_TOP.
                case eMovePreset.FROM_BOTTOM_FROM_TOP:
                    
                    laser1.transform.position = new Vector3(transform.position.x, transform.position.y + m_presetInfo[index].m_offsetY, transform.position.z);
                    laser2.transform.position = new Vector3(laser1.transform.position.x, laser1.transform.position.y + m_presetInfo[index].m_distance + m_presetInfo[index].m_interval, laser1.transform.position.z);

                    VMoving afVm1 = laser1.AddComponent<VMoving>();
                    if (afVm1)
                    {
                        afVm1.m_direction = VMoving.eDirection.FROM_BOTTOM;
                        afVm1.m_distance = m_presetInfo[index].m_distance;
                        afVm1.m_speed = m_presetInfo[index].m_speed;
                    }

                    VMoving afVm2 = laser2.AddComponent<VMoving>();
                    if (afVm2)
                    {
                        afVm2.m_direction = VMoving.eDirection.FROM_TOP;
                        afVm2.m_distance = m_presetInfo[index].m_distance;
                        afVm2.m_speed = m_presetInfo[index].m_speed;
                    }
                    break;
            }
        }
	}    
}
