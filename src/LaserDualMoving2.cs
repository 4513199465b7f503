/*
 * Spawns a column of lasers above this object in two groups, using one preset picked by weight,
 * and then makes both groups move up or down. A coroutine started in Start collects the weights
 * and picks a preset. It places count1 lasers under one new child root and count2 lasers under a
 * second root, one every 0.1 seconds. Only after both groups exist does it add a VMoving component
 * to each root. Each laser is parented to its root, so moving a root carries its whole group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserDualMoving2 : MonoBehaviour
{
    /// <summary>
    /// One selectable layout: m_ratio is its pick weight, the height, offset, count and interval
    /// fields place the two groups, and m_move, m_distance and m_speed configure the VMoving
    /// components added afterwards.
    /// </summary>
    [System.Serializable]
    public struct PresetInfo
    {
        public eMovePreset m_move;

        public int m_ratio;

        public float m_height;

        public float m_offsetY1;

        public int m_count1;

        public float m_interval;

        public float m_offsetY2;

        public int m_count2;

        public float m_distance;

        public float m_speed;
    }

    /// <summary>
    /// Decides which VMoving direction each of the two roots receives at the end of CreateAsync.
    /// </summary>
    public enum eMovePreset
    {
        BOTH_FROM_BOTTOM,
        BOTH_FROM_TOP,
        BOTH_FROM_MIDDLE,
        FROM_BOTTOM_FROM_TOP
    }

    public GameObject m_laser;

    public AudioClip m_laserAudioClip;

    [SerializeField]
    private PresetInfo[] m_presetInfo;

    /// <summary>
    /// Overwritten with the picked index at start, so a value set in the Inspector never chooses
    /// the layout; it only shows which preset was used.
    /// </summary>
    [SerializeField]
    private int m_indexPreview;

    private void Start()
    {
        StartCoroutine(CreateAsync());
    }

    private IEnumerator CreateAsync()
    {
        // Weights are added in preset order, so the returned index maps straight back into
        // m_presetInfo.
        ArrayList ratios = new ArrayList();

        for (int   a = 0; a < m_presetInfo.Length; ++a)
        {
            ratios.Add(m_presetInfo[a].m_ratio);
        }

        m_indexPreview = Ratio.GetRandomIndex(ratios);

        // A negative index leaves the object empty: no roots, lasers or sound are created.
        if (m_indexPreview >= 0)
        {
            GameObject root1 = new GameObject("LaserDualMoving2Root1");

            root1.transform.SetParent(transform);

            for (int i = 0; i < m_presetInfo[m_indexPreview].m_count1; ++i)
            {
                GameObject go = Instantiate(m_laser, new Vector3(-1000f, 0f, 0f), Quaternion.identity) as GameObject;

                go.transform.position = new Vector3(transform.position.x, transform.position.y + m_presetInfo[m_indexPreview].m_height + (i * m_presetInfo[m_indexPreview].m_offsetY1), transform.position.z);
                go.transform.SetParent(root1.transform);

                // Only the lowest laser gets a looping 3D AudioSource, heard between 2 and 10
                // units with linear falloff, so both groups together make one sound.
                if (i == 0)
                {
                    AudioSource audio = go.AddComponent<AudioSource>();
                    audio.clip = m_laserAudioClip;
                    audio.rolloffMode = AudioRolloffMode.Linear;
                    audio.minDistance = 2f;
                    audio.maxDistance = 10f;
                    audio.spatialBlend = 1f;
                    audio.loop = true;
                    audio.Play();
                }

                // Lasers appear one every 0.1 seconds: a preset with 4 lower and 3 upper lasers
                // takes 0.7 seconds to finish.
                yield return new WaitForSeconds(0.1f);
            }

            GameObject root2 = new GameObject("LaserDualMoving2Root2");

            root2.transform.SetParent(transform);

            for (int i = 0; i < m_presetInfo[m_indexPreview].m_count2; ++i)
            {
                GameObject go = Instantiate(m_laser, new Vector3(-1000f, 0f, 0f), Quaternion.identity) as GameObject;

                // The upper group starts one lower step past the last lower laser, plus
                // m_interval. With height 1, offsetY1 0.5, count1 3 and interval 2, the lower
                // lasers sit at +1, +1.5 and +2, and the first upper one sits at +1 + 1.5 + 2 =
                // +4.5.
                go.transform.position = new Vector3(transform.position.x, transform.position.y + m_presetInfo[m_indexPreview].m_height + (m_presetInfo[m_indexPreview].m_count1 * m_presetInfo[m_indexPreview].m_offsetY1) + m_presetInfo[m_indexPreview].m_interval + (i * m_presetInfo[m_indexPreview].m_offsetY2), transform.position.z);
                go.transform.SetParent(root2.transform);

                yield return new WaitForSeconds(0.1f);
            }

            // Movement is attached only after every laser has been parented, so each root starts
            // moving with its complete group; both roots share the preset's distance and speed and
            // take a direction chosen per case.
            switch (m_presetInfo[m_indexPreview].m_move)
            {
                case eMovePreset.BOTH_FROM_BOTTOM:
                case eMovePreset.BOTH_FROM_TOP:
                    VMoving roatingRoot1 = root1.AddComponent<VMoving>();

                    if (roatingRoot1 != null)
                    {
                        roatingRoot1.m_direction = (m_presetInfo[m_indexPreview].m_move == eMovePreset.BOTH_FROM_BOTTOM) ? VMoving.eDirection.FROM_TOP : VMoving.eDirection.FROM_BOTTOM;
                        roatingRoot1.m_distance = m_presetInfo[m_indexPreview].m_distance;
                        roatingRoot1.m_speed = m_presetInfo[m_indexPreview].m_speed;
                    }

                    VMoving roatingRoot2 = root2.AddComponent<VMoving>();

                    if (roatingRoot2 != null)
                    {
                        roatingRoot2.m_direction = (m_presetInfo[m_indexPreview].m_move == eMovePreset.BOTH_FROM_BOTTOM) ? VMoving.eDirection.FROM_TOP : VMoving.eDirection.FROM_BOTTOM;
                        roatingRoot2.m_distance = m_presetInfo[m_indexPreview].m_distance;
                        roatingRoot2.m_speed = m_presetInfo[m_indexPreview].m_speed;
                    }

                    break;
                // The two roots get opposite directions here, so the groups move in opposite
                // senses.
                case eMovePreset.BOTH_FROM_MIDDLE:
                    VMoving fromMiddleMoving1 = root1.AddComponent<VMoving>();

                    if (fromMiddleMoving1 != null)
                    {
                        fromMiddleMoving1.m_direction = VMoving.eDirection.FROM_TOP;
                        fromMiddleMoving1.m_distance = m_presetInfo[m_indexPreview].m_distance;
                        fromMiddleMoving1.m_speed = m_presetInfo[m_indexPreview].m_speed;
                    }

                    VMoving fromMiddleMoving2 = root2.AddComponent<VMoving>();

                    if (fromMiddleMoving2 != null)
                    {
                        fromMiddleMoving2.m_direction = VMoving.eDirection.FROM_BOTTOM;
                        fromMiddleMoving2.m_distance = m_presetInfo[m_indexPreview].m_distance;
                        fromMiddleMoving2.m_speed = m_presetInfo[m_indexPreview].m_speed;
                    }

                    break;
                // The pairing is opposite again, but with the directions swapped between the roots
                // compared with the middle case.
                case eMovePreset.FROM_BOTTOM_FROM_TOP:
                    VMoving fromBottomMoving = root1.AddComponent<VMoving>();

                    if (fromBottomMoving != null)
                    {
                        fromBottomMoving.m_direction = VMoving.eDirection.FROM_BOTTOM;
                        fromBottomMoving.m_distance = m_presetInfo[m_indexPreview].m_distance;
                        fromBottomMoving.m_speed = m_presetInfo[m_indexPreview].m_speed;
                    }

                    VMoving fromTopMoving = root2.AddComponent<VMoving>();

                    if (fromTopMoving != null)
                    {
                        fromTopMoving.m_direction = VMoving.eDirection.FROM_TOP;
                        fromTopMoving.m_distance = m_presetInfo[m_indexPreview].m_distance;
                        fromTopMoving.m_speed = m_presetInfo[m_indexPreview].m_speed;
                    }

                    break;
            }
        }
    }
}
