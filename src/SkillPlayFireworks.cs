/*
 * When TakeEffect is called while m_isEffective is true, spawns the fireworks prefab at this
 * object's position plus m_offset. The copy is destroyed after its particle system's duration, or
 * at once when it has no particle system.
 */
using UnityEngine;

public class SkillPlayFireworks : SkillBase 
{
    public GameObject m_fireworks;
    public Vector3 m_offset = Vector3.zero;

    protected bool m_isEffective = true;

    public bool IsEffective()
    {
        return m_isEffective;
    }

    void CreateVFX()
    {
        GameObject go = Instantiate( m_fireworks );
        if( go )
        {
            go.transform.position = this.transform.position + m_offset;
            ParticleSystem ps = go.GetComponent<ParticleSystem>();
            if( ps )
                Destroy( go, ps.duration );
            else
                Destroy( go );
        }
    }

    public void TakeEffect()
    {
        if( m_isEffective )
        {
            CreateVFX();
        }
    }
}
