/*
 * Adds a hands particle effect, a music switch and a handstand state to the killer-eating skill.
 * OnLaunch spawns the hands effect under this object in a stopped state and caches the base
 * effect's particle system. If m_bgmSwitch is set, it also swaps the room music and pauses the
 * global AudioSource; EndVfx undoes all of this. Handstand and Stand work only while launched.
 * They flip m_handstand and show or hide the hands effect. Show starts a countdown that Update
 * runs down, and the effect is hidden when it expires. In room 11, the eaten food's parent object
 * is destroyed.
 */
using UnityEngine;

public class SkillEatDust : SkillEffectKiller
{
	protected ParticleSystem m_vfxParticle = null;
	/// <summary>
	/// True while the hands effect plays; Update counts down only while it is set.
	/// </summary>
	protected bool m_showCrazyFire = false;
	[SerializeField]
	private GameObject m_vfxHandstand = null;
	protected GameObject m_vfxHands = null;
	protected bool m_handstand = false;
	protected ParticleSystem m_vfxHandsParticle = null;
	[SerializeField]
	private AudioClip m_bgmSwitch = null;

	public float m_vfxScaleTime = 1.0f;
	public float m_rotateTime = 0.5f;

	[SerializeField]
	private string m_floatAnimation= "skill1";
	[SerializeField]
	private string m_fallAnimation= "skill2";

	/// <summary>
	/// -1 means no countdown is running; Show sets it to m_vfxScaleTime.
	/// </summary>
	protected float m_vfxScaleTimer = -1.0f;
	protected float m_vfxScaleRatio = 2.0f;
	public string FloatAnimation
	{
		get{return m_floatAnimation;}
	}
	public string FallAnimation
	{
		get{return m_fallAnimation;}
	}
	//--------------------------
	protected override void OnLaunch()
	{
		base.OnLaunch();

		//player's hand
		if(m_vfxHandstand)
		{
			m_vfxHands = GameObject.Instantiate(m_vfxHandstand) as GameObject;
			if(m_vfxHands != null)
			{
				m_vfxHands.transform.SetParent(this.transform);
				m_vfxHands.transform.localScale = Vector3.one;
				m_vfxHands.transform.localPosition = Vector3.up;
				m_vfxHandsParticle = m_vfxHands.GetComponent<ParticleSystem>();
				// Kept stopped so it plays only once Handstand calls Show.
				m_vfxHandsParticle.Stop();
			}
		}

		//attach vfx to monster
		if (m_vfxInstance)
		{
			m_vfxParticle = m_vfxInstance.GetComponent<ParticleSystem>();
		}

		if (m_bgmSwitch != null)
		{
			Room activeRoom = Helper.GetGameController().GetActiveRoom();
			if (activeRoom)
			{
				activeRoom.ChangeMusic(m_bgmSwitch);
			}

			GameObject gameData = Singleton<GameManager>.Instance().GetGlobal();
			if (gameData)
			{
				AudioSource audioSource = gameData.GetComponent<AudioSource>();

				// Paused only if it is playing; EndVfx later unpauses it.
				if (audioSource && audioSource.isPlaying) 
				{	
					audioSource.Pause();
				}
			}		
		}
	}

	protected override void OnEffect( GameObject food)
	{
		base.OnEffect(food);

		Room activeRoom = Helper.GetGameController().GetActiveRoom();
		if (activeRoom != null)
		{
			int roomID = activeRoom.GetRoomID();

			// Room 11 removes the food's parent object, not just the food.
			if (roomID == 11)
			{
				Destroy(food.transform.parent.gameObject);
			}
		} 
	}

	protected override void EndVfx()
	{
		// Cleanup and music restore run only while m_scaleNormal is false.
		if (!m_scaleNormal)
		{
			if(m_vfxHands != null)
			{
				Destroy(m_vfxHands);
				m_vfxHands = null;
			}

			base.EndVfx();

			//convert background music to normal
			if (m_bgmSwitch != null)
			{
				Room activeRoom = Helper.GetGameController().GetActiveRoom();
				if (activeRoom)
				{
					activeRoom.PlayMusic();
				}

				GameObject gameData = Singleton<GameManager>.Instance().GetGlobal();
				if (gameData)
				{
					AudioSource audioSource = gameData.GetComponent<AudioSource>();
					
					if (audioSource) 
					{	
						audioSource.UnPause();
					}
				}		
			}
		}
	}
	protected override void CreateVfxBG( float scaleRatio, Transform trans = null)
	{
		base.CreateVfxBG(scaleRatio, trans);
		if(m_emotionIcon!= null)
		{
			Vector3 iconPos = m_emotionIcon.gameObject.transform.position;
			// Moves the icon 0.5 units right and 1.5 units down from where the base placed it.
			iconPos.x += 0.5f;
			iconPos.y -= 1.5f;
			m_emotionIcon.gameObject.transform.position = iconPos;
		}
	}
	private void Show()
	{
		if (m_vfxParticle && m_vfxHandsParticle)
		{
			// If the effect is already showing, only the timer restarts, which extends the
			// display.
			if(m_showCrazyFire)
			{
				m_vfxScaleTimer = m_vfxScaleTime;
			}
			else
			{
				m_vfxHandsParticle.Play();
				m_vfxScaleTimer = m_vfxScaleTime;
				m_showCrazyFire = true;
			}
		}
	}
	private void Hide()
	{
		if (m_vfxParticle && m_vfxHandsParticle && m_showCrazyFire)
		{
			m_showCrazyFire = false;
			m_vfxHandsParticle.Stop();
		}
	}
	protected override void Update()
	{
		base.Update();
		
		if(m_isLaunch)
		{
			if (m_showCrazyFire) 
			{
				// With m_vfxScaleTime 1.0, the effect stops about one second after Show.
				// m_handstand stays true, so Handstand cannot replay it until Stand is called.
				m_vfxScaleTimer -= Time.deltaTime;
				if (m_vfxScaleTimer < 0.0f)
				{
					Hide();
				}
			} 
		
		}
	}
	private void FreshStandAnimation()
	{
		// Proceeds only while the host is in STATE_FALL.
		if(m_host && m_host.GetState()!=CharacterBase.eCharacterState.STATE_FALL)
			return;
		float angle = m_host.transform.localRotation.eulerAngles.z;
	
		// Euler z reads 0 to 360, so -180 reads as 180 and -90 as 270. With m_rotateTime 0.5, the
		// host turns 180 degrees per second until it leaves the range, then snaps.
		if(m_handstand)
		{
			if(angle >180.0f && angle <= 270.0f)
			{
				m_host.transform.Rotate(new Vector3(0,0,-90/m_rotateTime*Time.deltaTime));
			}
			else
			{
				m_host.transform.localRotation = Quaternion.Euler(0,0,-180);
			}
		}
		else
		{
			if(angle >=180.0f && angle < 270.0f)
			{
				m_host.transform.Rotate(new Vector3(0,0,90/m_rotateTime*Time.deltaTime));
			}
			else
			{
				m_host.transform.localRotation = Quaternion.Euler(0,0,-90);
			}
		}
	}
	public void Handstand()
	{
		if (!m_isLaunch)
			return;

		// Repeat calls are ignored, so Show is not retriggered while standing on hands.
		if (m_handstand)
			return;

		m_handstand = true;
		Show();
	}

	public void Stand()
	{
		if (!m_isLaunch)
			return;
		
		if (!m_handstand)
			return;
		
		m_handstand = false;
		Hide();
	}
}
