// Stands in for UnityEngine.AudioSource: plays a clip (no sound output): playing state, play position, one-shots and its settings.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        AudioClip m_clip;
        bool m_loop;
        bool m_playOnAwake = true;
        float m_volume = 1f;
        float m_pitch = 1f;
        int m_priority = 128;
        bool m_ignoreListenerVolume;
        float m_spatialBlend;
        float m_minDistance = 1f;
        float m_maxDistance = 500f;
        AudioRolloffMode m_rolloffMode = AudioRolloffMode.Logarithmic;
        AudioMixerGroup m_outputAudioMixerGroup;

        [NonSerialized] bool m_playing;
        [NonSerialized] bool m_paused;
        [NonSerialized] float m_startClock;      // AudioListener.AudioTime at which position 0 was
        [NonSerialized] float m_pausedPosition;

        public AudioClip clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }

        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public bool playOnAwake { get { return m_playOnAwake; } set { m_playOnAwake = value; } }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_pitch; } set { m_pitch = Mathf.Clamp(value, -3f, 3f); } }
        public int priority { get { return m_priority; } set { m_priority = Mathf.Clamp(value, 0, 256); } }
        public bool ignoreListenerVolume { get { return m_ignoreListenerVolume; } set { m_ignoreListenerVolume = value; } }
        public float spatialBlend { get { return m_spatialBlend; } set { m_spatialBlend = Mathf.Clamp01(value); } }
        public float minDistance { get { return m_minDistance; } set { m_minDistance = Math.Max(0f, value); } }
        public float maxDistance { get { return m_maxDistance; } set { m_maxDistance = Math.Max(m_minDistance, value); } }
        public AudioRolloffMode rolloffMode { get { return m_rolloffMode; } set { m_rolloffMode = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get { return m_outputAudioMixerGroup; } set { m_outputAudioMixerGroup = value; } }

        // seconds into the clip
        float Position
        {
            get
            {
                if (m_paused) return m_pausedPosition;
                return Math.Max(0f, AudioListener.AudioTime - m_startClock) * Math.Abs(m_pitch);
            }
        }

        // true from Play until Stop or Pause; a clip that does not loop ends when its length has played
        // (a placeholder clip of no known length plays until stopped)
        public bool isPlaying
        {
            get
            {
                if (!m_playing || m_paused) return false;
                if (!m_loop && m_clip != null && m_clip.length > 0f && Position >= m_clip.length) m_playing = false;
                return m_playing;
            }
        }

        public void Play()
        {
            if (m_clip == null) return;
            m_playing = true;
            m_paused = false;
            m_startClock = AudioListener.AudioTime;
        }

        // plays at a time of the audio clock (seconds since the audio system started); a time already past plays now
        public void PlayScheduled(double time)
        {
            if (m_clip == null) return;
            m_playing = true;
            m_paused = false;
            m_startClock = Math.Max(AudioListener.AudioTime, (float)time);
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
        }

        public void Pause()
        {
            if (!m_playing || m_paused) return;
            m_pausedPosition = Position;
            m_paused = true;
        }

        public void UnPause()
        {
            if (!m_paused) return;
            m_paused = false;
            m_startClock = AudioListener.AudioTime - m_pausedPosition / Math.Max(Math.Abs(m_pitch), 0.0001f);
        }

        // a one-shot plays over the source's clip and does not change its state
        public void PlayOneShot(AudioClip clip) { }

        // a source set to play on awake starts its clip when it is enabled
        void OnEnable()
        {
            if (m_playOnAwake) Play();
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
