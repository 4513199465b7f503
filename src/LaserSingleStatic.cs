/*
 * At start, picks one height preset by passing the presets' m_ratio values to
 * Ratio.GetRandomIndex. It then spawns a single fixed laser that far above this object, parented
 * to it.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections;

public class LaserSingleStatic : MonoBehaviour {


    public UnityEngine.GameObject m_laser;

    // 高さのプリセット
    public enum eHeightPreset
    {
        LOW = 0,
        MEDIEM = 1,
        HIGH = 2
    }

    // 高さのプリセット情報
    [System.Serializable]
    public struct HeightPresetInfo
    {
        // 高さのプリセット
        public eHeightPreset m_heightPreset;

        // 選択比率
        public int m_ratio;

        // 高さ
        public float m_height;
    }

    [SerializeField]
    private HeightPresetInfo[] m_heightPresetInfo;

	// Use this for initialization
	void Start () {

        // 高さのプリセットの比率を集める

        ArrayList ratios = new ArrayList();
        // The ratios are kept in array order, so the returned index maps directly onto
        // m_heightPresetInfo.
        for (int cnt = 0; cnt < m_heightPresetInfo.Length; cnt++)
        {
            ratios.Add(m_heightPresetInfo[cnt].m_ratio);
        }

        // ランダム性で抽選
        int idx = Ratio.GetRandomIndex(ratios);
        // A negative index spawns no laser.
        if (idx >= 0)
        {
            GameObject laser = Instantiate(m_laser, new Vector3(-1000.0f, 0.0f, 0.0f), Quaternion.identity);
            laser.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + m_heightPresetInfo[idx].m_height, this.transform.position.z);
            // SetParent keeps the world position by default, so the laser stays where it was just
            // placed.
            laser.transform.SetParent(this.transform);
        }
	}
	
}
