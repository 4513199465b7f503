// Stands in for UnityEngine.ParticleSystem (the Unity 5 properties the scripts use): plays, stops and emits; no particle is simulated.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float m_duration = 5f;
        bool m_loop = true;
        float m_startDelay;
        float m_startSize = 1f;
        Color m_startColor = Color.white;
        bool m_playOnAwake = true;

        [NonSerialized] bool m_playing;
        [NonSerialized] float m_playStart;

        public float duration { get { return m_duration; } }
        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public float startDelay { get { return m_startDelay; } set { m_startDelay = value; } }
        public float startSize { get { return m_startSize; } set { m_startSize = value; } }
        public Color startColor { get { return m_startColor; } set { m_startColor = value; } }

        // playing from Play until Stop; a system that does not loop ends after its delay and duration
        public bool isPlaying
        {
            get
            {
                if (!m_playing) return false;
                if (!m_loop && Time.time - m_playStart >= m_startDelay + m_duration) m_playing = false;
                return m_playing;
            }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_playing && ps.isPlaying) continue;
                ps.m_playing = true;
                ps.m_playStart = Time.time;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.m_playing = false;
        }

        public void Emit(int count) { }

        ParticleSystem[] Systems(bool withChildren)
        {
            if (!withChildren || gameObject == null) return new[] { this };
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        // a system set to play on awake starts when its object becomes active
        void OnEnable()
        {
            if (m_playOnAwake) Play(false);
        }

        void OnDisable()
        {
            m_playing = false;
        }
    }
}
