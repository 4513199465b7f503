/*
 * Freezes the child Actions at start and sets all of them moving the first time CanBeTriggered
 * returns true, after which Update does nothing. The target defaults to the character and is
 * fetched again from GameController whenever it is missing or inactive in the hierarchy. Frames
 * without a target are skipped. Subclasses replace only the test.
 */
using UnityEngine;

public class TriggerActionsBasePositionY : Trigger
{

    [SerializeField]
    protected float m_offset;
    private Action[] m_actions;
    protected Transform m_transform;
    [SerializeField]
    protected Transform m_target;

    void Start()
    {
        m_actions = GetComponentsInChildren<Action>();

        foreach (Action a in m_actions)
        {
            a.IsMoving = false;
        }

        m_isTriggered = false;
        m_transform = transform;

        if(m_target == null)
            m_target = SingletonBehaviour<GameController>.Instance().GetCharacter().transform;
    }

    void Update()
    {
        if (m_isTriggered)
        {
            return;
        }
        
        if(m_target == null || !m_target.gameObject.activeInHierarchy)
        {
            var character = SingletonBehaviour<GameController>.Instance().GetCharacter();
            m_target = character != null ? character.transform : null;
        }

        if (m_target == null)
            return;
        
        if (CanBeTriggered())
        {
            m_isTriggered = true;
            for (int i = 0; i < m_actions.Length; i++)
            {
                var act = m_actions[i];
                act.IsMoving = true;
            }
        }
    }

    protected virtual bool CanBeTriggered()
    {
        // With offset 2, target y 5 and own y 3, the gap is 2 and the trigger fires. A negative
        // offset lets the target fire while still below this object.
        float gapX = m_target.position.y - m_transform.position.y;
        return gapX >= m_offset;        
    }
}
