/*
 * On trigger or collision, asks the sibling TriggerTargetTagsAndVFXs for the effect mapped to the
 * other object's tag and moves it into place. Trigger contacts use this object's position, and
 * collisions use the first contact point.
 */
using UnityEngine;

[RequireComponent(typeof(TriggerTargetTagsAndVFXs))]
public class TriggerToAddVFXToPosition : MonoBehaviour {
	private void OnTriggerEnter2D(Collider2D other)
	{
		Triggering(other.tag, transform.position);	
	}
	
	private void OnCollisionEnter2D(Collision2D other)
	{
		Triggering(other.gameObject.tag, other.contacts[0].point);	
	}

	public void Triggering(string tag, Vector2 position) {
		TriggerTargetTagsAndVFXs targetTagsAndVFXs = GetComponent<TriggerTargetTagsAndVFXs>();
		if(targetTagsAndVFXs) {
			GameObject vfx = targetTagsAndVFXs.GetVFXBaseTargetTag(tag);	
			// A null result means the tag had no entry, so nothing is moved.
			if(vfx) {
				vfx.transform.position = position;
			}
		}
	}
}
