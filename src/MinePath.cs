/*
 * Turns the points of an attached EdgeCollider2D into a world-space path and caches it, alongside
 * an availability flag. Awake fetches the collider, Start marks the path available and fills the
 * cache, and later GetPath calls hand back that same list until Reset clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinePath : MonoBehaviour, Resettable
{
    [SerializeField] bool m_isAvailable = true;

    public bool IsAvailable
    {
        get
        {
            return m_isAvailable;
        }
        set
        {
            m_isAvailable = value;
        }
    }
    private EdgeCollider2D m_edge;
    private List<Vector3> m_path = new List<Vector3>();

    private void Awake()
    {
        m_edge = this.GetComponent<EdgeCollider2D>();
    }

    private void Start()
    {
        IsAvailable = true;
        GetPath();
    }

    public List<Vector3> GetPath()
    {
        // A filled cache is returned unchanged, so moving the object afterwards leaves the path
        // where it was until Reset runs.
        if( m_path.Count > 0 )
        {
            return m_path;
        }
        for( int i = 0; i < m_edge.pointCount; ++i )
        {
            // Only the transform's position is added to each local point; its rotation and scale
            // are not applied.
            Vector3 edgePoint = transform.position + (Vector3)m_edge.points[i];
            m_path.Add( edgePoint );
        }
        return m_path;
    }


    public void Reset()
    {
        m_isAvailable = true;
        // Clearing the cache makes the next GetPath rebuild the path from the collider's current
        // position.
        m_path.Clear();
    }
}
