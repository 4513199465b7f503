/*
 * A 2D trigger barrel captures a player character on contact, holds it frozen and parented at a
 * stay point, then fires it out with an impulse toward a launch point. The state moves from kIdle
 * to kLoaded in Loading. It moves from kLoaded to kLaunched when Launch runs, which happens
 * through Invoke on auto-launch, through Update once the load timer expires, or through the public
 * Launch. It returns to kIdle when any collider leaves the trigger. While loaded, Update
 * alternates the sprite and a warning object at a shrinking interval. Mission events are posted on
 * the first Mission-tagged contact after Init and on every load.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
    /// <summary>
    /// Lifecycle of the barrel; Loading, Launch, OnTriggerExit2D and Reset move it between kIdle,
    /// kLoaded and kLaunched.
    /// </summary>
    public enum eState
    {
        kIdle = 0,
        kLoaded,
        kLaunched,
        kBroken
    }

    /// <summary>
    /// When true, Init adds the parent's z rotation to the given angle and Loading schedules Launch
    /// 0.2 seconds after capture.
    /// </summary>
    [SerializeField] private bool m_isAutoLaunch;
    [SerializeField]
    private float m_launchSpeed = 20.0f;
    /// <summary>
    /// Seconds a loaded barrel waits in Update before firing by itself; the warning blink runs only
    /// during this wait.
    /// </summary>
    [SerializeField]
    private float m_launchTimer = 5.0f;

    /// <summary>
    /// World position where the launched character is placed; its offset from the barrel center
    /// also gives the launch direction, GetHeight and GetWidth.
    /// </summary>
    [SerializeField] private GameObject m_launchPositin;
    [SerializeField] private GameObject m_stayPosition;
    [SerializeField] private GameObject m_enterPosition;
    [SerializeField]
    protected GameObject prefabLaunchVFX;
    [SerializeField] private GameObject prefabJumpVFX;
    [SerializeField] private GameObject enterVFX;
    [SerializeField]
    protected bool m_isMovingWithinCharacter = true;

    [SerializeField] private GameObject m_warning;
    private Animator m_ani;

    /// <summary>
    /// X scale of the character at capture; Launch restores it on all three axes.
    /// </summary>
    protected float m_characterOrigScale;
    protected eState m_curState;
    /// <summary>
    /// Character currently held; a non-null value means the barrel is occupied, and Launch sets it
    /// back to null.
    /// </summary>
    protected CharacterBase m_character;
    protected float m_initAngle;
    private float m_timer;
    /// <summary>
    /// Child named Sprite, shown and hidden opposite m_warning during the blink.
    /// </summary>
    private GameObject m_renderer;

    //warning ani
    [SerializeField]
    private float kWarningInterval = 1.0f;
    [SerializeField]
    private float kWarningIntervalDecayRatio = 0.3f;
    [SerializeField]
    private float kWarningIntervalMin;
    private float m_warningIntervalTimer;
    private float m_curWarningInterval = 1.0f;
    /// <summary>
    /// +1 shows the sprite and -1 shows the warning; the sign flips on each toggle.
    /// </summary>
    private int m_warningFlag = 1;

    /// <summary>
    /// Keeps the BlastThroughBarrels event to one per Init.
    /// </summary>
    private bool checkMission = false;
    /// <summary>
    /// Loads counted since Init, sent with the BlastBackIntoSameBarrel event.
    /// </summary>
    private int currentBarrelCount;

    //============================================================================================================
    //==================================================== Implementation =========================================
    //============================================================================================================

    #region private function
    protected virtual void Awake()
    {
        m_ani = GetComponent<Animator>();
        if (m_ani)
        {
            // The animator stays off until a character is loaded, so the Load animation plays only
            // on capture.
            m_ani.enabled = false;
        }
        // A child named Sprite must exist; transform.Find returns null otherwise, and Reset below
        // already uses m_renderer.
        m_renderer = transform.Find("Sprite").gameObject;

        Reset();
    }

    public void Init(float angle)
    {
        float l_angle = angle;
        if (IsAutoLaunch())
        {
            // Auto-launch barrels also take on the parent's z rotation; m_initAngle keeps only the
            // given angle.
            l_angle += transform.parent.localEulerAngles.z;
        }
        // Rotate adds to the current rotation, so calling Init again adds to the angle instead of
        // replacing it.
        transform.Rotate(0.0f, 0.0f, l_angle);
        m_initAngle = angle;

        currentBarrelCount = 0;
        checkMission = false;
    }

    public bool IsAutoLaunch()
    {
        return m_isAutoLaunch;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        //Create mission
        if (checkMission == false && other.gameObject.tag.Equals("Mission"))
        {
            checkMission = true;

            MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.BlastThroughBarrels));
        }

        // Only an idle barrel accepts an occupant, so a character that has just been launched is
        // not recaptured on its way out.
        if (m_curState != eState.kIdle)
        {
            return;
        }
        Loading(other.gameObject);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (m_curState != eState.kLaunched)
        {
            return;
        }
        // Any collider leaving while launched re-arms the barrel; Reset is the only other way back
        // to kIdle.
        m_curState = eState.kIdle;
    }

    private void Loading(GameObject target)
    {
        // A barrel holds at most one character.
        if (m_character != null)
        {
            return;
        }

        if (!target.CompareTag("Player"))
        {
            return;
        }
        // The tagged collider may sit on a child, so the character is looked up through the
        // parents.
        CharacterBase character = target.GetComponentInParent<CharacterBase>();
        if (character == null || character.IsNotControl())
        {
            return;
        }
        m_character = character;

        float angle = gameObject.transform.localEulerAngles.z;
        // Aligns the character with the barrel's axis, a quarter turn from the barrel's own z
        // angle.
        m_character.transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle + 90.0f);
        m_characterOrigScale = m_character.gameObject.transform.localScale.x;
        m_character.ShowShadow(false);
        m_character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
        m_character.SetAnimation("stand", true);
        // Kinematic, zero velocity and zero gravity keep the character still inside the barrel
        // until Launch reverses them.
        m_character.CRigidbody.isKinematic = true;
        m_character.CRigidbody.velocity = Vector2.zero;
        m_character.SetGravityScale(0);
        if (m_stayPosition != null)
        {
            m_character.transform.position = m_stayPosition.transform.position;
        }

        // Parenting makes the held character follow the barrel; the 0.98 scale is undone in Launch
        // from m_characterOrigScale.
        m_character.transform.parent = this.transform;
        m_character.transform.localScale = new Vector3(m_characterOrigScale * 0.98f, m_characterOrigScale * 0.98f, m_characterOrigScale * 0.98f);
        m_curState = eState.kLoaded;

        if (m_ani)
        {
            m_ani.enabled = true;
            m_ani.Play("Load");
        }

        // m_enterPosition must be assigned, or this call fails.
        CreateEnterVFX(m_enterPosition.transform.position);
        BarrelRoom.DestroyFollowingVFX(m_character.gameObject);

        SingletonBehaviour<AudioManager>.Instance().Play(m_character.m_soundBarrelEnter, this.transform);


        PlayerEventParam eventParam;
        eventParam = new PlayerEventParam();
        eventParam.pe = RoDPlayerEvent.PE_FALLINBARREL;
        eventParam.paramF = transform.position.x;
        Singleton<PlayerEventMgr>.Instance().SendEvent(eventParam);

        if (m_isAutoLaunch)
        {
            // Invoke calls the parameterless Launch by name; it moves the state to kLaunched, so
            // Update's timer never fires a second time.
            Invoke("Launch", 0.2f);
        }

        //************************************************************
        //Mission Setup - Blast Through Barrels
        currentBarrelCount++;

        // The SkillShroom skill runs while the character is held, and Launch ends it.
        if (m_character != null && m_character.GetComponent<SkillShroom>() != null)
        {
            m_character.GetComponent<SkillShroom>().StartSkill(this.gameObject);
        }

        //Mission Blast back into same barrel
        MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.BlastBackIntoSameBarrel, currentBarrelCount));
    }

    private void CreateLaunchVFX(Vector3 position)
    {
        // The effect is a child of the barrel. When it has a particle system, it is forced to a
        // single non-looping run and destroyed after that duration; otherwise it is destroyed
        // after 0.2 seconds.
        GameObject go = Instantiate<GameObject>(prefabLaunchVFX);
        go.transform.SetParent(this.transform);
        go.transform.position = position;
        go.transform.localScale = prefabLaunchVFX.transform.localScale;
        ParticleSystem ps = go.GetComponentInChildren<ParticleSystem>();
        if (ps)
        {
            ps.loop = false;
            ps.Stop();
            ps.Play();
            Destroy(go, ps.duration);
        }
        else
        {
            Destroy(go, 0.2f);
        }
    }

    private void CreateEnterVFX(Vector3 position)
    {
        // Same as CreateLaunchVFX, but destruction is scheduled only when a particle system is
        // found. The scale comes from prefabLaunchVFX.
        GameObject go = Instantiate<GameObject>(enterVFX);
        go.transform.SetParent(this.transform);
        go.transform.position = position;
        go.transform.localScale = prefabLaunchVFX.transform.localScale;
        ParticleSystem ps = go.GetComponentInChildren<ParticleSystem>();
        if (ps)
        {
            ps.loop = false;
            ps.Stop();
            ps.Play();
            Destroy(go, ps.duration);
        }
    }
    #endregion

    #region public functions
    public bool IsLoaded()
    {
        return m_curState == eState.kLoaded;
    }


    public Vector3 GetLaunchPosition()
    {
        return m_launchPositin.transform.position;
    }

    public Vector2 GetLaunchDirection()
    {
        // Unit vector from the barrel center to the launch point; a point 1 right and 1 up gives
        // about (0.707, 0.707).
        Vector2 dir = (Vector2)(GetLaunchPosition() - transform.position).normalized;
        return dir;
    }

    public float GetHeight()
    {
        // Twice the vertical offset of the launch point; 1.5 above the center gives 3.0, and a
        // point below the center gives a negative value.
        return (GetLaunchPosition() - transform.position).y * 2.0f;
    }

    public float GetWidth()
    {
        return (GetLaunchPosition() - transform.position).x * 2.0f;
    }

    public bool Launch()
    {
        return Launch(m_launchSpeed);
    }

    /// <summary>
    /// Returns false for an empty barrel. Otherwise it restores the character's transform, turns
    /// physics back on with gravity scale 2 and applies an impulse of direction times speed. For
    /// example, direction (0, 1) at speed 20 gives (0, 20). It then clears m_character so the
    /// barrel can load again once it is idle.
    /// </summary>
    private bool Launch(float speed)
    {
        if (m_character == null)
        {
            return false;
        }

        if (m_character != null && m_character.GetComponent<SkillShroom>() != null)
        {
            m_character.GetComponent<SkillShroom>().EndSkill();
        }

        // The character is unparented first so the rotation, scale and position below are set in
        // world space.
        m_character.transform.parent = null;
        m_character.transform.localEulerAngles = Vector3.zero;
        m_character.transform.localScale = new Vector3(m_characterOrigScale, m_characterOrigScale, m_characterOrigScale);
        m_character.transform.position = GetLaunchPosition();
        m_character.ShowShadow(true);
        m_character.gameObject.SetActive(true);
        m_character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
        m_character.SetSpecialState(CharacterBase.eSpecialCharState.SCS_BEINGSHOTBYBARREL);

        m_character.SetAnimation("death", true);
        m_character.ShowShadow(true);

        Rigidbody2D rigidbody = m_character.GetComponent<Rigidbody2D>();
        // Without a Rigidbody2D on the character's object, no force is applied.
        if (rigidbody)
        {
            rigidbody.isKinematic = false;
            m_character.SetGravityScale(2);
            Vector2 force = GetLaunchDirection() * speed;
            rigidbody.AddForce(force, ForceMode2D.Impulse);
        }

        Helper.LoadVFX(prefabJumpVFX, GetLaunchPosition(), false);
        CreateLaunchVFX(GetLaunchPosition());

        BarrelRoom.CreateFollowingVFX(m_character.gameObject);

        // kLaunched blocks recapture in OnTriggerEnter2D until something leaves the trigger.
        m_curState = eState.kLaunched;
        m_timer = 0.0f;
        m_warningIntervalTimer = 0.0f;
        m_curWarningInterval = kWarningInterval;
        m_warningFlag = 1;
        // Puts the sprite back in case the launch happened while the warning was shown.
        m_renderer.SetActive(true);
        m_warning.SetActive(false);

        PlayerEventParam eventParam;
        eventParam = new PlayerEventParam();
        eventParam.pe = RoDPlayerEvent.PE_LAUNCHBYBARREL;
        eventParam.paramF = transform.position.x;
        Singleton<PlayerEventMgr>.Instance().SendEvent(eventParam);

        SingletonBehaviour<AudioManager>.Instance().Play(m_character.m_soundBarrelShoot, this.transform);

        // Static counter shared through BarrelRoom, incremented once per launch.
        BarrelRoom.useBarrelCount++;

        m_character = null;
        return true;
    }
    #endregion

    #region MonoBehaviour

    private void Update()
    {
        if (m_curState == eState.kLoaded)
        {
            // Launch and Reset zero m_timer, so each load counts up from zero.
            m_timer += Time.deltaTime;
            if (m_timer >= m_launchTimer)
            {
                m_timer = 0.0f;
                Launch();
            }
            else
            {
                m_warningIntervalTimer += Time.deltaTime;
                if (m_warningIntervalTimer >= m_curWarningInterval)
                {
                    m_warningIntervalTimer = 0.0f;
                    // Shrinks the interval by the decay ratio, clamped below at
                    // kWarningIntervalMin.
                    m_curWarningInterval -= (m_curWarningInterval * kWarningIntervalDecayRatio);
                    if (m_curWarningInterval < kWarningIntervalMin)
                    {
                        m_curWarningInterval = kWarningIntervalMin;
                    }

                    m_warningFlag = -m_warningFlag;
                    if (m_warningFlag == 1)
                    {
                        m_renderer.SetActive(true);
                        m_warning.SetActive(false);
                    }
                    else
                    {
                        m_renderer.SetActive(false);
                        m_warning.SetActive(true);
                    }
                }
            }
        }
        // Runs every frame in any state, as a hook for subclasses.
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {

    }

    #endregion
    #region reset
    /// <summary>
    /// Returns to idle and clears the blink. It assumes m_renderer and m_warning are set, which is
    /// why Awake finds Sprite before calling it.
    /// </summary>
    public void Reset()
    {
        m_curState = eState.kIdle;
        m_curWarningInterval = kWarningInterval;
        m_timer = 0.0f;
        m_warningIntervalTimer = 0.0f;
        m_warningFlag = 1;
        m_renderer.SetActive(true);
        m_warning.SetActive(false);
    }

    #endregion

}
