/*
 * Animates a boss bee built from two Spine skeletons, one per facing, and runs its sequence from
 * idle to warning to flight. After Idle sets the state, Update waits until the bee's height above
 * the character drops to m_warningY or less, then plays a one-shot warning clip whose completion
 * callback starts flight and turns on the parent Moving2D. Friend mode, set by FriendEffect, swaps
 * each state for its friend clip, and DANCES blocks both dashing and leaving friend mode. Update
 * also places an off-screen marker for the bee while it is above the camera and not yet rendered.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeeQueen : MonoBehaviour {
	
	enum aniType
	{
		IDLE,
		WARNING,
		FLYING,
		DASH,
		FRIEND,
		DANCES,
		WARNING_FRIEND,
		FLY_FRIEND,
		DASH_FRIEND
	}
	
	/// <summary>
	/// Maps each animation state to a pair of clip names: index 0 is used for the right-facing art
	/// and index 1 for the left-facing art. All nine states have an entry, so the lookups in
	/// PlayAnimation find a pair for any declared state; FRIEND and FLY_FRIEND share the same
	/// clips.
	/// </summary>
	private static readonly Dictionary<aniType, List<string>> ANI_NAMES = new Dictionary<aniType, List<string>> ()
	{
		{ aniType.IDLE , new List<string>() { "bee_queen_idle", "bee_queen_left_idle" } },
		{ aniType.WARNING , new List<string>() { "bee_queen_warning", "bee_queen_left_warning" } },
		{ aniType.FLYING , new List<string>() { "bee_queen_flying", "bee_queen_left_flying" } },
		{ aniType.DASH , new List<string>() { "bee_queen_dashing", "bee_queen_left_dashing" } },
		{ aniType.DANCES , new List<string>() { "bee_queen_dancingright", "bee_queen_left_dancingleft" } },
		{ aniType.FRIEND , new List<string>() { "bee_queen_happyright", "bee_queen_left_happyleft" } },
		{ aniType.WARNING_FRIEND , new List<string>() { "bee_queen_warning_dancingright", "bee_queen_left_warning_dancingleft" } },
		{ aniType.FLY_FRIEND , new List<string>() { "bee_queen_happyright", "bee_queen_left_happyleft" } },
		{ aniType.DASH_FRIEND , new List<string>() { "bee_queen_dashing_dancingright", "bee_queen_left_dashing_dancingleft" } }
	};
	
	[SerializeField] private Spine.Unity.SkeletonAnimation m_artLeft;
	[SerializeField] private Spine.Unity.SkeletonAnimation m_artRight;
	[SerializeField] private float m_warningY;
	
	private CharacterBase m_character;
	/// <summary>
	/// Starts outside the enum so Update's warning check stays off until Idle sets IDLE; moving to
	/// WARNING afterwards makes the warning fire only once.
	/// </summary>
	private aniType m_state = (aniType)(-1);
	
	[SerializeField] 
	private GameObject m_warning;
	/// <summary>
	/// The show distance is larger than the hide distance: the marker appears within 12 units of
	/// the camera but is only hidden once the bee is visible and within 8.
	/// </summary>
	private const float DISTANCE_TO_SHOW_WARNING = 12f;
	private const float DISTANCE_TO_HIDE_WARNING = 8f;
	
	private aniType m_currentAnimation;
	private bool m_isFriend;
	
	public void FriendEffect()
	{
		m_isFriend = true;
		PlayAnimation(aniType.FRIEND);
	}
	
	public void UnfriendEffect()
	{
		// While dancing the friend flag is kept; otherwise it is cleared, and the current clip
		// stays until the next state change picks a non-friend one.
		if (!m_currentAnimation.Equals(aniType.DANCES))
		{
			m_isFriend = false;
		}
	}
	
	public void FriendDances()
	{
		PlayAnimation(aniType.DANCES);
	}
	
	private void PlayAnimation(aniType animation)
	{
		m_currentAnimation = animation;
		
		Spine.Unity.SkeletonAnimation skeletonAnimation = null;
		string animationName = string.Empty;
		
		if (m_artLeft && m_artLeft.gameObject.activeInHierarchy)
		{
			skeletonAnimation = m_artLeft;
			animationName = ANI_NAMES[m_currentAnimation][1];
		}
		
		// Checked after the left art, so if both are active the right art and clip index 0 win.
		if (m_artRight && m_artRight.gameObject.activeInHierarchy)
		{
			skeletonAnimation = m_artRight;
			animationName = ANI_NAMES[m_currentAnimation][0];
		}
		
		if(skeletonAnimation != null && !string.IsNullOrEmpty(animationName))
		{
			if(skeletonAnimation.state == null)
			{
				return;
			}
			Spine.TrackEntry currentAnimation = skeletonAnimation.state.GetCurrent(0);
			// With nothing on track 0, no clip is started.
			if(currentAnimation != null)
			{
				// Warning clips play once; every other state loops.
				bool isLoop = m_currentAnimation != aniType.WARNING && m_currentAnimation != aniType.WARNING_FRIEND;
				// Restarting only on a changed name or loop flag keeps a clip that is already
				// playing from being reset, for example by repeated Dashing calls.
				if (!currentAnimation.animation.Name.Equals(animationName) || currentAnimation.Loop != isLoop )
				{
					skeletonAnimation.state.SetAnimation(0, animationName, isLoop);
					if(m_currentAnimation == aniType.WARNING || m_currentAnimation == aniType.WARNING_FRIEND)
					{
						// Each warning start subscribes the completion handler, and the handler
						// removes itself when it runs.
						skeletonAnimation.state.Complete += SpineEventAniComplete;
					}
				}
			}
		}
	}
	
	public void Idle()
	{
		m_state = aniType.IDLE;
		// In friend mode the state still becomes IDLE so the warning can trigger, but the friend
		// clip keeps playing.
		if(!m_isFriend)
		{
			PlayAnimation(aniType.IDLE);
		}
	}
	
	void Update ()
	{
		if (!m_character) {
			
			m_character = GameController.Instance().GetCharacter();
			
		} else if (m_state == aniType.IDLE) {
			
			// Example: bee at y 10, character at y 7, m_warningY 4: the gap of 3 is within 4, so
			// the warning starts.
			if (transform.position.y - m_character.transform.position.y <= m_warningY) {
				
				// change state
				m_state = aniType.WARNING;
				
				// effect: warning
				WarningBegin();
			}
		}
		
		if(m_warning != null)
		{
			if(!m_warning.activeSelf)
			{
				if(Vector3.Distance(Camera.main.transform.position, this.gameObject.transform.position)
					< DISTANCE_TO_SHOW_WARNING)
				{
					// shown when BeeQueen is above the camera but not yet on the screen
					if(this.gameObject.transform.position.y > Camera.main.transform.position.y &&
						!m_artLeft.gameObject.GetComponent<Renderer>().isVisible && 
						!m_artRight.gameObject.GetComponent<Renderer>().isVisible)
					{
						m_warning.SetActive(true);
					}
				}
			}
			else 
			{
				if(m_artLeft.gameObject.GetComponent<Renderer>().isVisible || 
					m_artRight.gameObject.GetComponent<Renderer>().isVisible)
				{
					if(Vector3.Distance(Camera.main.transform.position, this.gameObject.transform.position)
						< DISTANCE_TO_HIDE_WARNING)
					{
						// hide when BeeQueen already visible on the screen
						m_warning.SetActive(false);
					}
				}
				else 
				{
					// floating move on the above of camera, this area out of screen
					Vector3 cameraPoint = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth/ 2, 
						Camera.main.pixelHeight - 20, 0));
					
					// Off-screen, the marker follows the bee's x but stays at the world height of
					// a point 20 pixels below the top edge of the screen.
					Vector3 posWarning = new Vector3(this.gameObject.transform.position.x, cameraPoint.y, 0f);
					m_warning.transform.position =  posWarning;
				}
				
			}
		}
	}
	
	void WarningBegin ()
	{
		PlayAnimation(m_isFriend ? aniType.WARNING_FRIEND : aniType.WARNING);
	}
	
	void Fly ()
	{
		PlayAnimation(m_isFriend ? aniType.FLY_FRIEND : aniType.FLYING);
		
		// Movement starts only here, after the warning clip ends; BeeSettings stops the mover in
		// Awake.
		Moving2D moving = GetComponentInParent<Moving2D> ();
		if (moving) {
			moving.IsMoving = true;
		}
	}
	
	public void Dashing ()
	{
		// A dash never interrupts dancing.
		if(m_currentAnimation == aniType.DANCES)
		{
			return;
		}
		
		PlayAnimation(m_isFriend ? aniType.DASH_FRIEND : aniType.DASH);
	}
	
	void SpineEventAniComplete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		state.Complete -= SpineEventAniComplete;
		
		// Only a completion whose state string matches one of the four warning clip names leads to
		// flight.
		if (state.ToString ().Equals (ANI_NAMES [aniType.WARNING] [0]) ||
			state.ToString().Equals(ANI_NAMES [aniType.WARNING] [1]) ||
			state.ToString ().Equals (ANI_NAMES [aniType.WARNING_FRIEND] [0]) ||
			state.ToString().Equals(ANI_NAMES [aniType.WARNING_FRIEND] [1])) {
			
			Fly ();
		}
	}
	
	public void OnChangeDirection (bool isFaceLeft)
	{
		if (m_artLeft) {
			m_artLeft.gameObject.SetActive (isFaceLeft);
		}
		
		if (m_artRight) {
			m_artRight.gameObject.SetActive (!isFaceLeft);
		}

		// Each art has its own skeleton, so the current state is replayed on whichever art is now
		// active.
		PlayAnimation (m_currentAnimation);
	}

}
