/*
 * Holds an Inspector-set array of up-slope corner objects and returns that same array.
 */
using UnityEngine;

public class MineTrack : MonoBehaviour
{    
    [SerializeField]
    private GameObject[] m_upSlopeCorner;

    public GameObject[] GetUpSlopeCorner()
    {
        return m_upSlopeCorner;
    }
}
