/*
 * Drives the treadmill transition room. Entering it wires every child RoomAction to
 * RoomActionRunner and caches how many times the room loader reports this room has loaded. The
 * JumpInto action freezes the character on the treadmill and plays a TV pointer animation chosen
 * by that count, plus a TV-breaking sequence on the fastest pointer. When the pointer or breaking
 * sequence finishes, OnTVAnimationEnd applies the next room's difficulty, launches the character
 * forward and sets the scientist, banners and text by the same count. Reset, also run from
 * OnEnable, returns the scientist, TV, treadmill effects, door and sound to their idle state.
 */
using UnityEngine;
using Spine.Unity;

public class TransitionRoom : RoomBase
{
	/// <summary>
	/// Load count from the room loader, read in OnEnterRoom. It picks the pointer speed, treadmill
	/// effect, scientist pose, banner and end sound.
	/// </summary>
	private int m_currentLoadedCount;
	public GameObject m_coinSpawn;
	private const string ROOM_ACTION_NAME_JUMP = "Jump";
	private const string ROOM_ACTION_NAME_JUMP_INTO = "JumpInto";

	[SerializeField]
	private Animator m_tvAnimator;
	private const string TV_ANIMATION_IDLE = "transitionroom_tvidle";
	private const string TV_ANIMATION_LIGHT = "transitionroom_tvlight";

	[SerializeField]
	private GameObject m_tvBroken;

	[SerializeField]
	private Animator m_tvPointerAnimator;
	private const string TV_POINTER_ANIMATION_IDLE 
		= "transitionroom_tvpointeridle";
	private const string TV_POINTER_ANIMATION_SPEED1 
		= "transitionroom_tvpointer01";
	private const string TV_POINTER_ANIMATION_SPEED2 
		= "transitionroom_tvpointer02";
	private const string TV_POINTER_ANIMATION_SPEED3 
		= "transitionroom_tvpointer03";

	[SerializeField]
	private Animator m_tvVFXAnimator;
	private const string TV_VFX_ANIMATION_IDLE = "transitionroom_tv_vfx_idle";
	private const string TV_VFX_ANIMATION_BROKEN = "transitionroom_tv_brokenvfx";

	/// <summary>
	/// While true, Update forces the run_fast animation every frame. JumpInto sets it, and
	/// OnExitRoom and Reset clear it.
	/// </summary>
	private bool m_allowSprint;
	
	[SerializeField]
	private SkeletonAnimation m_scientistAnimation;
	private const string SCIENTIST_ANIMATION_IDLE = "scientist_crazy_idle";
	private const string SCIENTIST_ANIMATION_NERVOUS = "scientist_crazy_nervous";
	private const string SCIENTIST_ANIMATION_MAD = "scientist_crazy_mad";
	private const string SCIENTIST_ANIMATION_BLOWN = "scientist_crazy_blown02";
	
	[SerializeField]
	private ParticleSystem m_treadmillSmokeVFX;
	
	[SerializeField]
	private ParticleSystem m_treadmillFireVFX;
	
	/// <summary>
	/// Smoke or fire effect chosen in JumpInto, kept so OnTVAnimationEnd can stop the same one.
	/// </summary>
	private ParticleSystem m_treadmillVFX;
	
	[SerializeField]
	private GameObject[] m_tvBannerShadows;
	
	[SerializeField]
	private GameObject m_tvText_1;
	
	[SerializeField]
	private GameObject m_tvText_2;
	
	/// <summary>
	/// Read inside the delayed callback to decide whether the TV-breaking sequence runs.
	/// </summary>
	private string m_tvPointerAnimationName = TV_POINTER_ANIMATION_IDLE;
	
	[SerializeField]
	private SkeletonAnimation m_transformDoor;
	private const string TRANSFORM_DOOR_ANIMATION_IDLE = "idle";
	
	[SerializeField]
	private AudioSource m_soundTreadmillPlayer;
	
	[SerializeField]
	private AudioClip m_soundPointStop;
	
	[SerializeField]
	private AudioClip[] m_soundTreadmillEnd;

	[SerializeField]
	private Vector2 m_jumpIntoForce = new Vector2(0.0f, 450.0f);
	
	[SerializeField]
	private float m_delaySecsAfterAnimationFinish = 0.5f;
	
	[SerializeField]
	private ParticleSystem jumpFX;

	[SerializeField]
	private ParticleSystem explodeFX;

	[SerializeField]
	private Color kScientistBlownColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);

	/// <summary>
	/// Resets every time the room is enabled, so a reused room starts idle.
	/// </summary>
	void OnEnable()
	{
		Reset();
	}

	public override void OnEnterRoom()
	{
		base.OnEnterRoom();

		MoveBaseCharacter[] monsters = GetComponentsInChildren<MoveBaseCharacter>();
		foreach(MoveBaseCharacter monster in monsters)
		{
			monster.StartMoving();
		}
		
		CharacterBase character = Helper.GetGameController().GetCharacter();
		if(character)
		{
			SkillScatterCoin skill = character.GetComponent<SkillScatterCoin>();
			if(skill)
			{
				skill.LoadBullet(m_coinSpawn);
			}
		}
		
		RoomAction[] actions = GetComponentsInChildren<RoomAction>();
		foreach(RoomAction action in actions)
		{
			action.SetActionRunner(RoomActionRunner);
		}

		// Cached once per entry; the later delayed callbacks all read this value.
		m_currentLoadedCount = SingletonBehaviour<RoomLoader>.Instance()
			.GetTransitionRoomLoadedCount();
		
		TutorialTeachTransitionRoom.CheckTutorial();
	}
	
	public override void OnExitRoom()
	{
		base.OnExitRoom();
		
		m_allowSprint = false;
	}

	/// <summary>
	/// Jump applies m_jumpIntoForce to the character. JumpInto starts the treadmill sequence. Any
	/// other action name does nothing here.
	/// </summary>
	private void RoomActionRunner(RoomAction roomAction)
	{
		if(roomAction.ActionName.Equals(ROOM_ACTION_NAME_JUMP))
		{
			SingletonBehaviour<GameController>.Instance().CharacterJump(m_jumpIntoForce);
		}
		else if(roomAction.ActionName.Equals(ROOM_ACTION_NAME_JUMP_INTO))
		{
			if(m_soundTreadmillPlayer)
			{
				m_soundTreadmillPlayer.Play();
			}

			CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
			character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
			character.ShowShadow(true);
			// Zero gravity and zero velocity hold the character in place on the treadmill until
			// OnTVAnimationEnd applies the launch impulse.
			character.SetGravityScale(0.0f);
			character.CRigidbody.velocity = Vector2.zero;
			
			m_allowSprint = true;

			m_treadmillVFX = m_treadmillSmokeVFX;

			// Counts above 2 light the TV and swap smoke for fire, e.g. count 3 gives fire, and
			// counts 0 to 2 keep smoke.
			if(m_currentLoadedCount > 2)
			{
				if(m_tvAnimator)
				{
					m_tvAnimator.Play(TV_ANIMATION_LIGHT);
				}
				m_treadmillVFX = m_treadmillFireVFX;
			}

			if(m_treadmillVFX)
			{
				m_treadmillVFX.gameObject.SetActive(true);
				m_treadmillVFX.Play();
			}

			float delay = 1.0f;

			// Count 1 gives speed 1 and count 2 gives speed 2. Any other count, including 0 and
			// anything from 3 up, uses speed 3 and so leads to the broken TV.
			if(m_tvPointerAnimator)
			{
				m_tvPointerAnimationName = TV_POINTER_ANIMATION_SPEED3;

				if(m_currentLoadedCount == 1)
				{
					m_tvPointerAnimationName = TV_POINTER_ANIMATION_SPEED1;
				}
				else if(m_currentLoadedCount == 2)
				{
					m_tvPointerAnimationName = TV_POINTER_ANIMATION_SPEED2;
				}

				m_tvPointerAnimator.Play(m_tvPointerAnimationName);
				// Without a pointer animator the delay stays at 1 second; otherwise
				// Helper.GetAnimationLength supplies it, given 1 second as its last argument.
				delay = Helper.GetAnimationLength(m_tvPointerAnimator, 
					m_tvPointerAnimationName, delay);
			}

			StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
			{
				if(m_tvPointerAnimationName == TV_POINTER_ANIMATION_SPEED3)
				{
					// Default of 0.5 seconds, replaced by the broken-effect animation length when
					// the VFX animator exists.
					float delay2 = 0.5f;

					if(m_tvVFXAnimator)
					{
						m_tvVFXAnimator.gameObject.SetActive(true);
						m_tvVFXAnimator.Play(TV_VFX_ANIMATION_BROKEN);
						
						delay2 = Helper.GetAnimationLength(m_tvVFXAnimator, 
							TV_VFX_ANIMATION_BROKEN, delay2);
					}

					StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => 
					{
						// Index 2 needs m_soundTreadmillEnd to hold at least three clips. This
						// fires a third of the way through the broken effect, e.g. at 0.5/3
						// seconds with the default.
						SingletonBehaviour<AudioManager>.Instance().Play(
							m_soundTreadmillEnd[2],	transform);

						if(m_tvBroken)
						{
							m_tvBroken.SetActive(true);
						}

						if(m_tvAnimator)
						{
							m_tvAnimator.gameObject.SetActive(false);
						}

						if(explodeFX != null)
						{
							explodeFX.Play();
						}

					}, delay2/3));
					
					// Hides the effect and continues the sequence only after the full
					// broken-effect length, which is after the explosion step above.
					StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
					{
						if(m_tvVFXAnimator)
						{
							m_tvVFXAnimator.gameObject.SetActive(false);
						}
						
						OnTVAnimationEnd();
						
					}, delay2));
				}
				else
				{
					OnTVAnimationEnd();
				}
				
			}, delay));
		}
	}
	
	/// <summary>
	/// Applies speed-up, special music and the camera effect only when GetTailRoom returns a
	/// RoomBase. The launch, scientist, banners and text are handled regardless.
	/// </summary>
	private void OnTVAnimationEnd()
	{
		RoomBase nextRoom = SingletonBehaviour<GameController>.Instance()
			.GetTailRoom() as RoomBase;

		if(nextRoom)
		{
			DifficultyCurve.Data difficultyData = nextRoom.GetDifficultyCurveData();
			SingletonBehaviour<GameController>.Instance().SetGameSpeedUp(difficultyData);
			SingletonBehaviour<GameController>.Instance().PlaySound(
				cfgSounds.SoundID.BGM_SPECIAL, true, 0);
			Helper.GetGameController().PlayCameraVfx(difficultyData.m_vfx);
			SingletonBehaviour<AudioManager>.Instance().Play(m_soundPointStop, transform);
		}

		// The launch waits m_delaySecsAfterAnimationFinish (0.5 seconds by default) after the
		// speed-up is applied.
		StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
		{
			if(m_treadmillVFX)
			{
				m_treadmillVFX.Stop();
			}

			CharacterBase character = SingletonBehaviour<GameController>.Instance()
				.GetCharacter();

			character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
			// Restoring the running state and adding a (45, 4) impulse releases the character
			// frozen in JumpInto.
			character.CRigidbody.AddForce(new Vector2(45.0f, 4.0f), ForceMode2D.Impulse);
			if(jumpFX)
			{
				jumpFX.transform.parent = character.transform;
				jumpFX.transform.localPosition = Vector3.zero;
				jumpFX.Play();
				// The jump effect follows the character for 2 seconds, then InvokeResetJumpFX
				// moves it back under the room.
				Invoke("InvokeResetJumpFX", 2);
			}

			if(m_soundTreadmillPlayer)
			{
				m_soundTreadmillPlayer.Stop();
			}

			// Only counts 1 and 2 play an end clip here, at index count-1 (0 or 1). The speed-3
			// case already played index 2 when the TV broke.
			if(m_currentLoadedCount > 0 
				&& m_currentLoadedCount < 3
				&& m_soundTreadmillEnd != null
				&& m_soundTreadmillEnd.Length > 1)
			{
				SingletonBehaviour<AudioManager>.Instance().Play(
					m_soundTreadmillEnd[m_currentLoadedCount-1],
					transform);
			}

			MissionManager.OnEvent(MissionEvent.PassTreadmill, 1);
			
		}, m_delaySecsAfterAnimationFinish));

		
		if(m_scientistAnimation)
		{
			if(m_currentLoadedCount == 1)
			{
				m_scientistAnimation.state.SetAnimation(0, SCIENTIST_ANIMATION_NERVOUS, true);
			}
			else if(m_currentLoadedCount == 2)
			{
				m_scientistAnimation.state.SetAnimation(0, SCIENTIST_ANIMATION_MAD, true);
			}
			else
			{
				// Every count except 1 and 2 plays the blown animation once and darkens the
				// skeleton to kScientistBlownColor. Reset restores white.
				m_scientistAnimation.state.SetAnimation(0, SCIENTIST_ANIMATION_BLOWN, false);
				m_scientistAnimation.skeleton.r = kScientistBlownColor.r;
				m_scientistAnimation.skeleton.g = kScientistBlownColor.g;
				m_scientistAnimation.skeleton.b = kScientistBlownColor.b;
			}
		}
		
		if(m_tvBannerShadows != null)
		{
			// Clamping means counts of 3 or more all hide the same banner shadow, index 3.
			int loadedCount = m_currentLoadedCount;
			if(loadedCount > 3)
			{
				loadedCount = 3;
			}

			if(m_tvBannerShadows.Length > 0 && m_tvBannerShadows[0] != null)
			{
				m_tvBannerShadows[0].SetActive(true);
			}

			for(int i = 1; i < m_tvBannerShadows.Length; ++ i)
			{
				if(m_tvBannerShadows[i] == null)
				{
					continue;
				}

				// Shadow i is shown unless i equals the clamped count. For example, count 2 with
				// four shadows shows 0, 1 and 3 and hides 2. Count 0 shows every shadow.
				m_tvBannerShadows[i].SetActive(!(loadedCount == i));
			}
		}

		if(m_currentLoadedCount == 1 && m_tvText_1 != null)
		{
			m_tvText_1.SetActive(true);
		}
		else if(m_currentLoadedCount == 2 && m_tvText_2 != null)
		{
			m_tvText_2.SetActive(true);
		}
	}
	
	/// <summary>
	/// Reapplies the fast-run animation each frame while sprinting is allowed.
	/// </summary>
	void Update ()
	{
		if(m_allowSprint)
		{
			CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
			character.SetAnimation("run_fast", true);
		}
	}
	
	/// <summary>
	/// Clears scientist tint and sprinting, stops both treadmill effects, restores the TV and door,
	/// and stops the treadmill sound after base.Reset.
	/// </summary>
	public override void Reset()
	{
		if(m_scientistAnimation && m_scientistAnimation.state != null)
		{
			m_scientistAnimation.Reset();
			m_scientistAnimation.state.SetAnimation(0, SCIENTIST_ANIMATION_IDLE, false);
			m_scientistAnimation.skeleton.r = 1.0f;
			m_scientistAnimation.skeleton.g = 1.0f;
			m_scientistAnimation.skeleton.b = 1.0f;
		}
		
		m_allowSprint = false;
		
		ResetTreadmillVFX();
		
		ResetTV();
		
		if(m_transformDoor && m_transformDoor.state != null)
		{
			m_transformDoor.state.SetAnimation(0, TRANSFORM_DOOR_ANIMATION_IDLE, false);
		}
		
		base.Reset();
		
		if(m_soundTreadmillPlayer)
		{
			m_soundTreadmillPlayer.Stop();
		}
	}
	
	private void ResetTV()
	{
		if(m_tvAnimator)
		{
			m_tvAnimator.Play(TV_ANIMATION_IDLE);
			m_tvAnimator.gameObject.SetActive(true);
		}
		
		if(m_tvBroken)
		{
			m_tvBroken.SetActive(false);
		}

		if(m_tvPointerAnimator)
		{
			m_tvPointerAnimator.Play(TV_POINTER_ANIMATION_IDLE);
		}

		if(m_tvVFXAnimator)
		{
			m_tvVFXAnimator.Play(TV_VFX_ANIMATION_IDLE);
			m_tvVFXAnimator.gameObject.SetActive(false);
		}
		
		if(m_tvBannerShadows != null)
		{
			// Every banner shadow is hidden. OnTVAnimationEnd turns the chosen ones back on.
			for(int i = 0; i < m_tvBannerShadows.Length; ++ i)
			{
				m_tvBannerShadows[i].SetActive(false);
			}
		}

		if(m_tvText_1)
		{
			m_tvText_1.SetActive(false);
		}
		
		if(m_tvText_2)
		{
			m_tvText_2.SetActive(false);
		}
	}
	
	private void ResetTreadmillVFX()
	{
		if(m_treadmillSmokeVFX)
		{
			m_treadmillSmokeVFX.Stop();
		}
		
		if(m_treadmillFireVFX)
		{
			m_treadmillFireVFX.Stop();
		}
	}
	
	public override int GetRoomID()
	{
		// Returns -1 for this room instead of a real room ID.
		return -1;
	}
	
	/// <summary>
	/// Called by name through Invoke in OnTVAnimationEnd. It moves the jump effect back under the
	/// room and stops it.
	/// </summary>
	private void InvokeResetJumpFX(){
		if(jumpFX != null)
		{
			jumpFX.transform.parent = transform  ;
			jumpFX.Stop();
		}
	}
}
