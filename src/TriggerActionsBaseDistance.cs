/*
 * Holds every child Action still until the character comes within m_distance, then sets all of
 * them moving just once. Start gathers the actions and freezes them. Update looks up the current
 * character each frame, skips frames where there is none, and stops checking after the first
 * trigger.
 */
using UnityEngine;

public class TriggerActionsBaseDistance : Trigger 
{
	[SerializeField]
	private float m_distance;
	private Action[] m_actions;
    private Transform m_transform;
    private Transform m_character;

    void Start ()
    {
		m_actions = GetComponentsInChildren<Action>();

		foreach(Action a in m_actions)
        {
			a.IsMoving = false;
		}

        m_isTriggered = false;
        m_transform = transform;

        m_character = SingletonBehaviour<GameController>.Instance().GetCharacter ().transform;
	}

	void Update ()
    {
        if(m_isTriggered)
        {
            return;
        }

        var character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if(character == null)
        {
            return;
        }
        m_character = character.transform;

        // Converting to Vector2 drops z, so (0,0,5) and (3,4,0) are 5 apart.
        float gap = Vector2.Distance(m_transform.position, m_character.position);

        if (gap < m_distance)
        {
            m_isTriggered = true;
            for(int i = 0; i < m_actions.Length; i ++)
            {
                var act = m_actions[i];
                act.IsMoving = true;
            }
        }
	}
}
