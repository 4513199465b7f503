/*
 * Deactivates a configured object, or this object when none is set, if something whose tag is in
 * the list touches it. Reset reactivates the same object. The default tags are Player and
 * Untagged.
 */
using UnityEngine;

public class TriggerToDestroy : MonoBehaviour, Resettable
{
    [SerializeField] protected GameObject m_destroyObject;
    [SerializeField] protected string[] m_targetTags = new string[]{"Player", "Untagged"};

	private void OnTriggerEnter2D(Collider2D collider)
	{
		Check(collider.gameObject);
	}
	
	private void OnCollisionEnter2D(Collision2D coll)
	{
		Check(coll.gameObject);		
	}
	
	protected virtual void Check(GameObject gObject) {
		// Stops at the first matching tag, since one deactivation is enough.
		for(int i = 0; i<m_targetTags.Length; ++i) {
			if (gObject.CompareTag(m_targetTags[i]))
			{
				(m_destroyObject ? m_destroyObject : gameObject).SetActive(false);
				break;
			}
		}
	}
	
	public void Reset() {
		(m_destroyObject ? m_destroyObject : gameObject).SetActive(true);
	}
}
