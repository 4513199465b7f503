/*
 * Maps sound IDs to audio clips assigned in the inspector and offers a static lookup that finds
 * this component on the game's configs center object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class cfgSounds : MonoBehaviour
{
    [Serializable]
    public enum SoundID
    {
        BGM_MAIN,
        BGM_SPEED_1A,
        BGM_SPEED_1B,
        BGM_SPEED_1C,
        BGM_SPEED_2,
        BGM_SPEED_3,
        BGM_SPEED_4,
        BGM_SPECIAL,
        COIN_TAKEN
    };

    [Serializable]
    private struct AudioClipPreset
    {
        public SoundID m_soundID;
        public AudioClip m_audioClip;
    }

    [SerializeField]
    private List<AudioClipPreset> m_audioClipPresets = new List<AudioClipPreset>();
    
    /// <summary>
    /// An empty list logs an error and returns null. If no preset matches, List.Find returns a
    /// default struct whose clip is null, which also logs an error; with duplicate IDs the first
    /// preset wins.
    /// </summary>
    private AudioClip FindAudioClip(SoundID soundID)
    {
        if (m_audioClipPresets == null || m_audioClipPresets.Count <= 0)
        {
            Debug.LogError("cfgSounds: audio presets is null");
            return null;
        }
        
        AudioClip audioClip = m_audioClipPresets.Find
        (
            delegate(AudioClipPreset preset) 
            {
                return preset.m_soundID == soundID;
            }
        ).m_audioClip;
        
        if (null == audioClip)
        {
            Debug.LogError("cfgSounds: can't find audio clip preset: " + soundID.ToString("g"));
        }
        
        return audioClip;
    }

    /// <summary>
    /// Returns null when the configs center object or its cfgSounds component is missing.
    /// </summary>
    public static AudioClip GetAudioClip(SoundID soundID)
    {
        GameObject configsCenter = GameManager.Instance().GetConfigsCenter();
        // Unity's object truth test is false for both null and destroyed objects.
        if (configsCenter)
        {
            cfgSounds soundConfig = configsCenter.GetComponent<cfgSounds>();
            if (soundConfig)
            {
                return soundConfig.FindAudioClip(soundID);
            }
        }

        return null;
    }
}
