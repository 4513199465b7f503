/*
 * On trigger or collision, gets the effect mapped to the other object's tag from the sibling
 * TriggerTargetTagsAndVFXs and places it at that object's position plus a serialized offset.
 */
using UnityEngine;

[RequireComponent(typeof(TriggerTargetTagsAndVFXs))]
public class TriggerToAddVFXToTarget : MonoBehaviour {
	[SerializeField] private Vector3 m_offset;

	private void OnTriggerEnter2D(Collider2D other)
	{
		Triggering(other.gameObject);	
	}
	
	private void OnCollisionEnter2D(Collision2D other)
	{
		Triggering(other.gameObject);	
	}

	public void Triggering(GameObject target) {
		TriggerTargetTagsAndVFXs targetTagsAndVFXs = GetComponent<TriggerTargetTagsAndVFXs>();
		if(targetTagsAndVFXs) {
			GameObject vfx = targetTagsAndVFXs.GetVFXBaseTargetTag(target.tag);	
			if(vfx) {
				vfx.transform.position = target.transform.position + m_offset;
			}
		}
	}
}
