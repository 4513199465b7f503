/*
 * Plays Spine animations for a spectator. A coroutine applies each state change after a random
 * delay and picks one of two looping animations for the new state. Every frame, the object's
 * viewport position is checked, and the SkeletonAnimation component is turned off while the object
 * is off screen and back on when it returns.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;

public class CircusAudience : MonoBehaviour 
{
	public enum eState
	{
		kIdle,
		kHappy,
		kSurprised,
	}

	private eState m_curState;
	private SkeletonAnimation m_skeletonAnimation;
	MinMax m_animationOffset = new MinMax(0, 0.5f);
	private string[] kHappyAnimations = new string[]{"happy", "happy2"};
	private string[] kSruprisedAnimations = new string[]{"surprised", "surprised2"};
	private string m_currentAnimation = string.Empty;
	private bool m_isVisible = true;

	private void Awake()
	{
		m_skeletonAnimation = GetComponent<SkeletonAnimation>();            
	}

	private void Start()
	{
		AsyncSetState(eState.kHappy);
	}

	private void CheckVisible()
	{
		Vector3 viewportPos = Camera.main.WorldToViewportPoint(transform.position);
		// Only the pivot point is tested, so an object whose pivot is just outside the 0..1
		// viewport range counts as off screen.
		bool onScreen = (viewportPos.x >= 0 && viewportPos.x <= 1 && viewportPos.y >= 0 && viewportPos.y <= 1);

		if(!onScreen)
		{
			if(m_isVisible && (m_skeletonAnimation != null))
			{
				m_isVisible = false;
				m_skeletonAnimation.enabled = false;
			}		
		}
		else if(!m_isVisible && (m_skeletonAnimation != null))
		{
			m_isVisible = true;
			m_skeletonAnimation.enabled = true;
		}
	}

	private void Update()
	{
		CheckVisible();

		if(!m_isVisible)
			return;
	}


	void SetAnimation(string anim, bool loop, float timeScale = 1f) 
	{
		if (m_skeletonAnimation == null)
			return;
		
		// Asking for the same name again leaves that animation running without a restart, but
		// timeScale is still applied.
		if(m_currentAnimation != anim)
		{
			m_skeletonAnimation.state.SetAnimation(0, anim, loop);
			m_currentAnimation = anim;
		}
		m_skeletonAnimation.timeScale = timeScale;
	}

	public void SetAnimationOffset(MinMax offset)
	{
		m_animationOffset = offset;
	}

	public void AsyncSetState(eState state)
	{
		StartCoroutine(InnerAsyncSetState(state));
	}

	private IEnumerator InnerAsyncSetState(eState state)
	{
		if(m_curState == state)
			yield break;
		float offset = m_animationOffset.RandomBetween();
		// A zero or negative draw becomes 0.01 seconds, so every change still waits briefly.
		if(offset <= 0)
			offset = .01f;
		yield return new WaitForSeconds(offset);

		m_curState = state;

		switch(m_curState)
		{
			case eState.kHappy:
				// The integer Random.Range excludes its upper bound, which gives index 0 or 1
				// here.
				int nextHappyIndex = Random.Range(0, kHappyAnimations.Length);
				SetAnimation(kHappyAnimations[nextHappyIndex], true);
				break;
			case eState.kSurprised:
				int nextSurprisedIndex = Random.Range(0, kSruprisedAnimations.Length);
				SetAnimation(kSruprisedAnimations[nextSurprisedIndex], true);
				break;
		}
	}
}
