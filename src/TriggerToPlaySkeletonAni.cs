/*
 * On trigger or collision, looks up the other object's tag in a serialized table, then queues that
 * entry's Spine animation on track 1 and plays its sound through AudioManager.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

[System.Serializable]
public struct SkeletonAnimationsTags {
	[System.Serializable]
	public struct Item {
		public string    m_tag;
		public string    m_animationName;
		public AudioClip m_sound;
	}

	[SerializeField] private Item[] m_items;

	/// <summary>
	/// Returns the first item whose tag matches. With no match it returns a default Item with null
	/// fields, which Triggering treats as no animation and no sound.
	/// </summary>
	public Item GetTargetItem(string tag) {
		foreach(Item item in m_items) {
			if(item.m_tag.Equals(tag)) {
				return item;
			}
		}
		return new Item();
	}
}

[RequireComponent(typeof(SkeletonAnimation))]
public class TriggerToPlaySkeletonAni : MonoBehaviour {
	private SkeletonAnimation m_animator;
	
	[SerializeField]
	private SkeletonAnimationsTags m_tagAndAnimationName;
	
	// Use this for initialization
	void Start () {
		m_animator = GetComponent<SkeletonAnimation>();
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
		if(target == null) {
			return;
		}
		
		SkeletonAnimationsTags.Item item = m_tagAndAnimationName.GetTargetItem(target.tag);
		if(item.m_animationName != null) {
            // AddAnimation queues after whatever is already on track 1 instead of replacing it,
            // with no looping and zero extra delay.
            m_animator.state.AddAnimation(1, item.m_animationName, false, 0f);
		}
		
		if(item.m_sound) {
			SingletonBehaviour<AudioManager>.Instance().Play(item.m_sound, transform);
		}
	}
	
}
