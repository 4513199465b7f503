/*
 * Plays a random shout clip with chance m_soundChance when CanSound is called, then blocks further
 * shouts until Update has counted more than m_interval seconds.
 */
using UnityEngine;

public class SkillShout : SkillBase
{
    public AudioClip[] m_audios;
    public float m_interval = 1.0f;
    public float m_soundChance = 0.3f;
    protected float m_timer;
    protected CharacterBase m_host;
    protected bool m_canShout = true;
    protected AudioSource m_audioPlayer;

    void Start()
    {
        m_host = GetComponent<CharacterBase>();
        m_audioPlayer = gameObject.AddComponent<AudioSource>();
        m_audioPlayer.playOnAwake = false;
    }

    void Update()
    {
        if (!m_canShout)
        {
            m_timer += Time.deltaTime;
            if (m_timer > m_interval)
            {
                m_canShout = true;
            }
        }
    }

    public bool CanSound()
    {
        if(m_canShout)
        {
            float random= Random.Range(0f, 1f);
            if(random < m_soundChance)
            {
                Shout();
                // Shout leaves m_canShout true when the host is missing or dead, so this returns
                // false in that case and true only when a shout started.
                return !m_canShout;
            }
        }
        return false;

    }

    void Shout()
    {
        if (m_host == null || m_host.IsDead())
        {
            return;
        }
        m_canShout = false;
        m_timer = 0;
        // The integer overload of Random.Range excludes its upper bound, so n is always a valid
        // index into a non-empty array.
        int n = Random.Range(0, m_audios.Length);
        if (m_audios[n])
        {
            m_audioPlayer.PlayOneShot(m_audios[n]);
        }
    }
}
