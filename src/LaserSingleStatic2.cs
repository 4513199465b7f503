/*
 * Spawns a single static column of lasers from one preset picked by weight and sets which lasers
 * start on. The preset's m_activeOnStart string is read one character per laser, where 'n' or 'N'
 * means off, and each laser's TriggerToToggleActive is initialised from it. Looping 3D sound goes
 * on the first laser. When the string mixes on and off states, it also goes on the first laser
 * whose state differs from the first, so each state has one audible source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserSingleStatic2 : MonoBehaviour
{
    [System.Serializable]
    public struct PresetInfo
    {
        public int m_ratio;

        public float m_height;

        public float m_offsetY;

        public int m_count;

        /// <summary>
        /// Indexed by laser number. A laser past the string's end (every laser, for an empty string)
        /// skips the active-state setup, so Init is never called on it.
        /// </summary>
        public string m_activeOnStart;
    }

    public GameObject m_laser;

    public AudioClip m_laserAudioClip;

    [SerializeField]
    private PresetInfo[] m_presetInfo;

    private void Start()
    {
        StartCoroutine(CreateAsync());
    }

    private static bool IsOffState(char c)
    {
        return c == 'n' || c == 'N';
    }

    private IEnumerator CreateAsync()
    {
        ArrayList ratios = new ArrayList();

        for (int a = 0; a < m_presetInfo.Length; ++a)
        {
            ratios.Add(m_presetInfo[a].m_ratio);
        }

        int index = Ratio.GetRandomIndex(ratios);

        if (index >= 0)
        {
            float height = m_presetInfo[index].m_height;
            float offsetY = m_presetInfo[index].m_offsetY;
            bool isActiveOnStart = true;
            string activeOnStartString = m_presetInfo[index].m_activeOnStart;

            // A second sound source is wanted only when both off and on states appear. For an empty
            // string this stays 1, so the else-if below never reaches its character lookup.
            int numAudioSourceToCreate = 1;
            int numAudioSourceCreated = 0;
            char firstLaserActiveState = ' ';

            if (activeOnStartString.IndexOfAny(new char[] { 'n', 'N' }) >= 0 && activeOnStartString.Trim('n', 'N').Length > 0)
            {
                numAudioSourceToCreate = 2;
            }

            for (int i = 0; i < m_presetInfo[index].m_count; ++i)
            {
                GameObject go = Instantiate(m_laser, new Vector3(-1000f, 0f, 0f), Quaternion.identity) as GameObject;

                go.transform.position = new Vector3(transform.position.x, transform.position.y + height + (i * offsetY), transform.position.z);
                go.transform.SetParent(transform);

                // The i == 0 test means only the first laser can take this branch; it also records
                // that laser's state character for later comparison.
                if (i == 0 && numAudioSourceCreated == 0)
                {
                    AudioSource audio = go.AddComponent<AudioSource>();
                    audio.clip = m_laserAudioClip;
                    audio.rolloffMode = AudioRolloffMode.Linear;
                    audio.minDistance = 2f;
                    audio.maxDistance = 10f;
                    audio.spatialBlend = 1f;
                    audio.loop = true;
                    audio.Play();

                    // With an empty string, firstLaserActiveState keeps its space placeholder.
                    if (activeOnStartString != string.Empty)
                    {
                        firstLaserActiveState = activeOnStartString[i];
                    }

                    numAudioSourceCreated = 1;
                }
                else if (numAudioSourceToCreate > numAudioSourceCreated && IsOffState(activeOnStartString[i]) != IsOffState(firstLaserActiveState))
                {
                    AudioSource audio = go.AddComponent<AudioSource>();
                    audio.clip = m_laserAudioClip;
                    audio.rolloffMode = AudioRolloffMode.Linear;
                    audio.minDistance = 2f;
                    audio.maxDistance = 10f;
                    audio.spatialBlend = 1f;
                    audio.loop = true;
                    audio.Play();

                    numAudioSourceCreated = 2;
                }

                // Example for "yny": laser 0 gets sound and records 'y', laser 1 differs and gets
                // the second source, and laser 2 gets none. Init then receives true, false and
                // true.
                if (i < activeOnStartString.Length)
                {
                    isActiveOnStart = !(activeOnStartString[i] == 'n' || activeOnStartString[i] == 'N');
                    TriggerToToggleActive triggerToToggleActive = go.GetComponent<TriggerToToggleActive>();

                    if (triggerToToggleActive != null)
                    {
                        triggerToToggleActive.Init(isActiveOnStart);
                    }
                }

                // One laser appears every 0.1 seconds, so a 5-laser preset finishes after half a
                // second.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
