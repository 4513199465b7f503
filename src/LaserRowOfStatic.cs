/*
 * Spawns a static column of lasers above this object, using one preset picked by weight, in two
 * groups separated by a gap. A coroutine started in Start places the lower group and then the
 * upper group, one laser every 0.1 seconds. Every laser is parented directly to this object, and
 * nothing moves afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserRowOfStatic : MonoBehaviour
{
    [System.Serializable]
    public struct PresetInfo
    {
        public int m_ratio;

        public float m_height;

        public float m_offsetY1;

        public int m_count1;

        public float m_interval;

        public float m_offsetY2;

        public int m_count2;
    }

    public GameObject m_laser;

    public AudioClip m_laserAudioClip;

    [SerializeField]
    private PresetInfo[] m_presetInfo;

    /// <summary>
    /// Replaced by the picked index at start, so it only reports which preset was used.
    /// </summary>
    [SerializeField]
    private int m_indexPreview;

    private void Start()
    {
        StartCoroutine(CreateAsync());
    }

    private IEnumerator CreateAsync()
    {
        ArrayList ratios = new ArrayList();

        for (int a = 0; a < m_presetInfo.Length; ++a)
        {
            ratios.Add(m_presetInfo[a].m_ratio);
        }

        m_indexPreview = Ratio.GetRandomIndex(ratios);

        // A negative index from the pick spawns nothing.
        if (m_indexPreview >= 0)
        {
            for (int i = 0; i < m_presetInfo[m_indexPreview].m_count1; ++i)
            {
                GameObject go = Instantiate(m_laser, new Vector3(-1000f, 0f, 0f), Quaternion.identity) as GameObject;

                go.transform.position = new Vector3(transform.position.x, transform.position.y + m_presetInfo[m_indexPreview].m_height + (i * m_presetInfo[m_indexPreview].m_offsetY1), transform.position.z);
                go.transform.SetParent(transform);

                // Unlike the upper group, every lower laser gets its own looping 3D AudioSource
                // with linear falloff between 2 and 10 units, so count1 sources play together.
                AudioSource audio = go.AddComponent<AudioSource>();
                audio.clip = m_laserAudioClip;
                audio.rolloffMode = AudioRolloffMode.Linear;
                audio.minDistance = 2f;
                audio.maxDistance = 10f;
                audio.spatialBlend = 1f;
                audio.loop = true;
                audio.Play();

                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < m_presetInfo[m_indexPreview].m_count2; ++i)
            {
                GameObject go = Instantiate(m_laser, new Vector3(-1000f, 0f, 0f), Quaternion.identity) as GameObject;

                // The upper group starts at height + count1 × offsetY1 + interval. With height 0,
                // offsetY1 1, count1 2 and interval 1.5, the lower lasers sit at +0 and +1 and the
                // upper group starts at +3.5.
                go.transform.position = new Vector3(transform.position.x, transform.position.y + m_presetInfo[m_indexPreview].m_height + (m_presetInfo[m_indexPreview].m_count1 * m_presetInfo[m_indexPreview].m_offsetY1) + m_presetInfo[m_indexPreview].m_interval + (i * m_presetInfo[m_indexPreview].m_offsetY2), transform.position.z);
                go.transform.SetParent(transform);

                // A 3 + 2 laser preset finishes spawning after 0.5 seconds.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
