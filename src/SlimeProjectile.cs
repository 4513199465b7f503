/*
 * Moves a projectile in a straight line at m_speed along m_trajectory. It is destroyed after
 * m_lifeTime seconds, on touching the Floor layer, or by DestroyByWave. DestroyByWave is a
 * coroutine that the caller must start: it freezes the projectile at once and bursts it after the
 * delay.
 */
using UnityEngine;
using System.Collections;

// 史莱姆弹 (drips and spits): flies along its trajectory and is gone when it hits the floor or
// leaves the view; the slime-repelling wave destroys it.
public class SlimeProjectile : MonoBehaviour
{
    [SerializeField]
    protected float m_speed = 8f;
    [SerializeField]
    protected Vector2 m_trajectory = Vector2.zero;
    [SerializeField]
    protected float m_lifeTime = 6f;
    [SerializeField]
    protected GameObject m_vfxDestroy;

    private bool m_isAffectedBySkill = false;
    private float m_timer = 0f;

    public bool IsAffectedBySkill
    {
        get { return m_isAffectedBySkill; }
    }

    public void SetTrajectory(Vector2 direction)
    {
        // The direction is normalised so m_speed alone sets the pace. A zero direction stays zero,
        // so the projectile does not move.
        m_trajectory = direction.normalized;
    }

    protected virtual void Start()
    {
        m_timer = 0f;
    }

    protected virtual void Update()
    {
        // Once the wave hits, the projectile neither moves nor ages, so its lifetime cannot
        // destroy it before the wave's burst.
        if (m_isAffectedBySkill)
        {
            return;
        }
        transform.position += (Vector3)(m_trajectory * m_speed * Time.deltaTime);

        m_timer += Time.deltaTime;
        if (m_timer >= m_lifeTime)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Floor"))
        {
            Burst();
        }
    }

    public IEnumerator DestroyByWave(float delay, AudioClip destroySound)
    {
        m_isAffectedBySkill = true;
        yield return new WaitForSeconds(delay);

        SingletonBehaviour<AudioManager>.Instance().Play(destroySound, transform);
        Burst();
    }

    private void Burst()
    {
        if (m_vfxDestroy != null)
        {
            GameObject vfx = Instantiate(m_vfxDestroy) as GameObject;
            // The burst effect is placed in the world at the projectile's position and is not
            // parented, so it outlives the projectile's own Destroy for its one second.
            vfx.transform.position = transform.position;
            Destroy(vfx, 1f);
        }
        Destroy(gameObject);
    }
}
