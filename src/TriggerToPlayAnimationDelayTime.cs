/*
 * Plays one named animation once, after a random delay drawn from m_timeDelay when Start runs, and
 * falls back to this object's Animator if none is assigned. SetDelayTime affects the delay only if
 * it is called before Start.
 */
using UnityEngine;

public class TriggerToPlayAnimationDelayTime : MonoBehaviour
{
    [SerializeField] private Animator m_animator;
    [SerializeField] private MinMax m_timeDelay;
    [SerializeField] private string m_animationName;

    public void SetDelayTime(MinMax delayTime) {
        m_timeDelay = delayTime;
    }

    void Start()
    {
        if (m_animator == null)
        {
            m_animator = GetComponent<Animator>();
        }

        Invoke("Triggering", m_timeDelay.RandomBetween());
    }

    void Triggering()
    {
        if (m_animator && m_animationName != null)
        {
            m_animator.applyRootMotion = false;
            m_animator.Play(m_animationName);
        }
    }
}
