/*
 * Gives a star a random size and starts its animation at a random point so stars do not blink in
 * step.
 */
using UnityEngine;

public class StarBlink : MonoBehaviour 
{
    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private float m_maxSize = 0.5f;

    [SerializeField]
    private float m_minSize = 0.3f;

    void Start()
    {
        float randomSize = Random.Range(m_minSize, m_maxSize);
        transform.localScale = new Vector3(randomSize, randomSize, randomSize);
        m_animator.Play(0, 0, Random.Range(0.0f, 1.0f));
    }
}
