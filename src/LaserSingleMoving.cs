/*
 * At start, picks one move preset by passing the presets' m_ratio values to Ratio.GetRandomIndex.
 * It spawns a single laser m_height above this object, gives it a looping 3D sound, and hands the
 * preset's direction, distance and speed to a VMoving component on that laser. The laser is
 * instantiated in this same call, so these fields are set before VMoving's own Start reads them to
 * fix its origin and starting position.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System.Collections;


public class LaserSingleMoving : MonoBehaviour {

    public UnityEngine.GameObject m_laser;
    public UnityEngine.AudioClip m_laserAudioClip;

    // 移動のプリセット
    public enum eMovePreset
    {
        FROM_BOTTOM = 0,
        FROM_TOP = 1,
        FROM_LEFT = 2,
        FROM_RIGHT = 3
    }

    // 動かすのプリセット情報
    [System.Serializable]
    public struct MovePresetInfo
    {
        // 動かすのプリセット
        public eMovePreset m_preset;

        // 選択比率
        public int m_ratio;

        // 高さ
        public float m_height;

        // 移動する距離
        public float m_distance;

        // 移動する速度
        public float m_speed;
    }

    [SerializeField]
    private MovePresetInfo[] m_presetInfo;

	// Use this for initialization
	private void Start () {

        // 動かすのプリセットの比率を集める

        ArrayList ratios = new ArrayList();
        // The ratios are gathered in array order, so idx indexes m_presetInfo directly.
        for (int cnt = 0; cnt < m_presetInfo.Length; cnt++)
        {
            ratios.Add(m_presetInfo[cnt].m_ratio);
        }

        // ランダム性で抽選
        int idx = Ratio.GetRandomIndex(ratios);

        // A negative index leaves the spawner empty.
        if (idx >= 0)
        {
            GameObject laser = Instantiate(m_laser, new Vector3(-1000.0f, 0.0f, 0.0f), Quaternion.identity);
            laser.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + m_presetInfo[idx].m_height, this.transform.position.z);
            laser.transform.SetParent(this.transform);

            // With linear rolloff the sound plays at full volume within 2 units and fades out by
            // 10 units. A spatialBlend of 1 makes it fully 3D, following the moving laser.
            var laserAudio = laser.AddComponent<AudioSource>();
            laserAudio.clip = m_laserAudioClip;
            laserAudio.rolloffMode = AudioRolloffMode.Linear;
            laserAudio.minDistance = 2.0f;
            laserAudio.maxDistance = 10.0f;
            laserAudio.spatialBlend = 1.0f;
            laserAudio.loop = true;
            laserAudio.Play();

            // Reuses a VMoving already on the prefab; otherwise it adds one.
            var moving = laser.GetComponent<VMoving>();
            if (moving == null)
            {
                moving = laser.AddComponent<VMoving>();
            }

            // Directions are mapped by name, not by number. FROM_BOTTOM is 0 here but 1 in
            // VMoving.eDirection, so casting the value would swap top and bottom.
            switch (m_presetInfo[idx].m_preset)
            {
                case eMovePreset.FROM_BOTTOM:
                    moving.m_direction = VMoving.eDirection.FROM_BOTTOM;
                    break;
                case eMovePreset.FROM_TOP:
                    moving.m_direction = VMoving.eDirection.FROM_TOP;
                    break;
                case eMovePreset.FROM_LEFT:
                    moving.m_direction = VMoving.eDirection.FROM_LEFT;
                    break;
                case eMovePreset.FROM_RIGHT:
                    moving.m_direction = VMoving.eDirection.FROM_RIGHT;
                    break;
            }
            // Distance and speed must be in place before VMoving.Start, which uses m_distance to
            // offset the start position and origin.
            moving.m_distance = m_presetInfo[idx].m_distance;
            moving.m_speed = m_presetInfo[idx].m_speed;
        }
	}
}
