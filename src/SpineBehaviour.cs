/*
 * Base for Spine-driven objects: Awake caches the SkeletonAnimation on this object and its
 * Renderer, and SetAnimation starts a clip only when its name differs from the last one set.
 */
using UnityEngine;

public class SpineBehaviour : MonoBehaviour
{
	protected Spine.Unity.SkeletonAnimation m_skeletonAnimation;
	protected Renderer m_skeletonRenderer;
	protected string m_currentAnimation = string.Empty;
	
	protected virtual void Awake ()
	{
		m_skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation> ();
		m_skeletonRenderer = m_skeletonAnimation.GetComponent<Renderer> ();
	}
	
	// Use this for initialization
	protected virtual void Start () 
	{
	
	}
	
	public void SetAnimation (string anim, bool loop, float timeScale = 1, int trackIndex = 0)
	{
		if (m_skeletonAnimation.state != null
		    && m_currentAnimation != anim) {
			m_skeletonAnimation.state.ClearTrack (trackIndex);
			m_skeletonAnimation.state.SetAnimation (trackIndex, anim, loop);
			m_currentAnimation = anim;
		}
		// The time scale is applied on every call, even when the clip is unchanged.
		m_skeletonAnimation.timeScale = timeScale;
	}
}
