/*
 * Holds a Y offset and a sorting layer name and order set in the Inspector, and exposes them
 * read-only through properties with no logic of its own.
 */
using UnityEngine;

public class OctopusSettings : MonoBehaviour
{
    [SerializeField]
    private float m_offsetYUp;
    [SerializeField]
    private string m_sortingLayerName;
    [SerializeField]
    private int m_sortingLayerOrder;

    public float OffsetYUp
    {
        get { return m_offsetYUp; }
    }

    public string SortingLayerName
    {
        get { return m_sortingLayerName; }
    }

    public int SortingLayerOrder
    {
        get { return m_sortingLayerOrder; }
    }
}
