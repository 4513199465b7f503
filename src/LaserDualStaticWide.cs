/*
 * At start, spawns two copies of the laser prefab stacked vertically and parented to this object.
 * The height and gap come from one preset, whose index Ratio.GetRandomIndex picks from the
 * presets' m_ratio values.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections;


public class LaserDualStaticWide : MonoBehaviour {

    public UnityEngine.GameObject m_laser;

    // ギャップのプリセット
    public enum eGapPreset
    {
        NARROW = 0,
        MEDIEM = 1,
        WIDE = 2
    }

    // ギャップのプリセット情報
    [System.Serializable]
    public struct GapPresetInfo
    {
        // ギャップのプリセット
        public eGapPreset m_gapPreset;

        // 選択比率
        public int m_ratio;

        // 高さ
        public float m_height;

        // 間隔
        public float m_interval;
    }

    [SerializeField]
    private GapPresetInfo[] m_gapPresetInfo;

    // Use this for initialization
    private void Start()
    {
        // ギャップのプリセットの比率を集める

        ArrayList ratios = new ArrayList();
        // The ratios are collected in array order, so the returned index points straight back into
        // m_gapPresetInfo.
        for (int cnt = 0; cnt < m_gapPresetInfo.Length; cnt++)
        {
            ratios.Add(m_gapPresetInfo[cnt].m_ratio);
        }

        // ランダム性で抽選
        int idx = Ratio.GetRandomIndex(ratios);

        // A negative index spawns nothing.
        if (idx >= 0)
        {
            // The first laser is spawned far off at x -1000, then moved m_height above this
            // object.
            GameObject laser01 = Instantiate(m_laser, new Vector3(-1000.0f, 0.0f, 0.0f), Quaternion.identity);
            laser01.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + m_gapPresetInfo[idx].m_height, this.transform.position.z);
            laser01.transform.SetParent(this.transform);

            GameObject laser02 = Instantiate(m_laser, new Vector3(-1000.0f, 0.0f, 0.0f), Quaternion.identity);
            // The second laser sits m_interval above the first, so a height of 1 and an interval
            // of 2 put the lasers at y+1 and y+3 relative to this object.
            laser02.transform.position = new Vector3(laser01.transform.position.x, laser01.transform.position.y + m_gapPresetInfo[idx].m_interval, laser01.transform.position.z);
            laser02.transform.SetParent(this.transform);
        }
    }
}
