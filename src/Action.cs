/*
 * Holds the on/off flag that each movement subclass checks in Update.
 */
using UnityEngine;

public class Action : MonoBehaviour
{
    private bool m_isMoving = true;
    public bool IsMoving { get { return m_isMoving; } set { m_isMoving = value; } }
}
