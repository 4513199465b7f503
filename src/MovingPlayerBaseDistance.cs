/*
 * Turns the assigned Action's movement on once the player comes within a straight-line distance.
 * Nothing in this class turns it back off.
 */
using UnityEngine;

public class MovingPlayerBaseDistance : MonoBehaviour
{
    [SerializeField]
    private float m_distance;
    [SerializeField]
    private Action m_move;

    private void Start()
    {
        m_move.IsMoving = false;
    }

    private void Update()
    {
        CharacterBase character = GameController.Instance().GetCharacter();

        if (character && !m_move.IsMoving)
        {
            float tempDis = Vector3.Distance(character.transform.position, this.transform.position);
            // Uses a strict comparison, so a distance exactly equal to m_distance does not start
            // the movement.
            m_move.IsMoving = tempDis < m_distance;
        }
    }
}
