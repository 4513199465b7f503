/*
 * Forwards a trigger event to every TriggerCallee component on one configured GameObject, passing
 * along the object that caused it; with no target set it does nothing.
 */
using UnityEngine;

public class TriggerToCallTargetCallee : TriggerToDo 
{
	[SerializeField]
	private GameObject m_targetCallee;

    public override void OnTriggerToDo(GameObject gObject) {
		if(m_targetCallee != null) {
			TriggerCallee[] myCallees = m_targetCallee.GetComponents<TriggerCallee>();
			foreach(TriggerCallee callee in myCallees) {
				if(callee != null) {
					callee.TriggerToDo(gObject);
				}
			}
		}
	}
}
