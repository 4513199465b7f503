/*
 * Drives one runner character through a state machine: SetState and OnStateChanged switch physics,
 * gravity, sound, shadow and Spine animation when the character starts running, jumping, swimming,
 * flapping, falling, idling, dying or enters god mode. Input calls such as Jump, Sprint, SwimDive
 * and Flap change speed or velocity and may request a state change. FixedUpdate rewrites
 * horizontal velocity from m_speed on every physics step and handles water buoyancy. Update pauses
 * or resumes the body, plays the gravity-flip spin, tilts the root bone for dives and flaps,
 * scales sprint playback and moves the ground shadow. Collision callbacks turn a floor landing
 * into the running state and replay a cached jump, and Die picks effects by death cause and then
 * either revives through a skill or schedules FinishDying, which ends the game.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Characters;
using GA_SDK;


public class CharacterBase : MonoBehaviour
{
	#region Constant

	/// <summary>
	/// Used in FixedUpdate as a downward velocity, not a force: while diving, y velocity is set to
	/// -5 times m_diveMultiplier on every physics step.
	/// </summary>
	public const float SWIM_DIVE_FORCE = 5f;
	/// <summary>
	/// Upward force added once in GetOutOfWater as the character leaves the water.
	/// </summary>
	public const float GET_OUT_OF_WATER_FORCE = 700f;
	/// <summary>
	/// Scaled by the entry fall speed in DropInWater: falling in at a y velocity of -10 adds an
	/// upward force of 400 for that step.
	/// </summary>
	public const float DROP_IN_WATER_FORCE = 40f;

	public const string SWIM_ANIMATION = "swim";
	public const string DIVE_ANIMATION = "swim2";

	public const string RUN_ANIMATION = "run";
	public const string SPRINT_ANIMATION = "run_fast";
    public const string RUN_SPECIAL = "run_special";

    public const string JUMP_ANIMATION = "jump";
	public const string DOUBLE_JUMP_ANIMATION = "jump2";
    public const string CACHE_JUMP_ANIMATION = "jump3";
    public const string JUMP_DOWN_ANIMATION = "jumpdown";

	public const string DEATH_ANIMATION = "death";
	public const string DEATH_ANIMATION_BONE = "death_bone";
	public const string STAND_ANIMATION = "stand";
	public const string ELECTRICITY_DEATH_ANIMATION = "death_shock";
	public const string CUT_DEATH_ANIMATION = "death_cut";
	public const string DEATH_MEAT_ANIMATION = "death_meat";
	public const string SLIME_DEATH_ANIMATION = "death_slime";
	public const string IDLE_ANIMATION = "idle";
	public const string FLY_ANIMATION = "fly";
	public const string FLOAT_ANIMATION = "float";

	/// <summary>
	/// Clip played by SprintFall, and swapped by ModifyAnimation when SkillEatFire is launched. It
	/// is an instance field, so each character can set its own; it defaults to the death clip.
	/// </summary>
	public string FALL_ANIMATION = DEATH_ANIMATION;

	/// <summary>
	/// Passed by SetAnimation callers. A request whose name differs from the tracked one needs a
	/// priority at least equal to m_currentAniPriority. ClearAnimationPriority uses the numeric
	/// value as a Spine track index.
	/// </summary>
	public enum eAnimationPriority : int
	{
		PRIORITY_DEFAULT,
		PRIORITY_PERFORMANCE,
		PRIORITY_SKILL,
	}

	protected eAnimationPriority m_currentAniPriority = eAnimationPriority.PRIORITY_DEFAULT;
	/// <summary>
	/// Holds the requested, unswapped name, so checks against the constants still match after
	/// ModifyAnimation has changed the clip the skeleton plays.
	/// </summary>
	protected string m_currentAnimation = string.Empty;

    #endregion

    #region Audio

    public AudioClip m_soundCoins = null;
    public AudioClip m_soundEnterWater = null;
    public AudioClip m_soundOutOfWater = null;
    public AudioClip m_soundSprint = null;
    public AudioClip m_soundFlap = null;
    public AudioClip m_soundHappy = null;
    public AudioClip m_soundSwim = null;
    public AudioClip m_soundRun = null;
    public AudioClip m_soundRunSpecial = null;
    public AudioClip m_soundJump = null;
    public AudioClip m_soundDoubleJump = null;
    public AudioClip m_soundOnGround = null;
    public AudioClip m_soundSpeedUp = null;
    public AudioClip m_soundDeath = null;
    public AudioClip m_soundBurnt = null;
    public AudioClip m_soundChangeGravity = null;
	public AudioClip m_soundRocket = null;
    public AudioClip m_soundChangeZip = null;
    public AudioClip m_soundChangeDirection = null;
    public AudioClip m_soundBarrelEnter = null;
    public AudioClip m_soundBarrelShoot = null;
    public AudioClip m_soundPanic = null;
    public AudioClip m_soundHitOtherCharacter = null;
    public AudioClip m_soundFallAfterHitOther = null;

    #endregion

    #region VFX

    public GameObject m_vfxTrailPrefab = null;
    public GameObject m_vfxBloodPrefab = null;
    public GameObject m_magnetRegionPrefab = null;
    public GameObject m_vfxDropInWater = null;
    public GameObject m_vfxCut = null;

    #endregion

    #region Character Indices

    /// <summary>
    /// Identity used for character info, skin, cooldown and GetCharacterID; InitCharacter
    /// overwrites it.
    /// </summary>
    public int m_characterIndex = 101;

	#endregion

	#region Python animation special

	private Spine.Bone m_rootBone = null;
    /// <summary>
    /// Probability from 0 to 1 that a completed animation while running is followed by one
    /// run_special. OnComplete checks it.
    /// </summary>
    [SerializeField]
    public float SpecialRunChance;

    #endregion    

    #region Prefabs

    public GameObject m_stuckInSlimePrefab = null;
	public GameObject m_vfxSlimeHitPrefab = null;
	/// <summary>
	/// Slime blob stuck on the character. While it is set, Flap only counts down
	/// m_counterNumFlapsTillUnstuck and gives no lift.
	/// </summary>
	GameObject m_stuckInSlimeInstance = null;
	int m_counterNumFlapsTillUnstuck = 0;
	/// <summary>
	/// Flaps needed to break free; StickWingsWithSlime reloads the counter with it.
	/// </summary>
	const int NUM_FLAPS_TILL_UNSTUCK = 3;

    #endregion

    #region Motion

    /// <summary>
    /// Jump and death impulses scale with this. DeathBehavior multiplies it by mass, so the upward
    /// velocity change equals this value: 11 units per second by default.
    /// </summary>
    public float m_jumpForce = 11f;	
	public float m_againJumpForce = 11f;
	public float m_flapForce = 300f;
	/// <summary>
	/// Base horizontal speed. Running restores it, sprints raise m_speed above it, and FixedUpdate
	/// eases speed back toward it.
	/// </summary>
	public float m_InitSpeed = 8f;
	public float m_sprintAdditionSpeed = 3f;
	/// <summary>
	/// Speed removed per physics step by Mathf.MoveTowards once the sprint hold runs out. At 0.25
	/// per step, going from 11 back to 8 takes 12 steps.
	/// </summary>
	public float m_sprintReductionSpeed = 0.25f;
	public float m_maxSpeed = 15f;
	/// <summary>
	/// Constant downward speed in the fall state, set by StartFall and Thrown.
	/// </summary>
	public float m_fallSpeed = 10f;
	/// <summary>
	/// Seconds a sprint holds its speed before decay starts. Each Sprint copies it into
	/// _speedReducingTimer.
	/// </summary>
	public float m_SpeedReducingDelay = 1f;
	protected Collider2D m_collider = null;
	protected Rigidbody2D m_rigidbody = null;
	protected Renderer m_render = null;
    public Collider2D CCollider
    {
        get { return m_collider; }
    }
    public Rigidbody2D CRigidbody
    {
        get { return m_rigidbody; }
    }
    public Renderer Render
    {
        get { return m_render; }
    }

    protected Umbrella m_umbrella = null;
    public AudioListener m_audioListener = null;
    /// <summary>
    /// State before the last change. OnStateChanged uses it to undo the previous state's physics
    /// and effects.
    /// </summary>
    private eCharacterState m_preCharacterState = eCharacterState.STATE_IDLE;

    public enum eSpecialCharState
	{
		SCS_NONE					= 0,
		SCS_BEINGSHOTBYBARREL		= 1,
	}
	/// <summary>
	/// Changed by other components through SetSpecialState; entering the running state resets it to
	/// none.
	/// </summary>
	private eSpecialCharState m_specialCharState	= eSpecialCharState.SCS_NONE;

	public enum eCharacterState
	{
		STATE_RUNNING = 0,
		STATE_JUMPING = 1,
		STATE_SWIMMING = 2,
		STATE_FLAPPING = 3,
		STATE_IDLE = 4,
		STATE_FALL = 5,
		STATE_DYING = 6,
		STATE_GOD = 7,
		STATE_REVIVE = 8,
		STATE_INIT = 9,
        STATE_SELECTOUT = 10,
    }

	public enum eCharacterDeathCause
	{
		DEATH_CAUSE_DEFAULT = 0,
		DEATH_CAUSE_ELECTRICITY = 1,
		DEATH_CAUSE_LASER = 2,
		DEATH_CAUSE_CHASER = 3,
		DEATH_CAUSE_SLIME = 4,
		DEATH_CAUSE_GIANT = 5,
		DEATH_CAUSE_FIRE = 6,
		DEATH_CAUSE_FEAR = 7,
		DEATH_CAUSE_GHOST = 8,
		DEATH_CAUSE_POO = 9,
		DEATH_CAUSE_DUST = 10,
		DEATH_CAUSE_ICE_CRACK = 11,
		DEATH_CAUSE_ZIPLINE = 12,
		DEATH_CAUSE_BEE = 13,
		DEATH_CAUSE_OCTOPUS = 14,
		DEATH_CAUSE_CROCODILE = 15,
		DEATH_CAUSE_SMASH = 16,
		DEATH_CAUSE_ROPE = 17,
		DEATH_CAUSE_LAVA = 18,
		DEATH_CAUSE_MUCUS = 19,
		DEATH_CAUSE_PAINTING = 20,
		DEATH_CAUSE_SPIKE = 21,
	}

	/// <summary>
	/// Starts outside the enum, so the first SetState in Awake never matches the current value and
	/// always runs OnStateChanged.
	/// </summary>
	public eCharacterState m_characterState = (eCharacterState)(-1);

	/// <summary>
	/// True after the second jump of a jump. Entering the jumping state clears it.
	/// </summary>
	private bool m_isDoubleJump = false;
	private bool m_isDoubleJumpAllowed = true;
	/// <summary>
	/// Set when Jump is pressed just above the floor after the double jump; the next accepted floor
	/// landing performs the jump.
	/// </summary>
	private bool m_cacheJumpCommand = false;
	private bool m_isSwimDiving = false;

	public float m_diveMaxAngle = 30f;
	public float m_diveTime = 1f;
	public float m_closeFloorDistance = 1f;

	/// <summary>
	/// Current horizontal speed before m_speedMultiplier is applied. FixedUpdate writes it into the
	/// body on every step.
	/// </summary>
	private float m_speed = 0f;
	/// <summary>
	/// Counts down in SprintAnimation, and only while running above base speed. FixedUpdate starts
	/// decaying speed once this goes below zero.
	/// </summary>
	private float _speedReducingTimer = 0f;

    private bool m_isPause = false;
	/// <summary>
	/// Velocity saved by SetPause and restored by SetResume.
	/// </summary>
	private Vector2 m_keepVelocity = Vector2.zero;
	/// <summary>
	/// Set by ChangeSpeed and multiplied into x velocity. Zero stops horizontal movement without
	/// changing m_speed.
	/// </summary>
	private float m_speedMultiplier = 1f;
	/// <summary>
	/// Scales the dive velocity; DropInWater sets it for each body of water.
	/// </summary>
	private float m_diveMultiplier = 1f;

    [SerializeField]
    private ShadowInfo m_shadowInfo;

    #endregion

    #region Layer

    public bool IsSwimDiving
	{
		get {return m_isSwimDiving; }
	}

	public float SpeedX
	{
		get { return m_speed; }
	}

	/// <summary>
	/// World y of the water surface, from DropInWater. FixedUpdate compares the character's y with
	/// it to choose buoyancy.
	/// </summary>
	float m_waterHeight = 0f;

	private int[] m_slotArray = null;
	private bool m_jumpWithFart = false;

	#endregion

	#region Member

	private SkeletonAnimation m_skeletonAnimation = null;

	private Transform m_shadow = null;
	private Vector3 m_shadowScale = new Vector3(1f, 1f, 1f);

	#endregion

	/// <summary>
	/// Pitch for each coin in a quick run of pickups, indexed by m_nPicksInSequence in GetCoin.
	/// </summary>
	private float[] m_coinPitch = {1.059f, 1.122f, 1.189f, 1.26f, 1.335f, 1.414f, 1.494f, 1.582f, 1.675f, 1.774f};
	/// <summary>
	/// Flap tilt settings. The root bone turns down toward -m_dropMaxAangle over m_dropTime when
	/// falling faster than m_dropSpeed, and back to level over m_dropLiftTime when rising.
	/// </summary>
	public float m_dropSpeed = -3f;
	public float m_dropMaxAangle = 90f;
	public float m_dropTime = 1f;
	public float m_dropLiftTime = 0.5f;

	// Effect
	private GameObject m_vfxSwimBubble = null;
	private float m_gengerateBubbleTimer = 0f;
	private float m_lastPositionX = -10000.0f;
	/// <summary>
	/// fixedTime of the last coin pickup. A pickup within 0.5 s of it continues the pitch sequence.
	/// </summary>
	private float m_lastpickingtime = 0.0f;
    private int m_nPicksInSequence = 0;
	AudioSource m_audioPick = null;
	AudioSource m_audio2 = null;
	/// <summary>
	/// Raised on each floor landing that OnCollisionEnter2D accepts, before the state switches to
	/// running.
	/// </summary>
	public event EnterFloor OnEnterFloor;
    /// <summary>
    /// Raised on every physics step that the dead character stays in contact with the floor.
    /// </summary>
    public event DeadOnFloor OnDeadOnFloor;
    private Spine.Bone m_body = null;
    private Vector3 m_diedPosition = new Vector3(0f, 0f, 0f);
    static readonly eCharacterDeathCause UNDEFINED_DEATH_CAUSE = ((eCharacterDeathCause)(-1));
    /// <summary>
    /// Stays undefined until Die assigns the cause. Update and FinishDying read it.
    /// </summary>
    private eCharacterDeathCause m_deathCause = UNDEFINED_DEATH_CAUSE;
	
    public Spine.Bone RootBone
	{
		get { return m_rootBone; }
	}

	/// <summary>
	/// Set by ReverseGravity and cleared by Update once the flip spin ends. While it is set,
	/// further ReverseGravity calls are ignored.
	/// </summary>
	bool _flagGravityReversed;
	float _flipDelayTimer;
	/// <summary>
	/// Extra gravity factor applied during the flip and divided out afterwards. At 1 it leaves
	/// gravity unchanged.
	/// </summary>
	float _GravityScaleMultipler = 1f;


	/// <summary>
	/// Shadow tuning: size at ground contact, smallest size, and how fast the shadow shrinks with
	/// height.
	/// </summary>
	[Serializable]
	private class ShadowInfo
	{
        public Vector3 m_shadowMaxScale = new Vector3(1f, 1f, 1f);
        public Vector3 m_shadowMinScale = new Vector3(0f, 0f, 0f);
        public float m_jumpMaxDistance = 2.4f;
		public float m_scaleFactor = 0.5f;
	}

	/// <summary>
	/// Set by AddFlyBehavior and cleared by StopFly. Flap does nothing without it.
	/// </summary>
	Characters.FlyBehavior m_flyBehavior = null;
	/// <summary>
	/// Created on the first Jump by AddJumpBehavior.
	/// </summary>
	Characters.JumpBehavior m_jumpBehavior = null;

    #region Cpmbo

    /// <summary>
    /// Number of ShowComboScore calls so far; each call shows ten points more than the last.
    /// </summary>
    private int m_comboTimes = 0;
    private ShowScore m_showScore = null;
    /// <summary>
    /// While true, FixedUpdate holds the body still.
    /// </summary>
    public bool pauseToLoadingRoom = false;

    #endregion

    #region Life Vessel

    public Vector3 DiedPosition{ get{return m_diedPosition;} }

    #endregion

    #region Awake

    /// <summary>
    /// Setup stops early when no Spine skeleton or no Player-tagged child collider is found, which
    /// leaves the rigidbody, renderer and audio sources unset. The Player-tagged collider becomes
    /// m_collider; if there are several, the last one found is used.
    /// </summary>
    void Awake()
    {		
		// The shadow's authored scale becomes its maximum before anything moves.
		CreateShadow();

		m_speed = m_InitSpeed;

		m_skeletonAnimation = GetComponent<SkeletonAnimation>();
        if (m_skeletonAnimation != null && m_skeletonAnimation.skeleton != null)
        {
            m_rootBone = m_skeletonAnimation.skeleton.FindBone("root");

            Collider2D[] cols = GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < cols.Length; ++i) {
                if (cols[i].gameObject.CompareTag("Player")) {
                    m_collider = cols[i];
                }
            }

			if (m_collider == null)
			{
				Debug.LogError("collider not found! name: " + this.name);
				return;
			}

            // OnComplete rolls for the special run animation each time a clip finishes.
            m_skeletonAnimation.state.Complete += OnComplete;
        } else {
            return;
		}		

		m_rigidbody = GetComponent<Rigidbody2D>();
		m_render = GetComponent<Renderer>();

		m_specialCharState = eSpecialCharState.SCS_NONE;

		// The listener is added if absent and then disabled below. SetResume turns it back on when
		// the game leaves a pause.
		m_audioListener = gameObject.GetComponent<AudioListener>();
		if (m_audioListener == null)
		{
			m_audioListener = gameObject.AddComponent<AudioListener>();
		}

		// Two extra sources. m_audioPick only plays coins, with a pitch set per pickup. m_audio2
		// plays landing, water and happy sounds apart from the clips driven by state changes.
		m_audioPick = gameObject.AddComponent<AudioSource>();
		m_audioPick.playOnAwake = false;
		
		m_audio2 = gameObject.AddComponent<AudioSource>();
		m_audio2.playOnAwake = false;
		m_audio2.Stop();

        // Runs OnStateChanged for idle: idle animation, zero speed, hidden shadow and gravity 2.
        SetState(eCharacterState.STATE_IDLE);

        EnableAudioListener(false);

        // Mission tags are built hidden above the head, the icon 3.5 and the timer 4.5 units up,
        // at double scale. ShowMissionTag and ShowMissionTimeTag fill them in and show them.
        if (missionTag == null)
        {
            string path = "SceneObjects/Mission/MissionIconTag";
            missionTag = (GameObject)Instantiate(Resources.Load(path));
            missionTag.gameObject.transform.parent = transform;
            missionTag.transform.localPosition = new Vector3(0.5f, 3.5f, 0);
            missionTag.transform.localScale = new Vector3(2f, 2f, 2f);
            missionTag.gameObject.SetActive(false);
        }

        if (missionTimeTag == null)
        {
            string path = "SceneObjects/Mission/MissionTimeTag";
            missionTimeTag = (GameObject)Instantiate(Resources.Load(path));
            missionTimeTag.gameObject.transform.parent = transform;
            missionTimeTag.transform.localPosition = new Vector3(0.5f, 4.5f, 0);
            missionTimeTag.transform.localScale = new Vector3(2f, 2f, 2f);
            missionTimeTag.gameObject.SetActive(false);
        }
    }

    public eSpecialCharState SpecialState
	{
		get { return m_specialCharState; }
	}

	public void SetSpecialState(eSpecialCharState scs)
	{
		if (m_specialCharState != scs)
		{
			m_specialCharState = scs;
		}
	}

	/// <summary>
	/// Stops the same AudioSource that OnStateChanged loads with the run, jump and death clips.
	/// </summary>
	public void StopCurrentAudio()
	{
		this.GetComponent<AudioSource>().Stop();
	}

	/// <summary>
	/// Ignores a repeat of the current state. Ignores any change out of god mode while SkillGodMode
	/// or GodModeBase still reports god. Ignores every change once dying. Otherwise it records the
	/// old state and runs OnStateChanged.
	/// </summary>
	public void SetState(eCharacterState state)
	{
		if (m_characterState == state)
			return;

		if (m_characterState  == eCharacterState.STATE_GOD) {			
			if(Skill_God != null && Skill_God.IsGod) {
				return;
			}

			GodModeBase godModeBase = GetComponent<GodModeBase>();
			if(godModeBase && godModeBase.IsGod())
				return;
		}

		if (m_characterState == eCharacterState.STATE_DYING)
			return;

		m_preCharacterState = m_characterState;

		m_characterState = state;

		OnStateChanged();
	}

	public eCharacterState GetState()
	{
		return m_characterState;
	}

	/// <summary>
	/// First undoes what the previous state left behind, then sets up the new one. Gravity scale is
	/// the main physics switch here: 2 for ground states, -1 so a swimmer floats up, and 0 while
	/// falling at a fixed speed.
	/// </summary>
	protected virtual void OnStateChanged()
	{
		this.GetComponent<AudioSource>().Stop();
		if (m_preCharacterState == (eCharacterState.STATE_SWIMMING)) {
			// remove effect: bubbles
			if (m_vfxSwimBubble != null) {
				Destroy(m_vfxSwimBubble);
				m_vfxSwimBubble = null;
			}

			// Otherwise the dive tilt from DiveAnimation would stay on the root bone.
			this.m_rootBone.Rotation = 0f;
		}

		// flapping
		else if (m_preCharacterState == (eCharacterState.STATE_FLAPPING)) {
			this.m_rootBone.Rotation = 0f;
		}

		// running
		else if (m_preCharacterState == (eCharacterState.STATE_RUNNING)) {
			// SprintAnimation speeds up skeleton playback while running; every other state plays
			// at the normal rate.
			this.m_skeletonAnimation.timeScale = 1f;
		} else if (m_preCharacterState == (eCharacterState.STATE_FALL)) {
			this.transform.rotation = Quaternion.identity;		
			// The fall state lets the body rotate. Leaving it rights the character and locks
			// rotation again.
			m_rigidbody.fixedAngle = true;
		} else if (m_preCharacterState == eCharacterState.STATE_GOD) {
            // God mode made the body a kinematic trigger; this restores normal collisions.
            this.m_collider.isTrigger = false;
            this.m_rigidbody.isKinematic = false;
        }

        switch (m_characterState)
		{
		case eCharacterState.STATE_RUNNING:
            ShowShadow(true);                 

            // A landing plays jumpdown once and queues run. RefreshSkin sets a zero mix between
            // the two, so the switch is instant.
            SetAnimation(JUMP_DOWN_ANIMATION, false);
            AddAnimation(eAnimationPriority.PRIORITY_DEFAULT, RUN_ANIMATION, true, 0);            

            // Each landing drops any sprint bonus back to base speed.
            m_speed = m_InitSpeed;
			m_rigidbody.velocity = Vector2.right * m_speed;
			this.GetComponent<AudioSource>().clip = m_soundRun;
			this.GetComponent<AudioSource>().loop = true;
            m_specialCharState = eSpecialCharState.SCS_NONE;

            this.GetComponent<AudioSource>().Play();
			SetGravityScale(2f);
			break;
		case eCharacterState.STATE_JUMPING:
			// A new jump makes the double jump available again and restarts the SkillAgainJump
			// count.
			m_isDoubleJump = false;
			
			SkillAgainJump agajanJump = GetComponent<SkillAgainJump>();
            if(agajanJump != null)
            {
                agajanJump.JumpTimesReset();
            }

			string animationType = JUMP_ANIMATION;

			// A jump cached just before landing uses its own clip.
			if(m_cacheJumpCommand)
			{
				animationType = CACHE_JUMP_ANIMATION;
				m_cacheJumpCommand = false;
			}

			SetAnimation(animationType, false);                       
			

			this.GetComponent<AudioSource>().clip = m_soundJump;
			this.GetComponent<AudioSource>().loop = false;
			this.GetComponent<AudioSource>().Play();

			break;
		case eCharacterState.STATE_SWIMMING:
			if (m_vfxSwimBubble == null) {
				// The bubble trail is created once per swim and destroyed when swimming ends.
				m_vfxSwimBubble = Instantiate(Resources.Load("VFX/SwimBubbleTrail")) as GameObject;
				if (m_vfxSwimBubble != null) {
					m_vfxSwimBubble.transform.SetParent(this.transform);
					m_vfxSwimBubble.transform.localScale = Vector3.one;
					m_vfxSwimBubble.transform.localPosition = Vector3.right;
					m_vfxSwimBubble.GetComponent<Renderer>().sortingLayerName = "FGVFX";
					m_vfxSwimBubble.GetComponent<ParticleSystem>().Play();
				}
			}
				
			// DiveAnimation tilts this bone while swimming.
			this.m_rootBone = this.m_skeletonAnimation.skeleton.FindBone("root");
			string animationName = SWIM_ANIMATION;
			SkillEatFish skillEatFish = this.GetComponent<SkillEatFish>();
			if (skillEatFish && skillEatFish.IsLaunch) {
				animationName = "swim_openmouth";
			}

			SetAnimation(animationName, true);
			m_speed = m_InitSpeed;
			ShowShadow(false);
			// Negative gravity pushes the swimmer up. FixedUpdate then switches gravity on each
			// step according to the water height.
			SetGravityScale(-1f);
			break;
		case eCharacterState.STATE_FLAPPING:
			this.m_rootBone = this.m_skeletonAnimation.skeleton.FindBone("root");
			SetAnimation(FLY_ANIMATION, true);
           
			
			if(m_preCharacterState != eCharacterState.STATE_FLAPPING)
			{
				//Remove the attachment
				Wings wings = GetComponentInChildren<Wings>();
				if(wings != null)
				{
					wings.gameObject.SetActive(false);
				}
			}
			break;
		case eCharacterState.STATE_IDLE:
			// Cleared so SetAnimation cannot skip idle because of a stale name.
			m_currentAnimation = string.Empty;
			SetAnimation(IDLE_ANIMATION, true);
			m_speed  = 0f;
            ShowShadow(false);
			SetGravityScale(2f);
			
			this.GetComponent<AudioSource>().clip = null;
			this.GetComponent<AudioSource>().Stop();
			// Only character ID 151 hides its SkillGhostForm coin progress here.
			if (this.GetCharacterID() == 151) {
				SkillGhostForm skillGhost = this.GetComponent<SkillGhostForm>();
				if (skillGhost) {
					skillGhost.HideCoinProgress();
				}
			}
			break;
		case eCharacterState.STATE_INIT:
			m_currentAnimation = string.Empty;
			// Init reuses the swim clip at zero speed. FixedUpdate leaves the body alone in this
			// state until OnCollisionEnter2D sees a floor.
			SetAnimation(SWIM_ANIMATION, true);
			m_speed = 0f;
            ShowShadow(false);

			this.SetGravityScale(2f);
			
			this.GetComponent<AudioSource>().clip = null;
			this.GetComponent<AudioSource>().Stop();
			if (this.GetCharacterID() == 151) {
				SkillGhostForm skillGhost = this.GetComponent<SkillGhostForm>();
				if (skillGhost) {
					skillGhost.HideCoinProgress();
				}
			}
			break;

		case eCharacterState.STATE_DYING:
			// Dying resets the priority, so death animations set later always play.
			m_currentAniPriority = eAnimationPriority.PRIORITY_DEFAULT;

			//Stop animation
			m_skeletonAnimation.state.ClearTracks();

			this.GetComponent<AudioSource>().clip = m_soundDeath;
			this.GetComponent<AudioSource>().loop = false;
			this.GetComponent<AudioSource>().Play();
			// The global music source goes through the SFX mixer group while dying. Reviving sets
			// the group back to null and plays the music again.
			GameObject global = Singleton<GameManager>.Instance ().GetGlobal ();
			if (global) {
				AudioSource globalAudioSource = global.GetComponent<AudioSource> ();
				if (globalAudioSource) {
					var audioMixerSFX = global.GetComponent<Global>().m_mixerGroup;
					globalAudioSource.outputAudioMixerGroup = audioMixerSFX;
				}
			}

			GameController gameController = SingletonBehaviour<GameController>.Instance();
			if(gameController != null)
			{
				Room activeRoom = gameController.GetActiveRoom();
				if(activeRoom != null)
				{
					activeRoom.PauseMusic();
				}
			}
            break;
		case eCharacterState.STATE_FALL:	
			// Floats down at a constant speed with gravity 0. Setting m_speed to 0 stops
			// horizontal drift unless Thrown sets a speed afterwards.
			SetAnimation(FLOAT_ANIMATION, true);
			m_speed = 0;
			ShowShadow(false);
			SetGravityScale(0);			
			m_rigidbody.velocity = -Vector2.up * m_fallSpeed;
			m_rigidbody.fixedAngle = false;			
			break;
		case eCharacterState.STATE_GOD:
			// God mode turns the body into a kinematic trigger at rest, and FixedUpdate no longer
			// moves it.
			m_collider.isTrigger = true;
			m_rigidbody.isKinematic = true;
			m_rigidbody.velocity = Vector2.zero;
            ShowShadow(false);
			break;
            
        case eCharacterState.STATE_REVIVE:
            // Resume background music
            GameObject globalGameObject = Singleton<GameManager>.Instance().GetGlobal();            
            if (globalGameObject)
            {
                AudioSource globalAudioSource = globalGameObject.GetComponent<AudioSource>();
                if (globalAudioSource)
                {                    
                    globalAudioSource.outputAudioMixerGroup = null;
                    globalAudioSource.Play();
                }
            }
            
            //show off letterbox
            UIInfo uiInfo = SingletonBehaviour<UIManager>.Instance().InfoUI();
            // Reviving restores the letterbox on the info UI.
            uiInfo.ShowLetterBox();
            break;

		default:
			SetGravityScale(2f);
			break;
		}
	}

	#endregion

	/// <summary>
	/// Spine calls this each time an animation on any track completes. While running with the plain
	/// run clip, a random roll below SpecialRunChance plays run_special once and queues run again
	/// after one second.
	/// </summary>
	public void OnComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
        if (m_characterState == eCharacterState.STATE_RUNNING)
        {
            if (SpecialRunChance > UnityEngine.Random.Range(0f, 1f))
            {
                if (m_currentAnimation == RUN_ANIMATION)
                {                    
                    SetAnimation(RUN_SPECIAL, false);
                    AddAnimation(eAnimationPriority.PRIORITY_DEFAULT, RUN_ANIMATION, true, 1);
                    SingletonBehaviour<AudioManager>.Instance().Play(m_soundRunSpecial, transform);
                    return;
                }
            }
        }
	}

	#region Skeleton animation

	/// <summary>
	/// Update calls this on every paused frame, and the flag makes it act only once. The velocity
	/// is kept and the body is put to sleep so it can resume unchanged.
	/// </summary>
	public void SetPause()
	{
		if (!m_isPause) {
			m_isPause = true;
			if (m_rigidbody) {
				m_keepVelocity = this.m_rigidbody.velocity;
				m_rigidbody.Sleep();
			}
			this.m_skeletonAnimation.timeScale = 0f;
		}
	}

	/// <summary>
	/// Undoes SetPause once the game runs again. This is also the only place in this class that
	/// turns on the audio listener Awake disabled.
	/// </summary>
	public void SetResume()
	{
		if (m_isPause) {
			m_isPause = false;
			if (m_rigidbody) {
				m_rigidbody.WakeUp();
				this.m_rigidbody.velocity = m_keepVelocity;
            }
			this.m_skeletonAnimation.timeScale = 1f;

            //auto re-enable audio listener            
            if (m_audioListener != null)
            {
                m_audioListener.enabled = true;
            }
        }
	}

    private void EnableAudioListener(bool enabled)
    {        
        if (m_audioListener != null)
        {
            m_audioListener.enabled = enabled;
        }
    }

	/// <summary>
	/// Runs after each SetAnimation. Switching animation while dying from the meat death halves a
	/// circle collider's radius, once per such switch.
	/// </summary>
	private void OnAnimationSwich(string lastAnimation)
	{
		if (m_currentAnimation == DEATH_MEAT_ANIMATION && m_characterState == eCharacterState.STATE_DYING) {
			CircleCollider2D cc = m_collider as CircleCollider2D;
			if (cc) {
				cc.radius *= 0.5f;
			}
		}
	}

	public void SetAnimation(string anim, bool loop)
	{
		SetAnimation (eAnimationPriority.PRIORITY_DEFAULT, anim, loop);
	}

	/// <summary>
	/// Swaps generic names for skill variants: a dark AttachmentFire changes run, and a launched
	/// SkillEatFire changes float and FALL_ANIMATION. Callers keep the unswapped name in
	/// m_currentAnimation.
	/// </summary>
	private void ModifyAnimation(ref string animationName)
	{
		if (animationName == RUN_ANIMATION) {
			AttachmentFire fire = GetComponent<AttachmentFire>();
			if(fire && fire.IsDark())
				animationName = fire.GetRunAnimation();
		}
		else if (animationName == FLOAT_ANIMATION) {
			SkillEatFire eatFire = GetComponent<SkillEatFire>();
			if (eatFire && eatFire.IsLaunch) {
				animationName = eatFire.FloatAnimation;
			}
		}
		else if (animationName == FALL_ANIMATION) {
			SkillEatFire eatFire = GetComponent<SkillEatFire>();
			if (eatFire && eatFire.IsLaunch) {
				animationName = eatFire.FallAnimation;
			}
		}
	}

	/// <summary>
	/// Plays on track 0 in two cases: the tracked name differs and index is at least the current
	/// priority, or the skeleton's playing animation name differs from anim, because &amp;&amp;
	/// binds before ||. Priority and tracked name are updated before ModifyAnimation swaps the
	/// name.
	/// </summary>
	public void SetAnimation(eAnimationPriority index, string anim, bool loop)
    {
        if (m_currentAnimation != anim && index >= m_currentAniPriority || m_skeletonAnimation.AnimationName != anim)
		{            
            m_currentAniPriority = index;

			string lastAnimation = m_currentAnimation;
			m_currentAnimation = anim;

			ModifyAnimation(ref anim);
			m_skeletonAnimation.state.SetAnimation(0, anim, loop);
			OnAnimationSwich(lastAnimation);
        }
    }

    /// <summary>
    /// Queues the clip on track 0 after the current one, so m_currentAnimation then names the
    /// queued clip, not the one still playing. A call with the name already tracked queues nothing.
    /// </summary>
    public void AddAnimation(eAnimationPriority index, string anim, bool loop, float delay)
    {
		if (m_currentAnimation != anim)
		{     
            m_currentAnimation = anim;
			ModifyAnimation(ref anim);
			m_skeletonAnimation.state.AddAnimation(0, anim, loop, delay);
        }
    }

    /// <summary>
    /// Clears the Spine track whose number equals the priority value, and drops the stored priority
    /// back to default if it was not above index.
    /// </summary>
    public void ClearAnimationPriority(eAnimationPriority index)
    {
        m_skeletonAnimation.state.ClearTrack((int)index);
        if((int)m_currentAniPriority <= (int)index)
        {
            m_currentAniPriority = eAnimationPriority.PRIORITY_DEFAULT;
        }
    }

	public string GetCurrentAnimation()
	{
		return m_currentAnimation;
	}

	#endregion

	#region Motion Behaviour

	public bool IsDead()
	{
		if (m_characterState == eCharacterState.STATE_DYING)
			return true;
		
		return false;
	}

	/// <summary>
	/// Dying or god mode; callers such as ResetVelocity then leave the body alone.
	/// </summary>
	public bool IsNotControl()
	{
		if (m_characterState == eCharacterState.STATE_DYING
			|| m_characterState == eCharacterState.STATE_GOD)
			return true;
		return false;
	}

	/// <summary>
	/// Negates gravity, zeroes velocity and snaps rotation by the new gravity sign. Update then
	/// spins the transform and mirrors x scale over about 0.1 s, and calls during that spin are
	/// ignored. Example: gravity 2 becomes -2, and with multiplier 1 it is still -2 after Update
	/// divides the multiplier out.
	/// </summary>
	public void ReverseGravity()
	{
		if (!_flagGravityReversed)
		{
			m_rigidbody.gravityScale *= -1f;

			_flagGravityReversed = true;
			m_rigidbody.gravityScale *= _GravityScaleMultipler;
			m_rigidbody.velocity = Vector2.zero;

            if (m_rigidbody.gravityScale > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(-180f, Vector3.forward);                
            }
            else
            {
                transform.rotation = Quaternion.identity;
            }

            _flipDelayTimer = 0f;
		}
	}

	/// <summary>
	/// Target of the delayed Invoke in Jump.
	/// </summary>
	private void SetJump()
	{
		SetState(eCharacterState.STATE_JUMPING);
	}

    /// <summary>
    /// Three cases. From running, or while jumping before the double jump, vertical velocity is
    /// zeroed and a jump applied: the first jump uses m_jumpForce and enters the jumping state 0.1
    /// s later, and the second uses m_againJumpForce. After the double jump, SkillAgainJump may
    /// grant another. Otherwise, if the floor is within m_closeFloorDistance below, the press is
    /// cached for the landing.
    /// </summary>
    public void Jump()
    {        
        if (IsDead())
            return;

        if (m_jumpBehavior == null) {
            AddJumpBehavior();
        }

		if (m_characterState == eCharacterState.STATE_RUNNING
			|| (m_isDoubleJumpAllowed
			&& m_characterState == eCharacterState.STATE_JUMPING
			&& !m_isDoubleJump)) {
			// Zeroing y makes each jump the same height whether the body was rising or falling.
			m_rigidbody.velocity = new Vector2(m_rigidbody.velocity.x, 0);

			//test: enable VFXJump
			GameObject go = Instantiate(Resources.Load("VFX/againjump")) as GameObject;
			if (go != null) {
				go.transform.position = transform.position + Vector3.up * 0.5f;
				go.GetComponent<ParticleSystem>().Play();
				GameObject.Destroy(go, 0.2f);
			}

			if (m_characterState == eCharacterState.STATE_JUMPING) {
				MissionManager.OnEvent (MissionEvent.RoomAction, new MissionRoomActionData ( MissionRoomAction.DonbleJumpArt));
			
				m_jumpBehavior.Jump(gameObject, m_againJumpForce);

				// Random.Range with ints excludes the top value, so this returns 1 or 2: an even
				// split between the two double jump clips.
				int jumpRandomType = UnityEngine.Random.Range (1, 3);
				if (jumpRandomType == 2)
					SetAnimation (CACHE_JUMP_ANIMATION, false);					
				else				
					SetAnimation (DOUBLE_JUMP_ANIMATION, false);
					
				
				m_isDoubleJump = true;
				SingletonBehaviour<AudioManager>.Instance().Play(m_soundDoubleJump, transform);				
			} else {
				m_jumpBehavior.Jump(gameObject, m_jumpForce);
				// The state stays running for 0.1 s after the impulse. SetJump then sets up the
				// jump clip and sound.
				Invoke("SetJump", 0.1f);

				PlayerEventParam pep;
				pep = new PlayerEventParam();
				pep.pe = RoDPlayerEvent.PE_CHAJUMP;
				Singleton<PlayerEventMgr>.Instance().SendEvent(pep);
			}

			SkillJumpBonus skillJumpBonus = GetComponent<SkillJumpBonus>();
			if (skillJumpBonus) {
				skillJumpBonus.OnJump();
			}
		} else if (m_characterState == eCharacterState.STATE_JUMPING) {
			SkillAgainJump agajanJump = GetComponent<SkillAgainJump>();
			if(agajanJump != null && agajanJump.IsCanJump())
			{
				agajanJump.AgainJump();
				SetAnimation(DOUBLE_JUMP_ANIMATION, false);
				return;
			}

			// The ray starts 1 unit above the character so it still hits floor the character is
			// touching. The distance is measured from the character's own position.
			int bitMask = 1 << LayerMask.NameToLayer("Floor");
			RaycastHit2D hit = Physics2D.Raycast(transform.position + Vector3.up * 1.0f, -Vector2.up, Mathf.Infinity, bitMask);
			if (hit.collider != null) {
				float dHeight = Mathf.Abs(hit.point.y - transform.position.y);
				if (dHeight < m_closeFloorDistance) {
					m_cacheJumpCommand = true;
				}
			}
		}
	}

	public virtual void ResetSpeed()
	{
		m_speed = m_InitSpeed;
	}

	/// <summary>
	/// Adds m_sprintAdditionSpeed, capped at m_maxSpeed, and restarts the hold delay. With the
	/// defaults, starting from 8, three calls give 11, 14, then 15.
	/// </summary>
	public virtual void Sprint()
	{		
		if (IsDead())
		{
			return;
		}

        m_speed += m_sprintAdditionSpeed;

		if(m_speed > m_maxSpeed)
		{
			m_speed = m_maxSpeed;
		}

		// Speed holds until SprintAnimation counts this below zero; FixedUpdate then decays it.
		_speedReducingTimer = m_SpeedReducingDelay;

		GameObject go = Instantiate(Resources.Load("VFX/ChaserSprint_small")) as GameObject;
		if(go != null)
		{
			go.transform.SetParent(this.transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.up;
			GameObject.Destroy(go, 0.2f);
		}

        this.GetComponent<AudioSource>().PlayOneShot(m_soundSprint);		
	}

    /// <summary>
    /// Same boost with a caller-given cap and a different burst effect. This overload is not
    /// virtual.
    /// </summary>
    public void Sprint(float maxSpeed)
    {
        if (IsDead())
        {
            return;
        }

        m_speed += m_sprintAdditionSpeed;

        if (m_speed > maxSpeed)
        {
            m_speed = maxSpeed;
        }

        _speedReducingTimer = m_SpeedReducingDelay;

        GameObject go = Instantiate(Resources.Load("VFX/Dinosaur_firework")) as GameObject;
        if (go != null)
        {
            go.transform.SetParent(this.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.up;
            go.GetComponent<ParticleSystem>().Play();
            GameObject.Destroy(go, 0.2f);
        }

        this.GetComponent<AudioSource>().PlayOneShot(m_soundSprint);
    }

    /// <summary>
    /// Starts a dive only once. FixedUpdate then forces the downward velocity on every step, and
    /// DiveAnimation tilts the root bone. With SkillEatFish launched and eating, the clip is left
    /// as it is so the eating animation keeps playing.
    /// </summary>
    public virtual void SwimDive()
	{
		if (IsDead())
			return;

		if (m_isSwimDiving == true)
			return;
		
		this.GetComponent<AudioSource>().PlayOneShot(m_soundSwim);
        
        m_isSwimDiving = true;

		string animation = DIVE_ANIMATION;

		SkillEatFish skillEatFish = this.GetComponent<SkillEatFish>();
		if (skillEatFish && skillEatFish.IsLaunch) {
			animation = "swim2_openmouth";
			if (!skillEatFish.IsEating()) {
				m_currentAnimation = animation;
				m_skeletonAnimation.state.SetAnimation(0, animation, true);
			}
		} else {
			m_currentAnimation = animation;
			m_skeletonAnimation.state.SetAnimation(0, animation, true);
		}

		//Test: animation of swim down.
        GameObject go = Instantiate(Resources.Load("VFX/vfx_swimdown")) as GameObject;
        if (go != null)
        {
            go.transform.position = this.transform.position + Vector3.left * 0.5f;
            go.GetComponent<ParticleSystem>().Play();
            GameObject.Destroy(go, 2.2f);
        }
    }

	/// <summary>
	/// Ends a dive: vertical velocity is cut to zero and the swim clip plays again, unless
	/// SkillEatFish is eating.
	/// </summary>
	public void StopSwimDive()
	{
		if (m_isSwimDiving == true) {
			Vector3 velocity = this.m_rigidbody.velocity;
			velocity.y = 0f;
			this.m_rigidbody.velocity = velocity;
			m_isSwimDiving = false;

			string animation1 = DIVE_ANIMATION;
			string animation2 = SWIM_ANIMATION;

			SkillEatFish skillEatFish = this.GetComponent<SkillEatFish>();
			if (skillEatFish && skillEatFish.IsLaunch) {
				animation1 = "swim2_openmouth";
				animation2 = "swim_openmouth";
				if (!skillEatFish.IsEating()) {
					m_currentAnimation = animation2;
					m_skeletonAnimation.state.SetAnimation(0, animation2, true);
				}
			} else {
				m_currentAnimation = animation2;
				m_skeletonAnimation.state.SetAnimation(0, animation2, true);
			}
		}
	}

	/// <summary>
	/// Needs a fly behavior from AddFlyBehavior. While stuck in slime, each flap only counts down.
	/// The third flap frees the character: particles and sound play, the sprite is hidden, the blob
	/// is destroyed 0.9 s later, and that flap gives no lift. Otherwise Flap enters flapping and
	/// applies m_flapForce.
	/// </summary>
	public void Flap()
	{		
		if (IsDead()) 
			return;

        if(m_flyBehavior == null)
        {
            return;
        }

        if (m_stuckInSlimeInstance != null)
		{
			m_counterNumFlapsTillUnstuck = m_counterNumFlapsTillUnstuck - 1;
			if (m_counterNumFlapsTillUnstuck <= 0)
			{
				var particleSystem = m_stuckInSlimeInstance.GetComponent<ParticleSystem>();
				if (particleSystem != null)
				{
                    particleSystem.Play();
				}
                
                var renderer = m_stuckInSlimeInstance.GetComponentInChildren<tk2dSprite>();
                if (renderer != null)
                {
                    renderer.gameObject.SetActive(false);
                }

                var audioSource = m_stuckInSlimeInstance.GetComponent<AudioSource>();
            	if (audioSource != null)
            	{
                	audioSource.Play();
            	}

				Destroy(m_stuckInSlimeInstance, 0.9f);				
				// Cleared at once, so the next flap lifts even though the blob object lives 0.9 s
				// longer.
				m_stuckInSlimeInstance = null;

				if (!this.IsDead())
				{
					MissionManager.OnEvent (MissionEvent.RoomAction, new MissionRoomActionData ( MissionRoomAction.FlapSlimeBulletOff ));
				}					
			}

			return;
		}

		SetState(CharacterBase.eCharacterState.STATE_FLAPPING);

		m_flyBehavior.Flap(gameObject, m_flapForce);

        SkillFlapBonus skillFlapBonus = GetComponent<SkillFlapBonus>();
        if(skillFlapBonus)
        {
            skillFlapBonus.OnFlap();
        }
        
        this.GetComponent<AudioSource>().PlayOneShot(m_soundFlap);

        PlayerEventParam pep;
        pep = new PlayerEventParam();
        pep.pe = RoDPlayerEvent.PE_CHAFLAP;
        Singleton<PlayerEventMgr>.Instance().SendEvent(pep);
    }

	/// <summary>
	/// Tilts the root bone down while diving and back to level otherwise, at m_diveMaxAngle /
	/// m_diveTime degrees per second. The defaults give 30 degrees per second, reaching -30 after
	/// one second.
	/// </summary>
	private void DiveAnimation()
	{
		if (m_characterState == eCharacterState.STATE_SWIMMING) {
			if (m_isSwimDiving) {
				if (this.m_rootBone.Rotation > -m_diveMaxAngle) {
					this.m_rootBone.Rotation -= m_diveMaxAngle / m_diveTime * Time.deltaTime;
				}
			} else {
				if (this.m_rootBone.Rotation < 0f) {
					this.m_rootBone.Rotation += m_diveMaxAngle / m_diveTime * Time.deltaTime;
				}
			}
		}
	}

	/// <summary>
	/// Tilts nose-down while falling faster than m_dropSpeed and levels out while rising; between
	/// those speeds the tilt holds. Defaults: down at 90 degrees per second to -90, back up at 180
	/// degrees per second.
	/// </summary>
	private void FlapAnimation()
	{
		if (m_characterState == eCharacterState.STATE_FLAPPING) {
			if (m_rigidbody.velocity.y < m_dropSpeed) {
				if (this.m_rootBone.Rotation > -m_dropMaxAangle) {
					this.m_rootBone.Rotation -= m_dropMaxAangle / m_dropTime * Time.deltaTime;
				}
			} else if (m_rigidbody.velocity.y > 0f) {
				if (this.m_rootBone.Rotation < 0f) {
					this.m_rootBone.Rotation += m_dropMaxAangle / m_dropLiftTime * Time.deltaTime;
				}
			}
		}
	}

	/// <summary>
	/// While running above base speed, swaps run for run_fast and scales skeleton playback so base
	/// speed maps to 2 / (max / base) and max speed maps to 2. Defaults: the factor is 2 / (15 / 8)
	/// = 1.067, so at speed 11 timeScale is 1.067 × 11 / 8 = 1.47. At or below base speed, run_fast
	/// switches back to run at rate 1.
	/// </summary>
	private void SprintAnimation()
	{
		if (m_characterState == eCharacterState.STATE_RUNNING) {
			if (m_speed > m_InitSpeed) {
				if (this.m_currentAnimation == RUN_ANIMATION) {
                    SetAnimation(SPRINT_ANIMATION, true);
                    var renderFire = GetComponent<AttachmentFire>();
                    if (renderFire)
                        renderFire.Burst();
                }
                float resultMultipler = 2f / (m_maxSpeed / m_InitSpeed);
                m_skeletonAnimation.timeScale = resultMultipler * (m_speed / m_InitSpeed);

				// The sprint hold only counts down here, so it runs in frame time and only while
				// running fast.
				if (_speedReducingTimer > 0f)
					_speedReducingTimer -= Time.deltaTime;
			} else {
				if (this.m_currentAnimation == SPRINT_ANIMATION) {
					m_skeletonAnimation.timeScale = 1f;					
                    SetAnimation(RUN_ANIMATION, true);
                    var renderFire = GetComponent<AttachmentFire>();
                    if (renderFire)
						renderFire.Revert();
                }
			}
		}
	}

	/// <summary>
	/// Lowers alpha by one per second of scaled time, down to zero. Update calls it only after a
	/// fire death.
	/// </summary>
	void FadeOut()
	{
		if (this.m_skeletonAnimation && this.m_skeletonAnimation.skeleton.A > 0f) {
			this.m_skeletonAnimation.skeleton.A -= Time.deltaTime;
			if (this.m_skeletonAnimation.skeleton.A < 0f)
				this.m_skeletonAnimation.skeleton.A = 0f;
		}
	}

	#endregion

	#region Update

	/// <summary>
	/// Runs every frame: pause handling first, then the gravity flip spin, then either the
	/// select-out drop or the shadow, tilt, sprint and position checks.
	/// </summary>
	void Update()
	{
		// While paused, nothing else in Update runs, including the flip timer.
		if (Helper.IsGamePaused ()) {
			SetPause ();
			return;
		} else {
			SetResume ();
		}			

		#region Gravity Flip Animation

		if (_flagGravityReversed)
		{
			_flipDelayTimer += Time.deltaTime;

			// The spin lasts 0.1 s scaled by timeScale, and the rotation rate below is 180 degrees
			// divided by that span.
			if (_flipDelayTimer > 0.1f * Time.timeScale)
			{
				Vector3 newScale = transform.localScale;
				// Mirroring x when the spin ends keeps the character facing forward on the flipped
				// side.
				newScale.x *= -1f;
				transform.localScale = newScale;

				_flipDelayTimer = 0f;
				_flagGravityReversed = false;
				// Removes the factor ReverseGravity multiplied in.
				m_rigidbody.gravityScale /= _GravityScaleMultipler;
			}
			else
			{
				transform.Rotate(0f, 0f, 180f / (0.1f * Time.timeScale) * Time.deltaTime);
			}
		}

		#endregion

		// During select-out, the character drops until it reaches the main room's suck point. It
		// is then destroyed and the capsule closes.
		if (m_characterState == eCharacterState.STATE_SELECTOUT) {
            Vector3 suckPoint = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom().GeSuckPoint();
            if (this.transform.position.y <= suckPoint.y) 
            {
                GameObject.Destroy(this.gameObject);
                GameObject capsuleBottom = GameObject.Find("CapsuleBottom");
                if(capsuleBottom != null)
                {
                    Spine.Unity.SkeletonAnimation skeletonAnimation = capsuleBottom.GetComponent<Spine.Unity.SkeletonAnimation>();
                    if(skeletonAnimation != null)
                    {
                        skeletonAnimation.state.SetAnimation(0, "capsule_close", false);
                    }
                }
            }
        } else {
            RefreshShadow();

            DiveAnimation();
            FlapAnimation();
            SprintAnimation();

            UpdatePos();

			if (IsDead () && m_deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_FIRE) {
				FadeOut ();
			}
        }
	}

	#endregion

	#region LateUpdate

	/// <summary>
	/// On each physics step: holds the body still while paused or loading, does nothing in the
	/// dying, idle, init and god states, and otherwise decays sprint speed, overwrites x velocity
	/// and handles water.
	/// </summary>
	void FixedUpdate()
	{                
		if (pauseToLoadingRoom || Helper.IsGamePaused())
        {
            Vector2 vel = m_rigidbody.velocity;
            vel.x = 0.0f;
            vel.y = 0.0f;
            m_rigidbody.velocity = vel;
            return;
		}

        // SetPause put the body to sleep; nothing here may wake it.
        if (m_isPause)
        {
            return;
        }

		if (m_characterState == eCharacterState.STATE_DYING
			|| m_characterState == eCharacterState.STATE_IDLE
			|| m_characterState == eCharacterState.STATE_INIT
            || m_characterState == eCharacterState.STATE_GOD)
        {
            return;
        }

		// Decay starts only after the sprint hold timer has gone negative.
		if (m_speed > m_InitSpeed && _speedReducingTimer < 0f) {
			m_speed = Mathf.MoveTowards (m_speed, m_InitSpeed, m_sprintReductionSpeed);
		}

		Vector3 velocity = m_rigidbody.velocity;

		// x velocity is rewritten on every step, so a horizontal impulse from elsewhere lasts only
		// until the next step in these states.
		velocity.x = m_speed * m_speedMultiplier;

		if (m_characterState == eCharacterState.STATE_SWIMMING) {
			// Diving overrides vertical velocity instead of adding force, so the dive rate is
			// constant.
			if (this.m_isSwimDiving) {
				velocity.y = -SWIM_DIVE_FORCE * m_diveMultiplier;
			}

			Vector3 currentCharacterPos = this.gameObject.transform.position;
			// Above the surface, rising speed is capped at 0.2 and gravity grows with height: 0.5
			// above the water gives scale 1, and 1.5 above gives 3. Below the surface, gravity -1
			// lifts the swimmer back up.
			if (currentCharacterPos.y > m_waterHeight) {
				if (velocity.y > 0.0f) {
					velocity.y = 0.2f;
				}
				SetGravityScale(2f * (currentCharacterPos.y - this.m_waterHeight));
			} else {
				SetGravityScale(-1f);
			}
		}

		m_lastPositionX = this.transform.position.x;

		this.m_rigidbody.velocity = velocity;
	}

	#endregion		

	#region Collision

	/// <summary>
	/// AnimTrigger zones, while running, play run_special once and queue run again. The sound plays
	/// even when another run clip is showing.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{		
		if (other.CompareTag ("AnimTrigger")) {
            if (m_characterState == eCharacterState.STATE_RUNNING)
            {
                if (m_currentAnimation == RUN_ANIMATION)
                {                            
                    SetAnimation(RUN_SPECIAL, false);
                    AddAnimation(eAnimationPriority.PRIORITY_DEFAULT, RUN_ANIMATION, true, 0);
                }
                SingletonBehaviour<AudioManager>.Instance().Play(m_soundRunSpecial, transform);
            }
        }
	}

	/// <summary>
	/// During select-out, hitting another Player-tagged object disables all of this character's
	/// colliders and pushes the body down toward the suck point that Update checks. Otherwise, a
	/// floor hit in any state except dying, running or revive counts as a landing.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other)
	{
        if(m_characterState == eCharacterState.STATE_SELECTOUT)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                Collider2D[] cols = GetComponentsInChildren<Collider2D>();
                for (int i = 0; i < cols.Length; ++i)
                {
                    cols[i].enabled = false;
                }

                Rigidbody2D rg = GetComponent<Rigidbody2D>();
                if(rg != null)
                {
                    rg.AddForce(Vector2.down * 1000);
                }
            }

            return;
        }
        
		if(LayerMask.LayerToName(other.gameObject.layer) == "Floor" && m_characterState != eCharacterState.STATE_DYING && m_characterState != eCharacterState.STATE_RUNNING && m_characterState != eCharacterState.STATE_REVIVE)
		{
			m_audio2.PlayOneShot(m_soundOnGround);
            if (OnEnterFloor != null)
            {
                OnEnterFloor(this);                
            }

			// First landing after init: the camera follows normally again, and time scale returns
			// to 1 after StartRun slowed it. An unused SkillGodMode that is not the ice queen
			// takes over, and then the landing does not switch to running.
			if (m_characterState == eCharacterState.STATE_INIT) {
				SingletonBehaviour<GameController>.Instance().NormalFollow();

				Time.timeScale = 1f;

				if (Skill_God != null && !Skill_God.IsUsed() && !Skill_God.m_isIceQueen) {
					Skill_God.SetGodMode();
					return;
				} else {
					SkillShield skillShield = GetComponent<SkillShield>();
					if(skillShield != null)
					{
						skillShield.TakeEffect();
					}

					// SkillSpeedUp applies the tail room's difficulty data to the game speed.
					if (GetComponent<SkillSpeedUp>() != null) {
						RoomBase tailRoom = SingletonBehaviour<GameController>.Instance().GetTailRoom() as RoomBase;
						if(tailRoom)
						{
							DifficultyCurve.Data data = tailRoom.GetDifficultyCurveData();
							SingletonBehaviour<GameController>.Instance().SetGameSpeedUp(data);
						}
					}
				}
			}

			SetState(eCharacterState.STATE_RUNNING);

            // The cached jump runs right after the running state is set, so it counts as a jump
            // from the ground.
            if (m_cacheJumpCommand)
            {
                Jump();
            }
		}
	}

    /// <summary>
    /// Fires the dead-on-floor event on every physics step while touching the floor, so listeners
    /// are called repeatedly.
    /// </summary>
    void OnCollisionStay2D(Collision2D other)
	{
        if (IsDead())
        {
            if (other.gameObject.layer.Equals(LayerMask.NameToLayer("Floor")))
            {
                if (OnDeadOnFloor != null)
                {
                    OnDeadOnFloor(this);
                }
            }
        }
	}

	#endregion

	#region Shadow

	/// <summary>
	/// Looks for a child named character_shadow. Without one, the shadow methods do nothing, except
	/// HideShadow.
	/// </summary>
	private void CreateShadow()
	{
		m_shadow = transform.Find ("character_shadow");
        if (m_shadow)
        {
            m_shadowInfo.m_shadowMaxScale = m_shadow.localScale;
        }			
	}

	public void HideShadow()
	{
		m_shadow.gameObject.SetActive(false);
	}

    /// <summary>
    /// Raycast result reused between frames.
    /// </summary>
    RaycastHit2D hit = new RaycastHit2D();
    /// <summary>
    /// Places the shadow where a downward ray from just above the character meets floor or slime,
    /// and shrinks it with height: scale = max × (1 − scaleFactor × height / jumpMaxDistance). With
    /// the defaults, 2.4 above the ground gives half the maximum. Scale is clamped to min and max,
    /// and each sprite's alpha follows scale.x clamped to 0..1. With no hit, the shadow moves to 10
    /// units below the world origin.
    /// </summary>
    void RefreshShadow()
    {
        if (m_shadow && m_shadow.gameObject.activeInHierarchy)
        {
            //http://stackoverflow.com/questions/10616650/how-do-i-make-an-excluding-layermask-in-unity-3d
            int bitMask = 1 << LayerMask.NameToLayer("Floor") | 1 << LayerMask.NameToLayer("Slime");
            hit = Physics2D.Raycast(transform.position + Vector3.up * 0.1f, -Vector2.up, Mathf.Infinity, bitMask);
            if (hit.collider != null)
            {
                float dHeight = Mathf.Abs(hit.point.y - transform.position.y);
                m_shadow.position = (Vector2)hit.point;
                m_shadowScale = m_shadowInfo.m_shadowMaxScale * (1f - (m_shadowInfo.m_scaleFactor) * dHeight / m_shadowInfo.m_jumpMaxDistance);
                //clamp shadow
                if (m_shadowScale.x > m_shadowInfo.m_shadowMaxScale.x || m_shadowScale.y > m_shadowInfo.m_shadowMaxScale.y)
                {
                    m_shadowScale = m_shadowInfo.m_shadowMaxScale;
                }
                else if (m_shadowScale.x < m_shadowInfo.m_shadowMinScale.x || m_shadowScale.y < m_shadowInfo.m_shadowMinScale.y)
                {
                    m_shadowScale = m_shadowInfo.m_shadowMinScale;
                }
                m_shadow.localScale = m_shadowScale;

                var spriteRenderers = m_shadow.GetComponents<SpriteRenderer>();

                for (int i = 0; i < spriteRenderers.Length; ++i)
                {
                    var color = spriteRenderers[i].color;
                    color.a = Mathf.Clamp01(m_shadowScale.x);
                    spriteRenderers[i].color = color;
                }
            }
            else
            {
                m_shadow.position = Vector3.down * 10f;
            }
        }
    }
	#endregion

	#region Debug

	/// <summary>
	/// When the condition holds and the character is more than 200 units from the next room,
	/// velocity is zeroed and the character is moved onto that room's position.
	/// </summary>
	void UpdatePos()
	{
		if (Time.time % 10f < Time.deltaTime
			&& SingletonBehaviour<GameController>.Instance().GetNextRoom() != null
			&& m_rigidbody != null)
        {
            Vector3 refrencePos = SingletonBehaviour<GameController>.Instance().GetNextRoom().transform.position;

            if(Vector3.Distance(transform.position, refrencePos) > 200f)
            {
                Vector2 vel = m_rigidbody.velocity;
                vel.x = 0;
                vel.y = 0;
                m_rigidbody.velocity = vel;                
                transform.position = refrencePos;                
            }
        }
	}
	#endregion

	#region Speed

	/// <summary>
	/// Replaces the speed multiplier. Above 1 while running, it also shows a burst and the stand
	/// clip. A multiplier of 0 stops horizontal motion.
	/// </summary>
	public void ChangeSpeed(float givenMultiplier)
	{
		m_speedMultiplier = givenMultiplier;
		if (givenMultiplier > 1f && m_characterState == eCharacterState.STATE_RUNNING) {
            if(givenMultiplier > 1f)
            {
                GameObject go = Instantiate(Resources.Load("VFX/ChaserSprint_small")) as GameObject;
                if (go != null)
                {
                    go.transform.SetParent(this.transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.up;
                    GameObject.Destroy(go, 0.2f);
                }
            }
			SetAnimation(STAND_ANIMATION, true);
		}
	}

	public void ChangeToNormalSpeed()
	{
		m_speedMultiplier = 1f;
		if (m_characterState == eCharacterState.STATE_RUNNING) {			
			SetAnimation(RUN_ANIMATION, true);
		}
	}

	/// <summary>
	/// Only the latest call's delay applies; any earlier pending revert is cancelled.
	/// </summary>
	public void RevertSpeedInFuture(float givenDelay)
	{
		CancelInvoke("ChangeToNormalSpeed");
		Invoke("ChangeToNormalSpeed", givenDelay);
	}
    
    #endregion

    #region Death

    /// <summary>
    /// Knocks the body up: collider off, y velocity zeroed, then an impulse of m_jumpForce × mass,
    /// which raises y velocity by m_jumpForce.
    /// </summary>
    private void DeathBehavior()
    {
		m_collider.enabled = false;
		m_rigidbody.velocity = new Vector2(m_rigidbody.velocity.x, 0);
		m_rigidbody.AddForce(Vector2.up * m_jumpForce * m_rigidbody.mass, ForceMode2D.Impulse);
    }

	/// <summary>
	/// Shared by several death causes: death clip, collider off, kinematic body at rest and speed
	/// multiplier 0.
	/// </summary>
	void OnDeathPoo()
	{		
		SetAnimation(DEATH_ANIMATION, true);
		m_collider.enabled = false;		
		m_rigidbody.isKinematic = true;
		m_rigidbody.velocity = Vector2.zero;
		this.ChangeSpeed(0f);
	}

	/// <summary>
	/// Spine event handler added by RefreshSkin. The cut event spawns m_vfxCut at the character,
	/// keeps the prefab's own rotation after parenting, and removes the effect after 0.5 s.
	/// </summary>
	void CutEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{		
		if (e.Data.Name.Equals("cut") && m_vfxCut != null) {
			GameObject go = GameObject.Instantiate(m_vfxCut) as GameObject;
			if (go != null) {
				Quaternion tempQua = go.transform.rotation;
				go.transform.SetParent(transform);

				go.transform.rotation = tempQua;
				go.transform.position = gameObject.transform.position;
				go.transform.localScale = Vector3.one;
				GameObject.Destroy(go, 0.5f);
			}
		}
	}

	/// <summary>
	/// Physics2D.IgnoreLayerCollision is global, so this affects every object on layers 9 and 19,
	/// not just this character.
	/// </summary>
	public void EnterGhostForm()
	{
		Physics2D.IgnoreLayerCollision(9, 19, true);
	}

	public void ExitGhostForm()
	{
		Physics2D.IgnoreLayerCollision(9, 19, false);
	}

    /// <summary>
    /// Ignored while GameController makes the character invincible, or when already dying.
    /// SkillBirthKid takes over the death entirely. Otherwise the order is: game notices, dying
    /// state, cause-specific effects, then either SkillRevive or FinishDying after two seconds.
    /// </summary>
    public virtual void Die(Killer deathKiller, Transform pos = null)
    {        
		if (SingletonBehaviour<GameController>.Instance().IsCharacterInvincible)
			return;

        if (m_characterState == eCharacterState.STATE_DYING)
		{
			return;
		}

		// Recorded before any early return, so DiedPosition is set even when SkillBirthKid handles
		// the death.
		m_diedPosition = transform.position;
		
		SkillBirthKid skillOctopusBaby = GetComponent<SkillBirthKid>();
		if (skillOctopusBaby != null) {
			skillOctopusBaby.BirthKid();
			return;
		}
        else
        {
			
			eCharacterDeathCause deathCause = deathKiller.DeathCause;
			SingletonBehaviour<GameController>.Instance().StartCharacterDyingEffect (deathCause, pos);
			SingletonBehaviour<GameController>.Instance ().OnCharacterDead ();
			// Entering dying stops audio, clears animation tracks and pauses room music before the
			// cause effects below set their own clips.
			SetState (eCharacterState.STATE_DYING);

			// Stored after the state change. Update's fire fade and FinishDying read it.
			m_deathCause = deathCause;
			if (deathCause == eCharacterDeathCause.DEATH_CAUSE_ICE_CRACK) {
				PlayerEventParam pep;
				pep = new PlayerEventParam ();
				pep.pe = RoDPlayerEvent.PE_DEATHBYJELLY;
				pep.chaid = GetCharacterID();
				Singleton<PlayerEventMgr>.Instance ().SendEvent (pep);
			}

			PlayerEventParam pep2;
			pep2 = new PlayerEventParam ();
			pep2.pe = RoDPlayerEvent.PE_ESCAPE;  
			Singleton<PlayerEventMgr>.Instance ().SendEvent (pep2);  

			PlayerEventParam pep33;
			pep33 = new PlayerEventParam ();
			pep33.pe = RoDPlayerEvent.PE_DIE;  
			Singleton<PlayerEventMgr>.Instance ().SendEvent (pep33);  


			if (deathCause == eCharacterDeathCause.DEATH_CAUSE_GIANT) {
				// Giant: gravity 0 and collider off, so the body keeps its current velocity.
				m_rigidbody.gravityScale = 0f;
				m_collider.enabled = false;
			} else if (deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ELECTRICITY) {
				SetAnimation(ELECTRICITY_DEATH_ANIMATION, true);
				GameObject electricity = Instantiate(Resources.Load("VFX/SwimmingDeath_mian")) as GameObject;
				if (electricity) {
					electricity.transform.position = gameObject.transform.position;
					electricity.GetComponent<Renderer>().sortingLayerName = "FGVFX";
					electricity.GetComponent<ParticleSystem>().Play();
					// The effect is removed after the particle system's duration.
					GameObject.Destroy(electricity, electricity.GetComponent<ParticleSystem>().duration);
				}
				m_collider.enabled = false;		
				m_rigidbody.isKinematic = true;
				m_rigidbody.velocity = Vector2.zero;
			} else if (deathCause == eCharacterDeathCause.DEATH_CAUSE_LASER) {
				SetAnimation(CUT_DEATH_ANIMATION, false);
				DeathBehavior();
			} else if (deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CHASER) {
				m_collider.enabled = false;
				m_rigidbody.isKinematic = true;
				m_rigidbody.velocity = Vector2.zero;

				// Chaser hides the character at once.
				gameObject.SetActive(false);
			} else if (deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SLIME) {
				SetAnimation(SLIME_DEATH_ANIMATION, false);
				m_rigidbody.isKinematic = true;
				m_rigidbody.velocity = Vector2.zero;

				AttachmentFire fire = GetComponent<AttachmentFire>();
				if(fire)
					fire.PutOut();
			} else if (deathCause == eCharacterDeathCause.DEATH_CAUSE_DUST) {
				SetAnimation(SLIME_DEATH_ANIMATION, true);
				// Dust turns reversed gravity back to downward, so the body falls.
				if (m_rigidbody.gravityScale < 0f)
					m_rigidbody.gravityScale *= -1f;
			} else if (deathCause == eCharacterDeathCause.DEATH_CAUSE_FIRE) {
				// Fire: the skeleton is tinted black, the body frozen, the umbrella removed and
				// ash effects parented to each bone transform; FadeOut then clears the character.
				m_skeletonAnimation.skeleton.R = 0f;
				m_skeletonAnimation.skeleton.G = 0f;
				m_skeletonAnimation.skeleton.B = 0f;
				m_collider.enabled = false;		
				m_rigidbody.isKinematic = true;
				m_rigidbody.velocity = Vector2.zero;
				if (m_umbrella != null) {
					Destroy(m_umbrella.gameObject);
					m_umbrella = null;
				}

				SkeletonUtility su = GetComponent<SkeletonUtility>();
				if (su && su.boneRoot) {
					Transform[] trans = su.boneRoot.GetComponentsInChildren<Transform>();
					foreach (Transform t in trans) {
						if (t) {
						GameObject asheFire = TriggerToAddVFXR.CreateAndPlayVFX("VFX/fireball_ashes");
							if (asheFire) {
								asheFire.transform.parent = t;
								asheFire.transform.localPosition = Vector2.zero;
							}
						}
					}
				}

				GetComponent<AudioSource>().PlayOneShot(m_soundBurnt);
			} else if (deathCause == eCharacterDeathCause.DEATH_CAUSE_FEAR) {
				SetAnimation(DEATH_ANIMATION, true);
				m_collider.enabled = false;		
				m_rigidbody.isKinematic = true;
				m_rigidbody.velocity = Vector2.zero;
			} else if (deathCause == eCharacterDeathCause.DEATH_CAUSE_BEE
				|| deathCause == eCharacterDeathCause.DEATH_CAUSE_OCTOPUS) {
				SetAnimation(DEATH_ANIMATION, true);
				Collider2D[] cols = GetComponentsInChildren<Collider2D>();
				foreach (Collider2D c in cols) {
					c.enabled = false;
				}
				m_rigidbody.isKinematic = true;
				m_rigidbody.velocity = Vector2.zero;
			} else if (deathCause == eCharacterDeathCause.DEATH_CAUSE_SMASH) {
				// Smash keeps dynamic physics with velocity zeroed.
				m_rigidbody.isKinematic = false;
				m_rigidbody.velocity = Vector2.zero;
			} else if (deathCause == eCharacterDeathCause.DEATH_CAUSE_ZIPLINE) {
				ZiplineHook ziplineHook = this.GetZiplineHook();
				if (ziplineHook) {
					ziplineHook.Unlock (false);
					ZiplineTourRoom.SetStateOnZiplineDeath (this);

					SingletonBehaviour<AudioManager>.Instance().Play(m_soundHitOtherCharacter, transform.position);
				}
			}

			// These causes share OnDeathPoo; painting also puts out fire.
			if (deathCause == eCharacterDeathCause.DEATH_CAUSE_POO
					|| deathCause == eCharacterDeathCause.DEATH_CAUSE_ICE_CRACK
					|| deathCause == eCharacterDeathCause.DEATH_CAUSE_MUCUS
					|| deathCause == eCharacterDeathCause.DEATH_CAUSE_SPIKE) {
				OnDeathPoo ();
			}

			if (deathCause == eCharacterDeathCause.DEATH_CAUSE_PAINTING) {
				OnDeathPoo ();
				AttachmentFire fire = GetComponent<AttachmentFire>();
				if(fire)
					fire.PutOut();
			}

			if (deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DEFAULT
					|| deathCause == eCharacterDeathCause.DEATH_CAUSE_CROCODILE) {
				SetAnimation (DEATH_ANIMATION, true);
				DeathBehavior ();

				// Blood is parented to the active room when there is one.
				GameObject blood = GameObject.Instantiate (m_vfxBloodPrefab) as GameObject;
				GameController gameController = SingletonBehaviour<GameController> .Instance ();
				if (gameController != null) {
					Room room = gameController.GetActiveRoom ();
					if (room != null) {
						blood.transform.parent = room.transform;
					}
				}

				blood.transform.position = gameObject.transform.position;
				blood.GetComponent<Renderer> ().sortingLayerName = "FGVFX";
				blood.GetComponent<ParticleSystem> ().Play ();
			}
        }

		// SkillRevive works only if it is unused and no tutorial revive exists. Otherwise death
		// moves on to game over after 2 seconds, and the gift drop and free regen skills react
		// now.
		SkillRevive skillCutTree = GetComponent<SkillRevive>();
		if (skillCutTree != null && !skillCutTree.IsUsed && !Helper.GetGameController().HasTutorialRevive()
			) {
			skillCutTree.Revive ();
		} else {
			Invoke ("FinishDying", 2f);
			SkillDropGift dropGift = GetComponent<SkillDropGift>();
			if(dropGift)
			{
				dropGift.DropObject();
			}

			SkillFreeRegen freeReg = GetComponent<SkillFreeRegen>();
			if (freeReg != null)
			{
				freeReg.OnDie();
			}
		}
    }

    void SetInvisible()
    {
        gameObject.SetActive(false);
    }

    public void PlayHappySound()
    {        
        if (m_soundHappy != null)
        {
            m_audio2.clip = m_soundHappy;
            m_audio2.loop = false;
            m_audio2.Play();
        }
    }

	public ZiplineHook GetZiplineHook()
	{
		ZiplineHook hook = GetComponentInParent<ZiplineHook>();
		if (hook) {
			return hook;	
		} else {
			ZiplineHook children = GetComponentInChildren<ZiplineHook>();
			if(children)
				return children;
		}

		return null;
	}

	#endregion

	#region Start Run

	/// <summary>
	/// Starts the run with a rightward impulse that adds 15 units per second to x velocity, and
	/// slows time to 0.8. The init landing in OnCollisionEnter2D sets it back to 1.
	/// </summary>
	public void StartRun()
    {
        PlayHappySound();
        m_rigidbody.AddForce(Vector2.right * 15f * m_rigidbody.mass, ForceMode2D.Impulse);
		Time.timeScale = 0.8f;
    }

	#endregion

	#region Water

	/// <summary>
	/// Ignored while already swimming. Stores the multiplier and surface height, brakes the fall
	/// with a force opposite the entry speed, and splashes at the surface 1 unit right and 0.5 up.
	/// An effective SkillBoat takes the god path and returns before swimming starts and before fire
	/// is put out.
	/// </summary>
	public void DropInWater(float givenHeight, float diveMultiplier = 1f)
	{		
		if (this.m_characterState != eCharacterState.STATE_SWIMMING) {
			m_diveMultiplier = diveMultiplier;
			m_waterHeight = givenHeight;
			m_rigidbody.AddForce (Vector2.up * CharacterBase.DROP_IN_WATER_FORCE * m_rigidbody.velocity.y * -1f);
			m_audio2.PlayOneShot (m_soundEnterWater);
			GameObject effEnterWater = GameObject.Instantiate (m_vfxDropInWater) as GameObject;
			if (effEnterWater) {
				Vector3 enterWaterPos = gameObject.transform.position;
				enterWaterPos.y = givenHeight;
				effEnterWater.transform.position = enterWaterPos + new Vector3 (1f, 0.5f, 0f);
				effEnterWater.GetComponent<Renderer> ().sortingLayerName = "FGVFX";
				effEnterWater.GetComponent<ParticleSystem> ().Play ();
				GameObject.Destroy (effEnterWater, effEnterWater.GetComponent<ParticleSystem> ().duration);
			}

			SkillBoat skillBoat = GetComponent<SkillBoat>();
			if(skillBoat != null && skillBoat.IsEffective())
			{
				skillBoat.SetGodMode();
				return;
			}
			else
			{			
				SetState (eCharacterState.STATE_SWIMMING);

				SkillEatFish eatFish = this.GetComponent<SkillEatFish>();
				if (eatFish != null) {
					eatFish.StartActive ();
				}
			}

			AttachmentFire fire = GetComponent<AttachmentFire>();
			if(fire)
				fire.PutOut();

		}
	}

	/// <summary>
	/// Ends SkillBoat god mode first when in god state. From swimming, it ends fish eating, stops
	/// any dive, lifts with GET_OUT_OF_WATER_FORCE and plays the exit effect. It always requests
	/// running at the end.
	/// </summary>
	public void GetOutOfWater()
	{
		if (this.m_characterState == CharacterBase.eCharacterState.STATE_GOD) {
			SkillBoat skillBoat = GetComponent<SkillBoat>();
			if(skillBoat != null && skillBoat.IsGod())
			{
				skillBoat.EndEffect();
			}
		}

		if (this.m_characterState == eCharacterState.STATE_SWIMMING) {
			SkillEatFish eatFish = this.GetComponent<SkillEatFish>();
			if (eatFish != null) {
				eatFish.EndActive();
			}

			this.StopSwimDive();
			m_rigidbody.AddForce(Vector2.up * CharacterBase.GET_OUT_OF_WATER_FORCE);
			m_audio2.PlayOneShot(m_soundOutOfWater);
			GameObject outOfWater = Instantiate(Resources.Load("VFX/jumps_out_of_water")) as GameObject;
			if (outOfWater) {
				outOfWater.transform.position = gameObject.transform.position;
				outOfWater.GetComponent<Renderer>().sortingLayerName = "FGVFX";
				outOfWater.GetComponent<ParticleSystem>().Play();
				GameObject.Destroy(outOfWater, outOfWater.GetComponent<ParticleSystem>().duration);
			}

			//test: return ui to normal
			UIInfo uiInfo = SingletonBehaviour<UIManager>.Instance().InfoUI();
			uiInfo.ShowLetterBox();
		}

		SetState(eCharacterState.STATE_RUNNING);
	}

	/// <summary>
	/// Like GetOutOfWater without the lift. The dive is stopped before running is set, so the
	/// running clips replace the swim clip.
	/// </summary>
	public void GetOutOfTank()
	{
		this.StopSwimDive();
		SetState(eCharacterState.STATE_RUNNING);
		m_audio2.clip = m_soundOutOfWater;
		m_audio2.Play();

		GameObject outOfWater = Instantiate(Resources.Load("VFX/jumps_out_of_water")) as GameObject;
		if (outOfWater) {
			outOfWater.transform.position = transform.position;
			outOfWater.GetComponent<Renderer>().sortingLayerName = "FGVFX";
			outOfWater.GetComponent<ParticleSystem>().Play();
			GameObject.Destroy(outOfWater, outOfWater.GetComponent<ParticleSystem>().duration);
		}

		SkillEatFish eatFish = this.GetComponent<SkillEatFish>();
		if (eatFish != null) {
			eatFish.EndActive();
		}
	}

	#endregion

	/// <summary>
	/// Does nothing before Awake has found a rigidbody.
	/// </summary>
	public void SetGravityScale(float givenGravityScale)
	{
		if (m_rigidbody)
			this.m_rigidbody.gravityScale = givenGravityScale;
	}

	/// <summary>
	/// Invoked two seconds after Die. Skill72ChangeFake restores the original ID first, so the
	/// cooldown hits the real character. Any ItemOneRevive child, even an inactive one, revives
	/// instead and stops here. Otherwise: cooldown unless this is the trial character, game over,
	/// body frozen except for ghost or dust deaths, and a fail event with the active room ID.
	/// </summary>
	public void FinishDying()
	{       
        Skill72ChangeFake changeFake = GetComponent<Skill72ChangeFake>();
		if (changeFake)
        {
            changeFake.OnDie();
			m_characterIndex = changeFake.GetOriginalID();
        }

		ItemOneRevive[] reviveItems = GetComponentsInChildren<ItemOneRevive>(true);

		if (reviveItems.Length > 0) {
			reviveItems[0].Revive ();
			return;
		}

        if (m_characterIndex != Global.TRIAL_CHARID)
        {
            Singleton<CharacterManager>.Instance().ColdDown((m_characterIndex));
        }		

        SingletonBehaviour<GameController>.Instance().GameOver();

		if (m_rigidbody && this.m_deathCause != CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GHOST
				&& this.m_deathCause != CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DUST) {
			m_rigidbody.isKinematic = true;
			m_rigidbody.velocity = Vector2.zero;
		}

        int roomId = SingletonBehaviour<GameController>.Instance().GetActiveRoom().GetRoomID();
        StatisticsAnalytics.FailLevel(roomId);
    }

    #region Item Reaction

    /// <summary>
    /// Sends a coin event, then picks the pickup pitch. Each coin within 0.5 s of the last uses
    /// m_coinPitch at the current count and then counts up; a longer gap resets pitch to 1 and the
    /// count to 0. Example: coins at 1.0, 1.2 and 1.4 s play pitch 1, 1.059 and 1.122. From the
    /// eighth coin of a chain on, pitch stays at the seventh entry.
    /// </summary>
    public void GetCoin(int givenValue)
	{
		PlayerEventParam pep;		
		pep = new PlayerEventParam();
		pep.pe = RoDPlayerEvent.PE_COIN;
		pep.paramN = givenValue;
		Room activeRoom = SingletonBehaviour<GameController>.Instance().GetActiveRoom();
		if(activeRoom != null)
		{
			pep.roomid = activeRoom.GetRoomID();
		}
		Singleton<PlayerEventMgr>.Instance().SendEvent(pep);

		float deltaTime = Time.fixedTime - m_lastpickingtime;

		if (deltaTime < 0.5f)
		{
			if (m_nPicksInSequence < 7)
			{
				float srcPitch = m_coinPitch[m_nPicksInSequence];
				m_audioPick.pitch = srcPitch;
			}

			m_nPicksInSequence++;
		}
		else
		{
			m_audioPick.pitch = 1.0f;
            m_nPicksInSequence = 0;
		}

		m_audioPick.clip = m_soundCoins;
		m_audioPick.Play();

		m_lastpickingtime = Time.fixedTime;
    }

    public void StopJump()
    {
    }

	public void AddFlyBehavior(Characters.FlyBehavior flyBehavior)
	{
		m_flyBehavior = flyBehavior;
	}

	/// <summary>
	/// Only one blob exists at a time. It follows the skeleton and takes three flaps to remove.
	/// </summary>
	public void StickWingsWithSlime (Vector3 givenPosition, GameObject givenSlimePrefab){
		if (m_stuckInSlimeInstance == null)
		{
			m_stuckInSlimeInstance = GameObject.Instantiate(givenSlimePrefab) as GameObject;	
			m_stuckInSlimeInstance.transform.parent = m_skeletonAnimation.transform;
			m_stuckInSlimeInstance.transform.position = m_skeletonAnimation.transform.position;
			m_counterNumFlapsTillUnstuck = NUM_FLAPS_TILL_UNSTUCK;
		}
	}
	/// <summary>
	/// Drops the prop and clears the fly behavior, so later Flap calls do nothing until
	/// AddFlyBehavior runs again.
	/// </summary>
	public void StopFly()
    {
        if (m_flyBehavior != null)
        {
            m_flyBehavior.DropProp();
            m_flyBehavior = null;

            //test: return ui to normal
            UIInfo uiInfo = SingletonBehaviour<UIManager>.Instance().InfoUI();
            uiInfo.ShowLetterBox();
        }
    }

    public void AddJumpBehavior()
    {
        m_jumpBehavior = new Characters.JumpBase();
    }

    public void AttachUmbrella(Umbrella umbrella)
	{
		m_umbrella = umbrella;
	}

	/// <summary>
	/// Opens any umbrella and enters the fall state, which sets a constant downward speed of
	/// fallSpeed.
	/// </summary>
	public void StartFall(float fallSpeed)
	{
		if (m_umbrella != null) {
			m_umbrella.Open();
		}

		m_fallSpeed = fallSpeed;
		SetState(CharacterBase.eCharacterState.STATE_FALL);
	}

	/// <summary>
	/// Speeds up or slows the current fall by ratio and closes the umbrella. Gravity is 0 in the
	/// fall state, so the new velocity holds.
	/// </summary>
	public void SprintFall(float ratio)
	{
		Vector2 velocity = m_rigidbody.velocity;
		velocity *= ratio;
		m_rigidbody.velocity = velocity;

		if (m_umbrella != null) {
			m_umbrella.Close();
		}

        SetAnimation(FALL_ANIMATION, true);
    }

	/// <summary>
	/// Returns to the slow fall speed with the umbrella open.
	/// </summary>
	public void SlowFall()
	{
		m_rigidbody.velocity = -Vector2.up * m_fallSpeed;

		if (m_umbrella != null) {
			m_umbrella.Open();
		}

		SetAnimation(FLOAT_ANIMATION, true);
    }

	/// <summary>
	/// The umbrella object is removed one second later, and gravity returns to the ground value of
	/// 2.
	/// </summary>
	public void DetachUmbrella()
	{
		if (m_umbrella != null) {
			m_umbrella.Detach();

			Destroy(m_umbrella.gameObject, 1f);
			m_umbrella = null;
		}

		SetGravityScale(2f);
	}

	#endregion

	#region Getter

	/// <summary>
	/// Spine bone world coordinates are relative to the skeleton's transform, so TransformPoint
	/// turns them into scene space. Without a hat bone, the object position is used.
	/// </summary>
	public Vector2 GetHatPosition()
	{
		Spine.Bone hatBone = m_skeletonAnimation.skeleton.FindBone("hat");
		if (hatBone != null) {
			return transform.TransformPoint(new Vector2(hatBone.WorldX, hatBone.WorldY));
		}

		return transform.position;
	}

    /// <summary>
    /// Returns the first child transform, including this one, whose GameObject name matches, or
    /// null if none does.
    /// </summary>
    public Transform GetBone(string name)
    {
        Transform[] components = GetComponentsInChildren<Transform>();
        for (int i = 0; i < components.Length; ++i)
        {
            if (components[i].gameObject.name.Equals(name))
            {
                return components[i];
            }
        }

        return null;
    }

    public Vector2 GetFootDownPosition()
    {
        if (m_skeletonAnimation != null && m_skeletonAnimation.skeleton != null)
        {
            Spine.Bone body = m_skeletonAnimation.skeleton.FindBone("root");
            if (body != null)
            {
                return transform.TransformPoint(new Vector2(body.WorldX, body.WorldY));
            }
        }

        return transform.position;
    }

	#endregion

    #region Mechanic

    public void InitCharacter(int index)
    {
        m_characterIndex = index;
        CharacterManager.CharacterInfo characterInfo = Singleton<CharacterManager>.Instance().GetCharacterInfo(m_characterIndex);
        if (characterInfo != null)
        {
            RefreshSkin(characterInfo.SelectedSkinIndex);
        }
    }

	/// <summary>
	/// Indices of 0 or below are logged and reported as -1.
	/// </summary>
	public int GetCharacterID()
	{
		if (m_characterIndex <= 0) {
			UnityEngine.Debug.LogError("Character ID is Miss!");
			return -1;
		}
		return m_characterIndex;
	}

    public string GetCharName()
    {
        CharacterManager.CharacterInfo characterInfo = Singleton<CharacterManager>.Instance().GetCharacterInfo(m_characterIndex);
        if (characterInfo == null)
            return string.Empty;

        return characterInfo.GetCharName();
    }

    /// <summary>
    /// Only when TransformSkins reports a replaced skin are the cut, fire light and completion
    /// handlers added and the zero mixes into run set.
    /// </summary>
    public void RefreshSkin(int index)
    {
        TransformSkins skin = GetComponent<TransformSkins>();        
		if(skin != null)
        {
			if(skin.ReplaceSkin(index))
			{
				m_skeletonAnimation.state.Event -= CutEvent;
				m_skeletonAnimation.state.Event += CutEvent;

                var renderFire = GetComponent<AttachmentFire>();
                if (renderFire)
                {
                    m_skeletonAnimation.state.Event -= renderFire.LightUpEvent;
                    m_skeletonAnimation.state.Event += renderFire.LightUpEvent;
                }

				m_skeletonAnimation.state.Complete -= OnComplete;
				m_skeletonAnimation.state.Complete += OnComplete;
				m_skeletonAnimation.state.Data.SetMix(CharacterBase.JUMP_DOWN_ANIMATION, CharacterBase.RUN_ANIMATION, 0f);
                m_skeletonAnimation.state.Data.SetMix(CharacterBase.RUN_SPECIAL, CharacterBase.RUN_ANIMATION, 0f);
            }
        }
    }

    /// <summary>
    /// Hides every other bone by setting its x scale to zero. The named bone stops inheriting
    /// scale, so it stays visible under hidden parents.
    /// </summary>
    public void ShowBone(string boneName)
    {        
        int boneIndex = 0;
        for(int count = m_skeletonAnimation.skeleton.bones.Count; boneIndex < count; ++boneIndex)
        {
            Spine.Bone bone = m_skeletonAnimation.skeleton.bones.Items[boneIndex];
            if (bone.data.name.Equals(boneName))
            {
                bone.Data.InheritScale = false;
            }
            else
            {
                bone.ScaleX = 0;
            }
        }
    }

    public void ShowShadow(bool show = true)
    {
        if (m_shadow)
        {
            m_shadow.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Null when no manager or no info exists for m_characterIndex.
    /// </summary>
    public CharacterManager.CharacterSkill.SkillLevel GetSkillLevelInfo()
    {
        CharacterManager characterManager = Helper.GetCharacterManager();
        if (characterManager != null)
        {
            CharacterManager.CharacterInfo characterInfo = characterManager.GetCharacterInfo(m_characterIndex);
            if (characterInfo != null)
            {
                return characterManager.GetSkillLevelInfo(characterInfo.m_index, characterInfo.SkillLevel);

            }
        }        
        return null;
    }

    #endregion

    #region Throw

    /// <summary>
    /// Lets the body drop again under gravity 2 and removes the character after 1.5 s.
    /// </summary>
    void OnDeathDrop()
    {
        SetGravityScale(2f);
        m_rigidbody.isKinematic = false;
        Destroy(gameObject, 1.5f);

        SingletonBehaviour<AudioManager>.Instance().Play(m_soundFallAfterHitOther, transform);
    }

    /// <summary>
    /// Fall speed comes from velocity.y and is applied downward. m_speed is set after the fall
    /// state zeroed it, so FixedUpdate keeps the x part. Thrown((4, 6)) falls at 6 while moving
    /// right at 4.
    /// </summary>
    public void Thrown(Vector2 velocity)
    {         
        StartFall(velocity.y);
        m_speed = velocity.x;
    }

    public void DropVacuum()
    {
        var vacuum = GetComponentInChildren<Vacuum>();
        if (vacuum)
        {
            vacuum.DropOnTheFloor();
        }
    }

    #endregion

    #region utility

    /// <summary>
    /// Caps horizontal velocity at base speed unless dying or in god mode.
    /// </summary>
    public void ResetVelocity()
    {
        if (IsNotControl())
        {
            return;
        }

        if (m_rigidbody.velocity.x > m_InitSpeed)
        {
            Vector2 vel = m_rigidbody.velocity;
            vel.x = m_InitSpeed;
            m_rigidbody.velocity = vel;
        }
    }

    #endregion

    #region Mission

    GameObject missionTag;
    GameObject missionTimeTag;   

    /// <summary>
    /// Shows the icon tag, rebuilding it if it was destroyed.
    /// </summary>
    public void ShowMissionTag(int tag)
    {
        if (missionTag != null)
        {
            missionTag.GetComponent<MissionTagInPlayer>().ShowMissionTag(tag);
        }
        else
        {            
            GameObject.Destroy(missionTag);
            string path = "SceneObjects/Mission/MissionIconTag";
            missionTag = (GameObject)Instantiate(Resources.Load(path));            
            missionTag.transform.parent = transform;
            missionTag.transform.localPosition = new Vector3(0.5f, 3.5f, 0);
            missionTag.transform.localScale = new Vector3(2f, 2f, 2f);
            missionTag.GetComponent<MissionTagInPlayer>().ShowMissionTag(tag);
        }
    }

    /// <summary>
    /// With white set, an existing timer tag is replaced by the white prefab before it is shown.
    /// With no timer tag, a new hidden one is built and no time is shown in that call.
    /// </summary>
    public void ShowMissionTimeTag(int time, bool white = false)
    {
        if(missionTimeTag != null)
        {
            if (white)
            {
                Destroy(missionTimeTag);

			    string path2 = "SceneObjects/Mission/MissionTimeTagWhite";

                missionTimeTag = (GameObject)Instantiate(Resources.Load(path2));
                missionTimeTag.gameObject.transform.parent = transform;
                missionTimeTag.transform.localPosition = new Vector3(0.5f, 4.5f, 0);
                missionTimeTag.transform.localScale = new Vector3(2f, 2f, 2f);
                missionTimeTag.gameObject.SetActive(false);
            }

            missionTimeTag.GetComponent<MissionTimeTagInPlayer>().ShowMissionTimeTag(time);
        }
        else
        {
            GameObject.Destroy(missionTimeTag);
			string path = "SceneObjects/Mission/MissionTimeTag";
            if(white)
			    path = "SceneObjects/Mission/MissionTimeTagWhite";

            missionTimeTag = (GameObject)Instantiate(Resources.Load(path));
            missionTimeTag.gameObject.transform.parent = transform;
            missionTimeTag.transform.localPosition = new Vector3(0.5f, 4.5f, 0);
            missionTimeTag.transform.localScale = new Vector3(2f, 2f, 2f);
            missionTimeTag.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restarts the timer text only when the tag is active.
    /// </summary>
    public void ContinueMissionTimeTag()
    {
        if (missionTimeTag != null && missionTimeTag.activeInHierarchy)
        {
            missionTimeTag.GetComponent<MissionTimeTagInPlayer>().StartUpdateTextMesh();
        }
    }

    public void HideMissionTimeTag()
    {
        if (missionTimeTag != null)
        {
            missionTimeTag.GetComponent<MissionTimeTagInPlayer>().HideMissionTimeTag();
        }
    }

    #endregion

    #region Combo Score

    /// <summary>
    /// Finds the combo display in UIInfo on first use and hides it. Each call adds one to the combo
    /// and shows ten points per step, so the third call shows +30. This class never resets the
    /// count.
    /// </summary>
    public void ShowComboScore()
    {
        if(m_showScore == null)
        {
            UIManager ui = Helper.GetUIManager();
            if(ui != null)
            {
                GameObject go = ui.FindUI("UIInfo");
                if(go != null)
                {
                    UIInfo uiInfo = go.GetComponent<UIInfo>();
                    if(uiInfo != null)
                    {
						m_showScore = uiInfo.m_comboGetCoin;
						m_showScore.gameObject.SetActive(false);
						
                    }
                }
            }
        }

		if (m_showScore) {
			this.m_comboTimes++;
			string txt = "+" + 10 * this.m_comboTimes;
			m_showScore.ShowText (txt, m_render, m_comboTimes);
		}
    }
    #endregion

    #region Child Event

    /// <summary>
    /// A SkillGodMode in use takes precedence; otherwise a used GodModeBase gets the room.
    /// </summary>
    public virtual void OnEnterRoom(RoomBase room)
    {
        if(Skill_God != null && Skill_God.IsUsed())
        {
            Skill_God.OnEnterRoom(room);
            return;
        }

        if (Skill_GodBase != null && Skill_GodBase.IsUsed())
        {
            Skill_GodBase.OnEnterRoom(room);
            return;
        }
    }

    /// <summary>
    /// Same precedence as OnEnterRoom, but GodModeBase must currently be god.
    /// </summary>
    public virtual void OnPassDoor()
    {
		if (Skill_God != null && Skill_God.IsUsed()) 
        {
			Skill_God.OnPassDoor ();
			return;
		}

        if (Skill_GodBase != null && Skill_GodBase.IsGod()) 
        {
            Skill_GodBase.OnPassDoor();
            return;
        }
    }

    /// <summary>
    /// Handler types for OnEnterFloor and OnDeadOnFloor.
    /// </summary>
    public delegate void EnterFloor(CharacterBase character);
    public delegate void DeadOnFloor(CharacterBase character);

    #endregion

    #region Skill - God

    /// <summary>
    /// Looked up lazily and cached. Under Unity a destroyed component compares equal to null, so it
    /// is fetched again after that.
    /// </summary>
    public SkillGodMode Skill_God
    {
        get {
            if(m_skillGod == null)
            {
                m_skillGod = gameObject.GetComponent<SkillGodMode>();
            }
            return m_skillGod;
        }
    }

    public GodModeBase Skill_GodBase
    {
        get
        {
            if (m_skillGodBase == null)
            {
                m_skillGodBase = gameObject.GetComponent<GodModeBase>();
            }
            return m_skillGodBase;
        }
    }

    public SkillCactus Skill_Cacus
    {
        get
        {
            if (m_skillCacus == null)
            {
                m_skillCacus = gameObject.GetComponent<SkillCactus>();
            }
            return m_skillCacus;
        }
    }

    public SkillShield Skill_Shield
    {
        get
        {
            if (m_skillShield == null)
            {
                m_skillShield = gameObject.GetComponent<SkillShield>();
            }
            return m_skillShield;
        }
    }

    private SkillGodMode m_skillGod = null;
    private GodModeBase m_skillGodBase = null;
    private SkillCactus m_skillCacus = null;
    private SkillShield m_skillShield = null;
    
    #endregion
}
