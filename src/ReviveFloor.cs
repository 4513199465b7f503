/*
 * Exposes a character placement point and drives a pliers Animator between open and idle states,
 * resetting to idle each time the object is enabled.
 */
using UnityEngine;

public class ReviveFloor : MonoBehaviour
{
    [SerializeField]
    Animator m_plier;

    const string PLIER_ANIMATION_IDLE = "pliers_idle";
    const string PLIER_ANIMATION_OPEN = "pliers_open";
    
    /// <summary>
    /// Enabling again always restarts from the idle, closed pose, whatever state it was left in.
    /// </summary>
    void OnEnable()
    {
        m_plier.Play(PLIER_ANIMATION_IDLE);
    }

    [SerializeField]
    Transform m_characterPosition;
    public Vector3 GetCharacterPosition()
    {
        return m_characterPosition.position;
    }

    public void OpenPlier()
    {
        m_plier.Play(PLIER_ANIMATION_OPEN);
    }

    public void ClosePlier()
    {
        m_plier.Play(PLIER_ANIMATION_IDLE);
    }
}
