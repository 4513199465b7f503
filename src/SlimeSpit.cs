/*
 * Grows a slime projectile from a small start scale to its final scale after spawning, on top of
 * the base projectile behaviour.
 */
using UnityEngine;

public class SlimeSpit : SlimeProjectile
{
    [SerializeField]
    private Vector3 m_startScale = new Vector3(0.2f, 0.2f, 0.2f);

    [SerializeField]
    private Vector3 m_finalScale = Vector3.one;

    [SerializeField]
    private float m_scaleSpeed = 2f;

    private bool m_isAtFinalScale;

    protected override void Start()
    {
        base.Start();
        m_isAtFinalScale = false;
        transform.localScale = m_startScale;
    }

    protected override void Update()
    {
        base.Update();
        // MoveTowards limits the change in vector length: from 0.2 to 1 on every axis the distance
        // is 0.8·√3 ≈ 1.39, so at speed 2 this takes about 0.69 seconds.
        if (!m_isAtFinalScale)
        {
            transform.localScale = Vector3.MoveTowards(transform.localScale, m_finalScale, Time.deltaTime * m_scaleSpeed);
            if(transform.localScale == m_finalScale)
            {
                m_isAtFinalScale = true;
            }
        }
    }
}
