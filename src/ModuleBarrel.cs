/*
 * Barrel types that move back and forth while in play. RotateWhenEnterBarrel swings through
 * m_rotateAngle degrees with a pause at each end. RotateMoveWhenEnterBarrel adds travel up and
 * down between two set heights. MoveWhenEnterBarrel only travels up and down, and not while
 * auto-launch is on. BrokenBarrel moves until it is loaded and then breaks, dropping the character
 * into a death animation. When m_isMovingWithinCharacter is set, the first three stay still until
 * a character is loaded.
 */
using UnityEngine;

public class RotateWhenEnterBarrel : Barrel
{
	public enum eRotateDirection
	{
		kClockwise,
		kCounterClockwise,
	}

	/// <summary>
	/// Starts as kClockwise, the first enum value, unless SetRotateDirection is called.
	/// </summary>
	private eRotateDirection m_curRotateDirection;
	/// <summary>
	/// Degrees turned in the current sweep; reset to zero at each end.
	/// </summary>
	public float m_curRotateAngle;

	public float m_rotateAngle = 180.0f;
	public float m_rotateSpeed = 180.0f;

	/// <summary>
	/// Pause in seconds at each end before the direction flips.
	/// </summary>
	public float kWaittingTimeToChangeRotateDirection = 0.25f;
	private float m_curWaittingTimeToChangeRotateDirection = 0.0f;
	private bool m_needToChangeRotateDirection = false;

	public void SetRotateDirection( eRotateDirection direction )
	{
		this.m_curRotateDirection = direction;
	}
	

	/// <summary>
	/// The base update runs first. When m_isMovingWithinCharacter is set, rotation waits for a
	/// loaded character; otherwise it runs every frame.
	/// </summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();

		if( m_isMovingWithinCharacter)
		{
			if( !IsLoaded() )
			{
				return;
			}
		}
		UpdateRotating();
	}

	/// <summary>
	/// Each direction has two phases: rotate until the sweep angle is reached, then count down the
	/// pause and flip. Clockwise turns by a negative z angle. Example: angle 180 and speed 180 give
	/// a one-second sweep followed by a 0.25 s pause.
	/// </summary>
	private void UpdateRotating()
	{
		switch (m_curRotateDirection) 
		{
		case eRotateDirection.kClockwise:
			{
				if (!this.m_needToChangeRotateDirection) {
					float rotateValue = m_rotateSpeed * Time.deltaTime;
					this.transform.Rotate (0.0f, 0.0f, -rotateValue);
					m_curRotateAngle += rotateValue;

					// The overshoot of the last frame is dropped, not carried over, so a sweep can
					// pass m_rotateAngle by up to one frame's step.
					if (m_curRotateAngle >= m_rotateAngle) {
						m_curRotateAngle = 0.0f;
						m_curWaittingTimeToChangeRotateDirection = kWaittingTimeToChangeRotateDirection;
						m_needToChangeRotateDirection = true;
					}
				} else {
					m_curWaittingTimeToChangeRotateDirection -= Time.deltaTime;
					if (m_curWaittingTimeToChangeRotateDirection <= 0.0f) {
						m_curRotateDirection = eRotateDirection.kCounterClockwise;
						m_needToChangeRotateDirection = false;
					}
				}

			}
			break;

		case eRotateDirection.kCounterClockwise:
			{
				if (!this.m_needToChangeRotateDirection) {
					float rotateValue = m_rotateSpeed * Time.deltaTime;
					this.transform.Rotate (0.0f, 0.0f, rotateValue);
					m_curRotateAngle += rotateValue;
					
					if (m_curRotateAngle >= m_rotateAngle) {
						m_curRotateAngle = 0.0f;
						m_curWaittingTimeToChangeRotateDirection = kWaittingTimeToChangeRotateDirection;
						m_needToChangeRotateDirection = true;
					}
				} else {
					m_curWaittingTimeToChangeRotateDirection -= Time.deltaTime;
					if (m_curWaittingTimeToChangeRotateDirection <= 0.0f) {
						m_curRotateDirection = eRotateDirection.kClockwise;
						m_needToChangeRotateDirection = false;
					}
				}

			}
			break;
		}
	}
}

public class RotateMoveWhenEnterBarrel : RotateWhenEnterBarrel
{
	public enum eMoveDirection
	{
		kUp,
		kDown,
	}
	/// <summary>
	/// Starts as kUp unless SetMoveDirection is called.
	/// </summary>
	private eMoveDirection m_curMoveDirection;

	public float m_moveSpeed = 2.0f;

	/// <summary>
	/// Both stay at zero until SetMoveCondition; only their y values are used.
	/// </summary>
	private Vector3 m_bottomPos = Vector3.zero;
	private Vector3 m_topPos = Vector3.zero;

	public float kWaittingTimeToChangeMoveDirection = 0.25f;
	private float m_curWaittingTimeToChangeMoveDirection = 0.0f;
	private bool m_needToChangeMoveDirection = false;
	
	
	public void SetMoveDirection( eMoveDirection direction )
	{
		this.m_curMoveDirection = direction;
	}

	public void SetMoveCondition( Vector3 bottomPos, Vector3 topPos )
	{
		this.m_bottomPos = bottomPos;
		this.m_topPos = topPos;
	}

	/// <summary>
	/// base.OnUpdate has already rotated this frame; the vertical move follows under the same
	/// loaded check, so both motions happen together.
	/// </summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();

		if( m_isMovingWithinCharacter)
		{
			if( !IsLoaded() )
			{
				return;
			}
		}

		UpdateMoving();
	}

	/// <summary>
	/// Moves up until y reaches the top, pauses, then moves down until y reaches the bottom, and
	/// repeats. Example: speed 2, bottom 0 and top 3 take 1.5 s each way plus a 0.25 s pause.
	/// </summary>
	private void UpdateMoving()
	{
		switch (m_curMoveDirection) 
		{
		case eMoveDirection.kUp:
			{
				if (!this.m_needToChangeMoveDirection) {
					this.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y + m_moveSpeed * Time.deltaTime, this.transform.position.z);

					// The position is not clamped, so the barrel can end up to one frame's step
					// past the top or bottom.
					if (this.transform.position.y >= this.m_topPos.y) {
						m_curWaittingTimeToChangeMoveDirection = kWaittingTimeToChangeMoveDirection;
						m_needToChangeMoveDirection = true;
					}
				} else {
					m_curWaittingTimeToChangeMoveDirection -= Time.deltaTime;
					if (m_curWaittingTimeToChangeMoveDirection <= 0.0f) {
						m_curMoveDirection = eMoveDirection.kDown;
						m_needToChangeMoveDirection = false;
					}
				}

			}
			break;

		case eMoveDirection.kDown:
			{
				if (!this.m_needToChangeMoveDirection) {
					this.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y - m_moveSpeed * Time.deltaTime, this.transform.position.z);
					
					if (this.transform.position.y <= this.m_bottomPos.y) {
						m_curWaittingTimeToChangeMoveDirection = kWaittingTimeToChangeMoveDirection;
						m_needToChangeMoveDirection = true;
					}
				} else {
					m_curWaittingTimeToChangeMoveDirection -= Time.deltaTime;
					if (m_curWaittingTimeToChangeMoveDirection <= 0.0f) {
						m_curMoveDirection = eMoveDirection.kUp;
						m_needToChangeMoveDirection = false;
					}
				}

			}
			break;
		}
	}
}


/// <summary>
/// Vertical-only barrel with the same move-pause-reverse cycle as the rotate-and-move type, but it
/// also stops while auto-launch is on.
/// </summary>
public class MoveWhenEnterBarrel : Barrel
{
	public enum eMoveDirection
	{
		kUp,
		kDown,
	}
	private eMoveDirection m_curMoveDirection;

	public float m_moveSpeed = 2.0f;

	private Vector3 m_bottomPos = Vector3.zero;
	private Vector3 m_topPos = Vector3.zero;

	public float kWaittingTimeToChangeMoveDirection = 0.25f;
	private float m_curWaittingTimeToChangeMoveDirection = 0.0f;
	private bool m_needToChangeMoveDirection = false;


	public void SetMoveDirection( eMoveDirection direction )
	{
		this.m_curMoveDirection = direction;
	}
	
	public void SetMoveCondition( Vector3 bottomPos, Vector3 topPos )
	{
		this.m_bottomPos = bottomPos;
		this.m_topPos = topPos;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if( m_isMovingWithinCharacter)
		{
			if( !IsLoaded() )
			{
				return;
			}
		}

		// No vertical motion while IsAutoLaunch returns true.
		if( !IsAutoLaunch() )
		{
			UpdateMoving();
		}
	}

	/// <summary>
	/// Protected so BrokenBarrel can drive the movement without going through this class's
	/// OnUpdate.
	/// </summary>
	protected void UpdateMoving()
	{
		switch (m_curMoveDirection) 
		{
		case eMoveDirection.kUp:
			{
				if (!this.m_needToChangeMoveDirection) {
					this.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y + m_moveSpeed * Time.deltaTime, this.transform.position.z);

					if (this.transform.position.y >= this.m_topPos.y) {
						m_curWaittingTimeToChangeMoveDirection = kWaittingTimeToChangeMoveDirection;
						m_needToChangeMoveDirection = true;
					}
				} else {
					m_curWaittingTimeToChangeMoveDirection -= Time.deltaTime;
					if (m_curWaittingTimeToChangeMoveDirection <= 0.0f) {
						m_curMoveDirection = eMoveDirection.kDown;
						m_needToChangeMoveDirection = false;
					}
				}
				
			}
			break;
			
		case eMoveDirection.kDown:
			{
				if (!this.m_needToChangeMoveDirection) {
					this.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y - m_moveSpeed * Time.deltaTime, this.transform.position.z);
					
					if (this.transform.position.y <= this.m_bottomPos.y) {
						m_curWaittingTimeToChangeMoveDirection = kWaittingTimeToChangeMoveDirection;
						m_needToChangeMoveDirection = true;
					}
				} else {
					m_curWaittingTimeToChangeMoveDirection -= Time.deltaTime;
					if (m_curWaittingTimeToChangeMoveDirection <= 0.0f) {
						m_curMoveDirection = eMoveDirection.kUp;
						m_needToChangeMoveDirection = false;
					}
				}
				
			}
			break;
		}
	}
}

public class BrokenBarrel : MoveWhenEnterBarrel
{
    [SerializeField]
    AudioClip m_brokenSound;

	/// <summary>
	/// Replaces the whole parent update without calling base. Once loaded it breaks; before that it
	/// moves only while m_isMovingWithinCharacter is false.
	/// </summary>
	protected override void OnUpdate()
	{
		if (IsLoaded ()) {
			SelfDestruct();
		} else {
			if( !m_isMovingWithinCharacter )
			{
				UpdateMoving ();
			}
		}
	}

    /// <summary>
    /// Returns the character to the scene: unparents it, resets rotation and scale to the stored
    /// original, turns physics back on with gravity 2, plays the break sound and sets the death
    /// animation.
    /// </summary>
    void SelfDestruct()
    {
        // Nothing happens when no character is held.
        if (m_character == null)
        {
            return;
        }

        m_character.transform.parent = null;
        m_character.transform.localEulerAngles = Vector3.zero;
        m_character.transform.localScale = new Vector3(m_characterOrigScale, m_characterOrigScale, m_characterOrigScale);
        m_character.ShowShadow(true);

        Rigidbody2D rbd = m_character.GetComponent<Rigidbody2D>();
        if (rbd)
        {
            rbd.isKinematic = false;
            m_character.SetGravityScale(2.0f);
        }

        SingletonBehaviour<AudioManager>.Instance().Play(m_brokenSound, transform.position);

        m_character.gameObject.SetActive(true);
        m_character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
        m_character.SetAnimation("death", true);

        // Deactivating the barrel stops its updates, so the break runs once per load.
        gameObject.SetActive(false);

        // The effect is placed at the barrel and destroyed after its particle system's duration.
        GameObject launchVFX = (GameObject)Instantiate(prefabLaunchVFX);
        launchVFX.transform.position = this.gameObject.transform.position;
        ParticleSystem pSystem = launchVFX.GetComponentInChildren<ParticleSystem>();
        pSystem.Play();

        // Cleared so the barrel no longer holds the released character.
        m_character = null;

        Destroy(launchVFX, pSystem.duration);
	}
}
