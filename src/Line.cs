/*
 * Returns the current world positions of two assigned transforms as the From and To endpoints.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
    [SerializeField]
    Transform m_from;

    [SerializeField]
    Transform m_to;

    public Vector3 From()
    {
        return m_from.position;
    }

    public Vector3 To()
    {
        return m_to.position;
    }
}
