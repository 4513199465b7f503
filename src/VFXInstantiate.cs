/*
 * Spawns one copy of m_target at this position plus m_offset, as a child that keeps the prefab's
 * scale.
 */
using UnityEngine;

public class VFXInstantiate : MonoBehaviour
{
    public GameObject m_target;
    public Vector3 m_offset = Vector3.zero;

    void Awake()
    {
        if(m_target)
        {
            GameObject go = Instantiate(m_target, transform.position + m_offset, Quaternion.identity) as GameObject;

            if(go)
            {
                Vector3 scale = m_target.transform.localScale;
                // Assigning parent keeps world scale, so the prefab's local scale is applied again
                // afterwards.
                go.transform.parent = transform;
                go.transform.localScale = scale;
            }
        }
    }
}
