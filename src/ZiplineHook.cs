/*
 * Carries a character along a zipline and also kills other riders it touches. Lock parents the
 * character under the hook and freezes its physics, and Move stores the destination and a
 * callback. Update then slides the hook toward that destination each frame while locked, keeps the
 * character's hat on the tail, and calls the callback once the hook arrives. A hook carrying the
 * player moves at once, while others wait until the player is within 14 units horizontally.
 * BoostSpeed raises speed by 1.3 times for 3.5 seconds, and Unlock releases the character, either
 * handing the hook to it or dropping both.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class ZiplineHook : Killer
{
	/// <summary>
	/// Called from Update with this hook and the carried character object once the destination is
	/// reached.
	/// </summary>
	public delegate void OnMoveEnd(ZiplineHook hook, GameObject target);

	[SerializeField]
	private GameObject m_head;
	[SerializeField]
	private GameObject m_tail;

	private Transform m_transform;
	private Transform m_tailTransform;
	/// <summary>
	/// Speed without boost; m_speed is the value Update actually moves by.
	/// </summary>
	private float m_origSpeed;
	private float m_speed;
	private Vector3 m_to = Vector3.zero;

	private GameObject m_characterObject;
	private Transform m_characterTransform;
	private CharacterBase m_character;
	private Vector3 m_characterNewPos = Vector3.zero;

	private OnMoveEnd m_onMoveEnd;

	/// <summary>
	/// Set by Lock and cleared by Unlock; while it is false, Update does nothing beyond running the
	/// boost timer.
	/// </summary>
	private bool m_isLockedToZipline;

	public ParticleSystem m_vfx, m_boostVfx;

	[SerializeField]
	private AudioClip m_soundOnZipLine, m_soundHookOnZip;
	[SerializeField]
	private AudioSource m_soundOnZipLinePlayer;
	[SerializeField]
	private AudioClip m_soundBoost, m_soundBoostBurst;

	[SerializeField]
	private Animator m_indicatorAnim;
	private const string ANIM_INDICATOR_UP = "ZiplineUp";
	private const string ANIM_INDICATOR_DOWN = "ZiplineDown";
	private const string ANIM_INDICATOR_IDLE = "ZiplineArrow";

	private Zipline m_lastZipline;

	// Power up
	private bool m_isSpeedBoosted;
	private float m_speedBoostTimer;
	const float SPEED_BOOST_DURATION = 3.5f;
	const float SPEED_BOOST_MULTIPLIER = 1.3f;

	// Moving
	private bool m_isMoving;
	/// <summary>
	/// Horizontal distance to the player within which a hook that is not carrying the player starts
	/// moving.
	/// </summary>
	const float DIST_START_MOVING = 14f;
	private bool m_isHookingPlayer;
	private bool m_isGoingDownOnDetach;

	/// <summary>
	/// Caches transforms and stops both particle systems so they start only from Lock and
	/// BoostSpeed; m_tail and both effects must be assigned.
	/// </summary>
	void Awake()
	{
		m_transform = this.transform;
		m_tailTransform = m_tail.transform;
		m_lastZipline = null;

		m_isMoving = false;
		m_isHookingPlayer = false;

		m_boostVfx.Stop();
        m_vfx.Stop();
	}

	public Zipline GetLastZipline()
    {
		return m_lastZipline;
    }

	public bool IsMoving
	{
		get { return m_isMoving; }
	}

	public Vector3 GetHeadPosition()
	{
		return m_head.transform.position;
	}

	/// <summary>
	/// Offsets are measured from the head or tail to this object's position, so adding one to a
	/// head or tail position gives the hook's own position.
	/// </summary>
	public float GetHeadOffsetX()
	{
		return m_transform.position.x - m_head.transform.position.x;
	}

	public float GetHeadOffsetY()
	{
		return m_transform.position.y - m_head.transform.position.y;
	}

	public float GetTailOffsetX()
	{
		return m_transform.position.x - m_tailTransform.position.x;
	}

	public float GetTailOffsetY()
	{
		return m_transform.position.y - m_tailTransform.position.y;
	}

	/// <summary>
	/// Parents the character under the hook and makes its body kinematic with zero velocity, so
	/// physics cannot pull it off while Update moves the hook. target must carry CharacterBase.
	/// </summary>
	public void Lock(GameObject target, Zipline givenZipline)
	{
		m_isLockedToZipline = true;
		m_characterObject = target;
		m_characterTransform = m_characterObject.transform;
		m_characterTransform.SetParent(this.transform);
		m_character = m_characterObject.GetComponent<CharacterBase>();
		m_lastZipline = givenZipline;
		m_character.CRigidbody.isKinematic = true;
		m_character.CRigidbody.velocity = Vector2.zero;
		m_vfx.Play();
	}

	/// <summary>
	/// Places the character so its hat lands on the tail, using the character position minus the
	/// hat position as the offset. Example: a character at (3,2) with its hat at (3,3.5) gives an
	/// offset of (0,-1.5); with the tail at (10,8) the character goes to (10,6.5). z is taken from
	/// the tail.
	/// </summary>
	private void AdjustPosition()
	{
		float offsetX = 0f;
		float offsetY = 0f;

		if (m_character)
		{
			Vector2 hat = m_character.GetHatPosition();
			offsetX = m_characterTransform.position.x - hat.x;
			offsetY = m_characterTransform.position.y - hat.y;
		}

		m_characterNewPos.x = m_tailTransform.position.x + offsetX;
		m_characterNewPos.y = m_tailTransform.position.y + offsetY;
		m_characterNewPos.z = m_tailTransform.position.z;
		m_characterTransform.position = m_characterNewPos;
	}

	/// <summary>
	/// In both cases the character is unparented and gets physics back. With detachFromCharacter
	/// false, the hook becomes a child of the character and keeps its references. With true, the
	/// hook is unparented, forgets the character and stops the ride sound. Nothing happens when no
	/// character is held.
	/// </summary>
	public void Unlock(bool detachFromCharacter)
	{
		if (m_characterObject)
		{
			m_characterObject.transform.SetParent(null);
			m_character.CRigidbody.isKinematic = false;
			if (detachFromCharacter)
			{
				m_soundOnZipLinePlayer.Stop();
				this.transform.SetParent(null);
				m_characterObject = null;
				m_character = null;
			}
			else
			{
				this.transform.SetParent(m_characterObject.transform);
			}
            m_vfx.Stop();
			HideDirectionIndicator();
			m_isLockedToZipline = false;
		}
	}

	public bool IsLockedToZipline()
	{
		if (m_characterObject == null)
		{
			return false;
		}

		// Counts as locked only while the flag is set and the character's hat is under 1.5 units
		// from the tail.
		float distOfPasserby = Vector3.Distance(m_character.GetHatPosition(), m_tailTransform.position);
		return (m_isLockedToZipline && distOfPasserby < 1.5f);
	}

	/// <summary>
	/// Only stores the target and the callback; the motion happens in Update after Lock.
	/// </summary>
	public void Move(Vector3 from, Vector3 to, OnMoveEnd onMoveEnd)
	{
		m_to = to;
		m_onMoveEnd = onMoveEnd;
	}

	/// <summary>
	/// A boost in effect is kept: with the boost on, SetSpeed(10) gives a speed of 13, and 10 is
	/// stored for when the boost ends.
	/// </summary>
	public void SetSpeed(float givenSpeed)
	{
		m_origSpeed = m_speed = givenSpeed;
		if (m_isSpeedBoosted)
		{
			m_speed = m_origSpeed * SPEED_BOOST_MULTIPLIER;
		}
	}

	/// <summary>
	/// Hooking the player makes the hook move at once; otherwise Update waits for the player to
	/// come within DIST_START_MOVING.
	/// </summary>
	public void SetPlayer(CharacterBase givenPlayer, bool isHookingPlayer)
	{
		m_isHookingPlayer = isHookingPlayer;
		m_isMoving = m_isHookingPlayer;
	}

	public void BoostSpeed()
	{
		CameraFollow.Shake(CameraFollow.eShakeType.SHAKE_TYPE_GET_OUT_OF_GLASS);
		SingletonBehaviour<AudioManager>.Instance().Play(m_soundBoostBurst, this.transform);
		// Calling again during a boost restarts the 3.5 second timer from the stored base speed,
		// so boosts do not stack.
		m_speed = m_origSpeed * SPEED_BOOST_MULTIPLIER;
		m_isSpeedBoosted = true;
		m_speedBoostTimer = SPEED_BOOST_DURATION;
		m_boostVfx.Play();
		RefreshOnZiplineSound();
	}

	void Update()
	{
		if( m_isSpeedBoosted)
		{
			m_speedBoostTimer -= Time.deltaTime;
			if( m_speedBoostTimer <= 0f)
			{
				m_isSpeedBoosted = false;
				m_boostVfx.Stop();
				// Restores the stored base speed once the timer runs out.
				SetSpeed(m_origSpeed);
				RefreshOnZiplineSound();
			}
		}

		if (!m_isLockedToZipline)
		{
			return;
		}
		CharacterBase c = SingletonBehaviour<GameController>.Instance().GetCharacter();
		if (c == null)
		{
			return;
		}
		if (!m_isHookingPlayer && !m_isMoving && c != null)
		{
			float distFromCharacter = Mathf.Abs(this.transform.position.x - c.gameObject.transform.position.x);
			if (distFromCharacter <= DIST_START_MOVING)
			{
				m_isMoving = true;
			}
			else
			{
				return;
			}
		}

		m_transform.position = Vector3.MoveTowards(m_transform.position, m_to, m_speed * Time.deltaTime);
		// Arrival needs both coordinates at or past the target; MoveTowards stops exactly on m_to,
		// so reaching it always counts. After arrival the speed is zero, and while the hook stays
		// locked the callback runs again each frame until something unlocks it.
		bool isArrived = m_transform.position.x >= m_to.x && m_transform.position.y >= m_to.y;
		if (isArrived)
		{
			m_speed = 0f;
			if (m_onMoveEnd != null)
			{
				m_onMoveEnd(this, m_characterObject);
			}

		}
		else
		{
			AdjustPosition();
		}
	}

	/// <summary>
	/// Only reacts while carrying a character, when this hook is not tagged Player and the tour
	/// room has started, and the other collider must be a non-player hook or a Player-tagged
	/// object. The base kill check runs first. Then the held character is always released and
	/// handed to the tour room's death state, whatever the base check decided.
	/// </summary>
	public override void OnTriggerEnter2D(Collider2D other)
	{
		if (m_characterObject == null)
		{
			return;
		}

		// ride the zipline will also collide with another zipline
		// but it is not what we want
		if (this.tag == "Player")
		{
			return;
		}

		if (!ZiplineTourRoom.IsStarted())
		{
			return;
		}
		ZiplineHook otherHook = other.gameObject.GetComponent<ZiplineHook>();
		if (otherHook == null && other.tag != "Player")
		{
			return;
		}
		if (otherHook != null && otherHook.CompareTag("Player"))
		{
			return;
		}

		base.OnTriggerEnter2D(other);
		CharacterBase character = m_characterObject.GetComponent<CharacterBase>();
		if (character)
		{
			Unlock(false);
			ZiplineTourRoom.SetStateOnZiplineDeath(character);
		}
	}

	// when hook is connected to zip line
	public void OnAutoHookOnZipLine()
	{
		// audio
		if (m_isHookingPlayer)
		{
			SingletonBehaviour<AudioManager>.Instance().Play(m_soundHookOnZip, this.transform);
			RefreshOnZiplineSound();
		}
	}

	/// <summary>
	/// Picks the boost loop or the normal loop by the current boost flag and restarts it, so it is
	/// called again whenever a boost starts or ends.
	/// </summary>
	public void RefreshOnZiplineSound()
	{
		if (m_isSpeedBoosted)
		{
			m_soundOnZipLinePlayer.clip = m_soundBoost;
		}
		else
		{
			m_soundOnZipLinePlayer.clip = m_soundOnZipLine;
		}
		m_soundOnZipLinePlayer.loop = true;
		m_soundOnZipLinePlayer.Play();
	}

	/// <summary>
	/// The direction comes from SetIsGoingDownOnDetach, which has to be called first for the down
	/// animation to be picked.
	/// </summary>
	public void ShowDirectionIndicator()
	{
		if (m_indicatorAnim)
		{
			if(m_isGoingDownOnDetach)
            {
				m_indicatorAnim.Play(ANIM_INDICATOR_DOWN);
			}
            else
            {
				m_indicatorAnim.Play(ANIM_INDICATOR_UP);
			}
		}
	}

	public void HideDirectionIndicator()
	{
		if (m_indicatorAnim)
		{
			m_indicatorAnim.Play(ANIM_INDICATOR_IDLE);
		}
	}

	/// <summary>
	/// A boosted ride keeps its loop playing after detaching.
	/// </summary>
	public void OnDetachZipline()
	{
		if (m_soundOnZipLinePlayer && !m_isSpeedBoosted)
		{
			m_soundOnZipLinePlayer.Pause();
		}
	}

	public void SetIsGoingDownOnDetach(bool givenBool)
    {
		m_isGoingDownOnDetach = givenBool;
	}
}
