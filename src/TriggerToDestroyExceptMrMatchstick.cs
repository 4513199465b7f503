/*
 * Uses the same tag-based deactivation as TriggerToDestroy, except that an object whose root
 * carries a SkillEatFire component never sets it off.
 */
using UnityEngine;

public class TriggerToDestroyExceptMrMatchstick : TriggerToDestroy 
{
	protected override void Check(GameObject gObject) {
		for(int i = 0; i<m_targetTags.Length; ++i) {
			if (gObject.CompareTag(m_targetTags[i]) 
			    && gObject.transform.root.gameObject.GetComponent<SkillEatFire>() == null)
			{
				(m_destroyObject ? m_destroyObject : gameObject).SetActive(false);
				break;
			}
		}
	}
}
