/*
 * Relays a trigger event to each listed TriggerToDo in order. It skips any entry whose exact type
 * is TriggerToDoAlls, while subclasses of it still run.
 */
using UnityEngine;

public class TriggerToDoAlls : TriggerToDo 
{
	[SerializeField]
	private TriggerToDo[] m_allTargets;

    public override void OnTriggerToDo(GameObject gObject)
    {
        for (int i = 0; i < m_allTargets.Length; i++ )
		{
            if (m_allTargets[i].GetType() == typeof(TriggerToDoAlls))
            {
                continue;
            }

            m_allTargets[i].OnTriggerToDo(gObject);
		}
    }
}
