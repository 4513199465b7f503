/*
 * Carries a caught player along a list of path points. A collision with a Player-tagged character
 * parents it to the inner circle and starts a loading phase that winds off an initial angle.
 * Update then moves the ball point by point, speeding up on downhill legs and slowing on uphill
 * ones while the inner circle spins the rider over. When the rider lines up near the travel line
 * it panics: animation, a paused-and-resumed sound, a player event and possibly a mission event.
 * OnTouch winds the circle back, and when the path runs out the character is released and launched
 * until Reset rearms the ball.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CircusBall : SpineBehaviour, Resettable
{

    /// <summary>
    /// Idle until a character is caught, Loading while the initial angle is wound off, then Moving
    /// along the path.
    /// </summary>
    private enum eState : int
    {
        kIdle = 0,
        kLoading,
        kMoving,
    };

    /// <summary>
    /// Slope of the current leg, chosen when a path point is passed; drives the per-frame speed and
    /// rotation changes.
    /// </summary>
    private enum eMoveStyle : int
    {
        kNone = 0,
        kDown,
        kUp,
    };

    public delegate void OnCatchCharacterCallback();
    /// <summary>
    /// Raised from OnCollisionEnter2D after the character is attached and the ball has switched to
    /// loading.
    /// </summary>
    public event OnCatchCharacterCallback onCatchCharacter;

    [SerializeField]
    private float m_initBackwardRotateSpeed = 1.0f;
    [SerializeField]
    private float m_moveSpeed = 5.0f;
    [SerializeField]
    private float m_rotateSpeed = 0.5f;
    [SerializeField]
    private float m_recoveryAngle = 20.0f;
    [SerializeField]
    private float m_recoverySpeed = 2.0f;
    [SerializeField]
    private float m_characterOffsetY = 0.5f;
    [SerializeField]
    private Transform m_innerCircle = null;
    /// <summary>
    /// Slope factors below are applied once per frame while a leg is downhill or uphill; the uphill
    /// ones are floored at a fraction of the base speed.
    /// </summary>
    [SerializeField]
    private float m_downSlopeMoveIncreasePercentPerFrame = 0.1f;
    [SerializeField]
    private float m_downSlopeRotateIncreasePercentPerFrame = 0.1f;
    [SerializeField]
    private float m_upSlopeMoveDecreasePercentPerFrame = 0.05f;
    [SerializeField]
    private float m_upSlopeMoveDecreasedMaxPercent = 0.75f;
    [SerializeField]
    private float m_upSlopeRotateDecreasePercentPerFrame = 0.05f;
    [SerializeField]
    private float m_upSlopeRotateDecreasedMaxPercent = 0.75f;
    /// <summary>
    /// The rider counts as panicking when its angle to the travel direction is within this many
    /// degrees of 0 or of 180.
    /// </summary>
    [SerializeField]
    private float m_scaredAngleToLine = 30.0f;

    private Transform m_transform;

    protected EquipmentAddVfx m_vfxControl;

    private eState m_curState = eState.kIdle;

    private eMoveStyle m_curMoveStyle = eMoveStyle.kNone;

    /// <summary>
    /// Angle of the current leg from the right direction, 0 to 180 degrees; scaled by 90 to weight
    /// the slope changes.
    /// </summary>
    private float m_angleDirectionToRight = 0.0f;

    private CharacterBase m_character = null;
    private CircleCollider2D m_colider = null;
    private GameObject m_speedTrailVFX;

    /// <summary>
    /// Waypoints in travel order; entry 0 is the current target and is removed once the ball
    /// reaches its x.
    /// </summary>
    private List<Transform> m_path = new List<Transform>();

    [SerializeField]
    private Vector3 m_speedTrailVFXOffset = new Vector3(0.5f, 0, 0);

    private float m_curMoveSpeed = 0.0f;
    private float m_curRotateSpeed = 0.0f;
    private float m_curRecoveryAngle = 0.0f;

    /// <summary>
    /// Last rider-to-travel-line angle from UpdateMoving, read through GetAngleUpToLine.
    /// </summary>
    private float m_angleUpToLine = 0.0f;

    /// <summary>
    /// Panic sound is created once per ride and then paused or resumed instead of replayed.
    /// </summary>
    private AudioSource m_AudioPanic = null;

    [SerializeField] private AudioClip m_soundDashBack;

    /// <summary>
    /// Same moving-only condition that OnTouch checks before applying a recovery.
    /// </summary>
    public bool CanRecoveryAngle()
    {
        return m_curState == eState.kMoving;
    }

    /// <summary>
    /// The speed trail is loaded once, parented to the ball and stopped, so it only plays when
    /// OnTouch starts it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_transform = transform;

        m_colider = GetComponent<CircleCollider2D>();

        SetAnimation("ball", true, 0.0f);

        if (m_speedTrailVFX == null)
        {
            m_speedTrailVFX = Helper.LoadVFX("VFX/VFXSpeedTrailCircus", m_transform.position);
            m_speedTrailVFX.transform.SetParent(m_transform);
        }

        m_speedTrailVFX.GetComponent<ParticleSystem>().Stop();

    }

    private void Update()
    {
        switch (m_curState)
        {
            case eState.kIdle:
                break;
            case eState.kLoading:
                UpdateLoading();
                break;
            case eState.kMoving:
                UpdateMoving();
                break;
            default:
                break;
        }
 

        // Checked after the state step in every state, so a dead rider is detached even when the
        // ball is idle.
        if (m_character != null && m_character.IsDead())
        {
            OnCharacterDie();
        }
    }

    private float timeGoal = 0;
    /// <summary>
    /// Reads the mission counter goal each frame for the panic timer, then winds down
    /// m_curRecoveryAngle; once it reaches zero the ball switches to moving. Example:
    /// SetCharacterInitAngle(30) at 60 degrees per second gives about half a second of the death
    /// animation before running.
    /// </summary>
    private void UpdateLoading()
    {

        MissionDataCounter curMissionCounter = MissionManager.Instance.GetCounterById(39);
        if (curMissionCounter != null)
        {
            timeGoal = curMissionCounter.CountGoal;
        }
        else
        {
            timeGoal = 0;
        }
        if (m_curRecoveryAngle > 0.0f)
        {
            float rotateAmount = m_initBackwardRotateSpeed * Time.deltaTime;

            if (rotateAmount > 0)
            {
                m_innerCircle.Rotate(0, 0, rotateAmount);
                m_curRecoveryAngle -= rotateAmount;
            }
            else
            {
                 // Reached only when the wind speed gives no positive step; the angle still counts
                 // down at the recovery speed, without turning the circle, so loading can end.
                 rotateAmount = m_recoverySpeed * Time.deltaTime;
                m_curRecoveryAngle -= rotateAmount;
            }
            if (m_character != null)
                m_character.SetAnimation("death", true);
        }
        else
        {
            m_curState = eState.kMoving;
            if (m_character != null)
                m_character.SetAnimation("run", true);
        }
    }

    /// <summary>
    /// Seconds of continuous panic, counted against timeGoal.
    /// </summary>
    float timespan = 0;
    bool isFastRunning = false;
    /// <summary>
    /// Steers toward m_path[0], switching to the next leg when its x is reached, then updates the
    /// spin and judges whether the rider is panicking.
    /// </summary>
    private void UpdateMoving()
    {

        Transform target = null;


        if (m_path.Count > 0)
        {
            target = m_path[0];

            //update speed
            if (transform.position.x >= target.transform.position.x)
            {

                m_curMoveStyle = eMoveStyle.kNone;

                m_curMoveSpeed = m_moveSpeed;
                m_curRotateSpeed = m_rotateSpeed;

                if (m_path.Count > 1)
                {

                    Transform current = m_path[0];
                    Transform next = m_path[1];

                    Vector3 curPos = current.transform.position;
                    Vector3 nextPos = next.transform.position;
                    Vector2 direction = nextPos - curPos;

                    m_angleDirectionToRight = Vector2.Angle(Vector2.right, direction);

                    m_curMoveStyle = eMoveStyle.kNone;

                    if (nextPos.y < curPos.y)
                    {
                        m_curMoveStyle = eMoveStyle.kDown;
                    }
                    else if (nextPos.y > curPos.y)
                    {
                        m_curMoveStyle = eMoveStyle.kUp;
                    }
                }

                m_path.Remove(target);
            }
            else
            {
                if (m_curMoveStyle == eMoveStyle.kDown)
                {
                    // Example: base speed 5, a 45 degree downhill leg and factor 0.1 add 5 * 0.5 *
                    // 0.1 = 0.25 per frame, with no upper cap.
                    m_curMoveSpeed += (m_moveSpeed * (m_angleDirectionToRight / 90.0f) * m_downSlopeMoveIncreasePercentPerFrame);
                }
                else if (m_curMoveStyle == eMoveStyle.kUp)
                {
                    // Uphill with factor 0.05 removes 0.125 per frame until the floor 5 * 0.75 =
                    // 3.75.
                    m_curMoveSpeed -= (m_moveSpeed * (m_angleDirectionToRight / 90.0f) * m_upSlopeMoveDecreasePercentPerFrame);

                    float minSpeed = m_moveSpeed * m_upSlopeMoveDecreasedMaxPercent;
                    if (m_curMoveSpeed <= minSpeed)
                    {
                        m_curMoveSpeed = minSpeed;
                    }
                }

                // MoveTowards stops at the target and never overshoots, so the x check above is
                // met on arrival.
                m_transform.position = Vector3.MoveTowards(m_transform.position, target.transform.position, m_curMoveSpeed * Time.deltaTime);
            }
        }

        // An empty path ends the ride, including when SetPath gave an empty list.
        if (m_path.Count <= 0)
        {
            StopMove();
            MoveEnd();
            return;
        }

        //update rotate
        if (m_curMoveStyle == eMoveStyle.kDown)
        {
            m_curRotateSpeed += (m_rotateSpeed * (m_angleDirectionToRight / 90.0f) * m_downSlopeRotateIncreasePercentPerFrame);
        }
        else if (m_curMoveStyle == eMoveStyle.kUp)
        {
            m_curRotateSpeed -= (m_rotateSpeed * (m_angleDirectionToRight / 90.0f) * m_upSlopeRotateDecreasePercentPerFrame);

            float minSpeed = m_rotateSpeed * m_upSlopeRotateDecreasedMaxPercent;
            if (m_curRotateSpeed <= minSpeed)
            {
                m_curRotateSpeed = minSpeed;
            }
        }



        bool forceRunFast = false;
        // While recovering, the circle turns the opposite way to rolling and the rider shows
        // run_fast.
        if (m_curRecoveryAngle > 0.0f)
        {

            float rotateAmount = m_recoverySpeed * Time.deltaTime;
            m_innerCircle.Rotate(0, 0, rotateAmount);
            m_curRecoveryAngle -= rotateAmount;

            forceRunFast = true;
        }
        else
        {
            m_innerCircle.Rotate(0, 0, -m_curRotateSpeed * Time.deltaTime);
        }

        if (m_character && target)
        {

            // Angle between the ball-to-rider vector and the ball-to-target vector.
            Vector2 characterVector = m_character.transform.position - m_transform.position;
            Vector2 targetVector = target.transform.position - m_transform.position;
            m_angleUpToLine = Vector2.Angle(characterVector, targetVector);

            // Example with 30: angles up to 30 or from 150 count as panic, anything between is
            // safe.
            if (m_angleUpToLine <= m_scaredAngleToLine || m_angleUpToLine >= 180.0f - m_scaredAngleToLine)
            {
                m_character.SetAnimation("death", true);
        

                // Timer starts on the first panic frame; each time it reaches timeGoal a
                // TriggerSkill mission event fires and it restarts. A goal of zero never fires.
                if (isFastRunning == false)
                {
                    isFastRunning = true;
                    timespan = 0f;
                }
                else
                {
                    timespan += Time.deltaTime;
                    if (timeGoal > 0 && timespan >= timeGoal)
                    {
                        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);
                        timespan = 0;
                    }
                }
                if (m_AudioPanic == null)
                {
                    m_AudioPanic = AudioManager.Instance().Play(m_character.m_soundPanic, m_transform, false);
                }
                else
                {
                    m_AudioPanic.UnPause();
                }

                // Panic frames report their deltaTime and safe frames report 0, so listeners can
                // add up time spent panicking.
                PlayerEventParam pep = new PlayerEventParam();
                pep.pe = RoDPlayerEvent.PE_STAYPANICONBALL;
                pep.paramF = Time.deltaTime;
                Singleton<PlayerEventMgr>.Instance().SendEvent(pep);

            }
            else
            {
                if (isFastRunning == true)
                {
                    isFastRunning = false;
                    timespan = 0f;
                }
                

                if (m_AudioPanic)
                {
                    m_AudioPanic.Pause();
                }

                

                if (forceRunFast)
                {
                    m_character.SetAnimation("run_fast", true);
                }
                else
                {
                    m_character.SetAnimation("run", true);
                }


                PlayerEventParam pep = new PlayerEventParam();
                pep.pe = RoDPlayerEvent.PE_STAYPANICONBALL;
                pep.paramF = 0f;
                Singleton<PlayerEventMgr>.Instance().SendEvent(pep);

            }
        }
    }

    public float GetAngleUpToLine()
    {
        return m_angleUpToLine;
    }

    /// <summary>
    /// Sets rather than adds the recovery angle, so repeated taps refill it to m_recoveryAngle
    /// instead of stacking.
    /// </summary>
    public void OnTouch()
    {
        if (m_curState == eState.kMoving)
        {
            m_curRecoveryAngle = m_recoveryAngle;

            PlaySpeedTrailVFX();

            AudioManager.Instance().Play(m_soundDashBack, transform);
        }
    }

    /// <summary>
    /// Aligns the trail with the inner circle's rotation, turns it 90 degrees about y, offsets it
    /// in local space and plays it once.
    /// </summary>
    private void PlaySpeedTrailVFX()
    {
        if (m_speedTrailVFX)
        {
            m_speedTrailVFX.transform.position = m_transform.position;
            m_speedTrailVFX.transform.localRotation = m_innerCircle.localRotation;
            m_speedTrailVFX.transform.Rotate(0, 90.0f, 0);
            m_speedTrailVFX.transform.Translate(m_speedTrailVFXOffset);

            m_speedTrailVFX.GetComponent<ParticleSystem>().loop = false;
            m_speedTrailVFX.GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Keeps the list itself, not a copy, so passed points are removed from the caller's list as
    /// well.
    /// </summary>
    public void SetPath(List<Transform> path)
    {
        m_path = path;

        m_curMoveSpeed = m_moveSpeed;
        m_curRotateSpeed = m_rotateSpeed;
    }

    /// <summary>
    /// Unlike MoveEnd, leaves the rider's physics untouched and does not disable the ball collider.
    /// </summary>
    private void OnCharacterDie()
    {
        if (m_AudioPanic)
        {
            GameObject.Destroy(m_AudioPanic.gameObject);
            m_AudioPanic = null;
        }

        if (m_character == null)
        {
            return;
        }

        m_character.transform.SetParent(null);
        m_character = null;
    }

    /// <summary>
    /// Restores a dynamic, interpolated body with gravity 2, has GameController jump the player
    /// with (200, 500), and disables the ball collider so it catches nobody until Reset.
    /// </summary>
    private void MoveEnd()
    {
        if (m_AudioPanic)
        {
            GameObject.Destroy(m_AudioPanic.gameObject);
            m_AudioPanic = null;
        }

        if (m_character == null)
        {
            return;
        }

        m_character.transform.SetParent(null);

        m_character.transform.localRotation = Quaternion.identity;

        var rigidbody = m_character.GetComponent<Rigidbody2D>();
        rigidbody.isKinematic = false;
        rigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;

        m_character.SetGravityScale(2.0f);
        SingletonBehaviour<GameController>.Instance().CharacterJump(new Vector2(200, 500));

        m_character = null;
        m_colider.enabled = false;

        if (m_vfxControl)
        {
            m_vfxControl.PlayDetachVfx();
        }

    }

    public void StopMove()
    {
        m_curState = eState.kIdle;
        // Same animation call as Awake and Reset, with 0 where catching a character uses 1.
        SetAnimation("ball", true, 0.0f);
    }

    /// <summary>
    /// Holds one rider at a time. The rider is made kinematic with no velocity or gravity and
    /// parented to the inner circle so its rotation carries it; it is placed at the ball's x and
    /// m_characterOffsetY above the centre.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (m_character != null)
        {
            return;
        }

        if (other.gameObject.tag != "Player")
        {
            return;
        }


        CharacterBase character = other.gameObject.GetComponent<CharacterBase>();
        if (character == null)
        {
            return;
        }

        m_character = character;

        m_character.GetComponent<Rigidbody2D>().isKinematic = true;
        m_character.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        m_character.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.None;
        m_character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
        m_character.SetAnimation("stand", true);
        m_character.SetGravityScale(0);
        m_character.transform.SetParent(m_innerCircle);

        Vector3 pos = m_character.transform.position;
        pos.x = m_transform.position.x;
        if (m_colider)
        {
            pos.y = m_transform.position.y + m_characterOffsetY;
        }
        m_character.transform.position = pos;

        m_curState = eState.kLoading;
        SetAnimation("ball", true, 1.0f);

        if (onCatchCharacter != null)
        {
            onCatchCharacter();
        }

        // Effect component is looked up lazily on the first catch.
        if (m_vfxControl == null)
        {
            m_vfxControl = GetComponent<EquipmentAddVfx>();
        }

        if (m_vfxControl)
        {
            m_vfxControl.PlayAttachVfx();
        }
    }

    /// <summary>
    /// Stored as the angle to wind off; while moving it acts as a recovery and forces run_fast.
    /// </summary>
    public void SetCharacterInitAngle(float angle)
    {
        m_curRecoveryAngle = angle;
    }

    /// <summary>
    /// Empties the waypoint list in place and unrotates both the circle and the ball.
    /// </summary>
    public void Reset()
    {
        m_character = null;
        m_path.Clear();
        m_curState = eState.kIdle;
        SetAnimation("ball", true, 0.0f);

        m_colider.enabled = true;
        m_innerCircle.rotation = Quaternion.identity;
        transform.rotation = Quaternion.identity;

        if (m_AudioPanic)
        {
            GameObject.Destroy(m_AudioPanic.gameObject);
        }
    }

    private void OnDestroy()
    {
        // Trail is destroyed explicitly together with the ball.
        Destroy(m_speedTrailVFX);
    }
}
