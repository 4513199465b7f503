/*
 * On trigger or collision, plays the Animator state that the serialized tag table maps to the
 * other object's tag. The Animator is cached in Start, before any of these events are handled.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TriggerToPlayAni : MonoBehaviour {
	private Animator m_animator;
	
	[SerializeField]
	private ValuePairs m_tagAndAnimationName;
	
	// Use this for initialization
	void Start () {
		m_animator = GetComponent<Animator>();
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		Triggering(other.gameObject);	
	}
	
	private void OnCollisionEnter2D(Collision2D other)
	{
		Triggering(other.gameObject);	
	}

	private void Triggering(GameObject target) {
		m_animator.Play(m_tagAndAnimationName.GetNameBaseTargetTag(target.tag));
	}
}
