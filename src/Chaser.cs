/*
 * Drives a chasing dog that sleeps, or waits in a ready pose on HARD, until the player gets far
 * enough ahead, then runs right after them, sprinting now and then where the difficulty allows,
 * and bites the player on contact unless a skill intervenes. The state lives in m_state and
 * changes only through SetState, which calls OnStateChanged to set velocity, audio and effects for
 * the new state. Update handles the wake-up in STATE_INIT and the sprint timers, FixedUpdate moves
 * the body, and RefrehByDistance switches run animations and stops the dog at the dog food.
 * Contact in OnCollisionEnter2D only starts the bite animation and records the target; the outcome
 * is decided later in EatEvent, when the Spine "eat" event fires. Stats load only when
 * SetDifficulty calls Init, so it must be called for m_degreeList to apply.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

/// <summary>
/// Overrides Killer's collision callbacks; the fields below are shared by Update, FixedUpdate and
/// the Spine event handlers.
/// </summary>
public class Chaser : Killer
{
    /// <summary>
    /// Used both as the bite animation name and, in EatEvent, as the name of the Spine event that
    /// resolves a bite.
    /// </summary>
    public const string EAT_ANIAMTION = "eat";
    public const string EAT_FOOD_ANIMATION = "eatdogfood";
    public const string EAT_SICK_ANIMATION = "eat_cactus";
    public const string RUN_ANIMATION = "run";
    public const string RUN_QUICK_ANIMATION = "run2";
    public const string RUN_OPEN_ANIMATION = "open";
    public const string OPEN_RUN_ANIMATION = "open2";
    public const string SLEEP_ANIMATION = "sleep";
    public const string SLEEP_UP_ANIMATION = "sleep2";
    public const string WAKEUP_ANIMATION = "wakeup";
    public const string READY_ANIMATION = "ready";

    /// <summary>
    /// Name of the Spine event inside the cactus-eating animation that SickEvent reacts to.
    /// </summary>
    public const string EAT_SICK_EVENT = "sick";

    /// <summary>
    /// Speed gained per second while ramping up in STATE_NORMAL; HARD multiplies it by 1.5.
    /// </summary>
    public const float INIT_ACCELERATION = 7.5f;

    /// <summary>
    /// Current forward speed, applied as the velocity in STATE_NORMAL; Init sets it to 1 and
    /// FixedUpdate ramps it toward m_curTotalSpeed.
    /// </summary>
    private float m_speed = 12;
    /// <summary>
    /// Cruising speed at which the ramp stops, loaded from the ChaserDegree speed.
    /// </summary>
    private float m_curTotalSpeed = 12;

    /// <summary>
    /// Bounds, in seconds, of the random wait before a sprint, rolled each time STATE_NORMAL is
    /// entered.
    /// </summary>
    private float m_minInterval = 1;
    private float m_maxInterval = 2;
    /// <summary>
    /// Sprint acceleration in units per second squared; FixedUpdate multiplies it by the body mass
    /// to get the force.
    /// </summary>
    private float m_acceleration = 1;
    /// <summary>
    /// Velocity cap applied during a sprint.
    /// </summary>
    private float m_maxSpeed = 15;
    /// <summary>
    /// Seconds a sprint lasts before the chaser returns to STATE_NORMAL.
    /// </summary>
    private float m_holdTime = 1;

    /// <summary>
    /// One difficulty's stat set; Init reads entry 0 for EASY, 1 for MEDIUM and 2 for HARD and
    /// copies every field into the private fields above.
    /// </summary>
    [System.Serializable]
    public class ChaserDegree
    {
        public int speed;
        public float m_minInterval;
        public float m_maxInterval;
        public float m_acceleration;
        public float m_maxSpeed;
        public float m_holdTime;
        public bool m_canSprint;
    }

    /// <summary>
    /// Must hold at least three entries, because HARD reads entry 2.
    /// </summary>
    public List<ChaserDegree> m_degreeList;
    /// <summary>
    /// When false, STATE_NORMAL never counts down to a sprint.
    /// </summary>
    private bool m_canSprint = false;

    /// <summary>
    /// STATE_INIT is the enum's default value, so a new chaser starts there without any state
    /// change.
    /// </summary>
    private enum eChaserState
    {
        STATE_INIT,
        STATE_IDLE,
        STATE_NORMAL,
        STATE_SPRINT,
        STATE_EAT_FOOD,
    }

    /// <summary>
    /// Cache of the animation last set on track 0; SetAnimation skips a repeat of it, and Update,
    /// RefrehByDistance and FixedUpdate read it to choose the next animation.
    /// </summary>
    private string m_currentAnimation = RUN_ANIMATION;

    /// <summary>
    /// True from ResetChaser until the player first gets far enough ahead in STATE_INIT.
    /// </summary>
    private bool m_isSleep = false;
    /// <summary>
    /// Set once the speed ramp reaches cruising speed, so the switch to the quick run animation
    /// happens only once per reset.
    /// </summary>
    private bool m_isQuickRun = false;

    /// <summary>
    /// World width visible to the main camera, computed in StartRun.
    /// </summary>
    protected float m_initialDistance;

    protected ChaseRoom m_room;

    /// <summary>
    /// Second audio source, created on the first sprint and reused for the looping chase sound.
    /// </summary>
    private AudioSource m_audioSprint;

    private float m_interval; //加速時間距離
    /// <summary>
    /// Seconds left in the current sprint.
    /// </summary>
    private float m_holdTimer;

    /// <summary>
    /// Player caught in OnCollisionEnter2D; EatEvent and the sick handlers act on it.
    /// </summary>
    private CharacterBase m_target;
    private SkeletonAnimation m_skeletonAnimation;

    private eDifficulty m_difficulty;
    /// <summary>
    /// Player character, looked up again from GameController while it is missing or inactive.
    /// </summary>
    private CharacterBase m_character;

    [SerializeField]
    private AudioClip m_audioDogChase;
    [SerializeField]
    private AudioClip m_audioDogChomp;
    [SerializeField]
    private AudioClip m_soundDogTurboBoost;
    [SerializeField]
    private AudioClip m_soundDogTurboBoostHard;
    [SerializeField]
    private AudioClip m_soundEatFood;

    [SerializeField]
    private GameObject m_dogFood;
    [SerializeField]
    private GameObject m_mediumBooster;
    [SerializeField]
    private GameObject m_hardBooster;

    [SerializeField]
    private ParticleSystem m_mediumVFXSmoke;
    [SerializeField]
    private ParticleSystem m_hardVFXSmoke;
    [SerializeField]
    private ParticleSystem m_mediumVFXBoost;
    [SerializeField]
    private ParticleSystem m_hardVFXBoost;
    [SerializeField]
    private ParticleSystem m_appearSmoke;

    /// <summary>
    /// Change it only through SetState, so that OnStateChanged runs.
    /// </summary>
    private Chaser.eChaserState m_state;

    void Start()
    {
        this.ResetChaser();
    }

    /// <summary>
    /// Returns the chaser to its start position and sleeping pose, on the back sorting layer with
    /// the collider off and no gravity, so it neither blocks nor falls while it waits in
    /// STATE_INIT. Difficulty stats are not reloaded here.
    /// </summary>
    public void ResetChaser()
    {
        this.transform.localPosition = new Vector3(13.34f, 0.3f, 0);
        this.m_skeletonAnimation = base.GetComponent<SkeletonAnimation>();
        if (this.m_skeletonAnimation != null)
        {
            this.m_skeletonAnimation.Reset();
            // Clearing the cache makes the SetAnimation call below apply even when the name
            // matches the previous animation.
            this.m_currentAnimation = string.Empty;
            this.m_skeletonAnimation.GetComponent<Renderer>().sortingLayerName = "PlayerBack";
            this.m_skeletonAnimation.GetComponent<Renderer>().sortingOrder = -50;
            this.m_mediumBooster.GetComponent<Renderer>().sortingLayerName = "PlayerBack";
            this.m_hardBooster.GetComponent<Renderer>().sortingLayerName = "PlayerBack";
            base.GetComponent<BoxCollider2D>().enabled = false;
            base.GetComponent<Rigidbody2D>().gravityScale = 0;
            this.m_skeletonAnimation.state.Event += this.EatEvent;
        }
        // The room supplies the wake-up distance and receives the death and dog food
        // notifications.
        this.m_room = base.GetComponentInParent<ChaseRoom>();
        this.m_character = SingletonBehaviour<GameController>.Instance().GetCharacter();

        if (this.m_difficulty == eDifficulty.HARD) //Spine SetAnimation
            this.SetAnimation(Chaser.READY_ANIMATION, true);
        else
            this.SetAnimation(Chaser.SLEEP_ANIMATION, true);
        // Both the sleep and ready poses count as asleep; Update wakes the chaser from either.
        this.m_isSleep = true;
        this.m_isQuickRun = false;

        // On the first call m_state is already STATE_INIT, so SetState returns without calling
        // OnStateChanged.
        this.SetState(eChaserState.STATE_INIT);
    }

    /// <summary>
    /// Shows the booster for the difficulty, with a puff of appear smoke whenever the visible
    /// booster changes, and copies that difficulty's ChaserDegree into the working fields. An
    /// unlisted difficulty keeps index 0 and leaves the boosters as they are.
    /// </summary>
    private void Init()
    {
        int degreeIndex = 0;

        switch (m_difficulty)
        {
            case eDifficulty.EASY:
                degreeIndex = 0;
                // Example: switching to EASY while the medium booster is shown plays the smoke;
                // staying on EASY does not.
                if (m_mediumBooster.activeSelf || m_hardBooster.activeSelf)
                {
                    m_appearSmoke.Play();
                }
                m_mediumBooster.SetActive(false);
                m_mediumVFXBoost.Stop();
                m_mediumVFXSmoke.Stop();
                m_hardBooster.SetActive(false);
                m_hardVFXBoost.Stop();
                m_hardVFXSmoke.Stop();
                break;
            case eDifficulty.MEDIUM:
                degreeIndex = 1;
                if (!m_mediumBooster.activeSelf || m_hardBooster.activeSelf)
                {
                    m_appearSmoke.Play();
                }
                m_mediumBooster.SetActive(true);
                m_mediumVFXBoost.Stop();
                m_mediumVFXSmoke.Play();
                m_hardBooster.SetActive(false);
                m_hardVFXBoost.Stop();
                m_hardVFXSmoke.Stop();
                break;
            case eDifficulty.HARD:
                degreeIndex = 2;
                if (!m_hardBooster.activeSelf || m_mediumBooster.activeSelf)
                {
                    m_appearSmoke.Play();
                }
                m_mediumBooster.SetActive(false);
                m_mediumVFXBoost.Stop();
                m_mediumVFXSmoke.Stop();
                m_hardBooster.SetActive(true);
                m_hardVFXBoost.Stop();
                m_hardVFXSmoke.Play();
                break;
            default:
                break;
        }
        // Speed restarts at 1, so FixedUpdate ramps it up to the new cruising speed.
        this.m_speed = 1;
        this.m_curTotalSpeed = m_degreeList[degreeIndex].speed;
        this.m_minInterval = m_degreeList[degreeIndex].m_minInterval;
        this.m_maxInterval = m_degreeList[degreeIndex].m_maxInterval;
        this.m_acceleration = m_degreeList[degreeIndex].m_acceleration;
        this.m_maxSpeed = m_degreeList[degreeIndex].m_maxSpeed;
        this.m_holdTime = m_degreeList[degreeIndex].m_holdTime;
        this.m_canSprint = m_degreeList[degreeIndex].m_canSprint;
        if (this.m_difficulty == eDifficulty.HARD)
            this.SetAnimation(Chaser.READY_ANIMATION, true);
        else
            this.SetAnimation(Chaser.SLEEP_ANIMATION, true);
    }

    /// <summary>
    /// Resolves a bite when the eat animation's Spine event fires, checking skills in this order.
    /// An escape skill lets the player get away and the chase goes on. An effective cactus makes
    /// the chaser sick and idle. Ghost form, or a player paused for a room load, idles the chaser
    /// without a kill. Otherwise the chaser idles, the target dies and the chomp plays; with no
    /// target it only idles.
    /// </summary>
    private void EatEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals(EAT_ANIAMTION))
        {

            if (m_target != null)
            {
                //logic表示成功逃脫Chaser
                SkillEscapeChaser skillEsapeChaser = m_target.GetComponent<SkillEscapeChaser>();
                if (skillEsapeChaser != null && skillEsapeChaser.CanEscape())
                {
                    skillEsapeChaser.Sprint();
                    // After the skeleton reset, the run animation is set and EatEvent is
                    // subscribed again so the chase continues and later bites still resolve;
                    // m_state is left as it was.
                    this.m_skeletonAnimation.Reset();
                    this.SetAnimation(RUN_ANIMATION, true);
                    // The velocity is restored directly because the state does not change, so
                    // OnStateChanged does not run.
                    GetComponent<Rigidbody2D>().velocity = Vector3.right * m_speed;
                    this.m_skeletonAnimation.state.Event += this.EatEvent;
                    return;
                }
                else
                {
                    SkillCactus skillCactus = m_target.gameObject.GetComponent<SkillCactus>();
                    if (skillCactus && skillCactus.IsEffective(this))
                    {
                        skillCactus.SetEaten();
                        // SickEvent grants the cactus effect when the sick animation reaches its
                        // event.
                        this.m_skeletonAnimation.state.Event += this.SickEvent;
                        this.SetState(eChaserState.STATE_IDLE);
                        return;
                    }
                    else
                    {
                        //成功變皮卡丘的不會被吃
                        SkillGhostForm skillGhostForm = m_target.gameObject.GetComponent<SkillGhostForm>();
                        if (skillGhostForm && skillGhostForm.IsInGhostForm())
                        {
                            this.SetState(eChaserState.STATE_IDLE);
                            return;
                        }
                        else
                        {
                            CharacterBase target = m_target.gameObject.GetComponent<CharacterBase>();
                            if (target != null && target.pauseToLoadingRoom)
                            {
                                this.SetState(eChaserState.STATE_IDLE);
                                return;
                            }
                        }
                    }
                }
            }
            this.SetState(eChaserState.STATE_IDLE);
            if (m_target != null)
                m_target.Die(this);
            if (GetComponent<AudioSource>() && m_audioDogChomp)
                GetComponent<AudioSource>().PlayOneShot(m_audioDogChomp);
        }
    }

    /// <summary>
    /// When the cactus animation's sick event fires and the cactus still applies, turns on the
    /// target's god mode and resumes its mission timer; it reads m_target directly, so
    /// OnCollisionEnter2D must have set it.
    /// </summary>
    private void SickEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals(EAT_SICK_EVENT))
        {
            SkillCactus skillCactus = m_target.gameObject.GetComponent<SkillCactus>();
            if (skillCactus && skillCactus.IsEffective(this))
            {
                skillCactus.SetGodMode();
                m_target.ContinueMissionTimeTag();
            }
        }
    }

    /// <summary>
    /// Has the same effect as SickEvent, but runs when an animation ends, and only if the cached
    /// animation is still the cactus one; it unsubscribes itself first so it fires once.
    /// </summary>
    private void SickEventEnd(Spine.AnimationState state, int trackIndex)
    {
        state.End -= SickEventEnd;
        if (this.m_currentAnimation.Equals(EAT_SICK_ANIMATION))
        {
            SkillCactus skillCactus = m_target.gameObject.GetComponent<SkillCactus>();
            if (skillCactus && skillCactus.IsEffective(this))
            {
                skillCactus.SetGodMode();
                m_target.ContinueMissionTimeTag();
            }
        }
    }

    /// <summary>
    /// Applies an animation on track 0 only when it differs from the cached name, so calling it
    /// every frame with the same name does not restart it.
    /// </summary>
    private void SetAnimation(string anim, bool loop)
    {
        if (this.m_currentAnimation != anim)
        {
            this.m_skeletonAnimation.state.SetAnimation(0, anim, loop);
            this.m_currentAnimation = anim;
        }
    }

    /// <summary>
    /// Subscribed in StartRun to the end of the wake-up animation; it removes itself so it runs
    /// once, then loops the open-mouth run.
    /// </summary>
    private void OpenRun(Spine.AnimationState state, int trackIndex)
    {
        state.End -= OpenRun;
        this.SetAnimation(OPEN_RUN_ANIMATION, true);
    }

    /// <summary>
    /// Runs each frame outside STATE_INIT. It picks the open-mouth or plain run by the distance to
    /// a player hit by a ray to the right, broadcasts the chaser's x position, and sends the chaser
    /// to eat once it reaches the dog food. The early return in IDLE and EAT_FOOD also keeps the
    /// dog food check from firing twice.
    /// </summary>
    private void RefrehByDistance()
    {
        if (this.m_state == eChaserState.STATE_IDLE || this.m_state == eChaserState.STATE_EAT_FOOD)
            return;

        //射線範圍為傢伙 座標為皮卡丘
        int playerLayer = 1 << LayerMask.NameToLayer("Player");
        // An unbounded ray along +x, masked to the Player layer, so only a player ahead of the
        // chaser is found.
        RaycastHit2D raycastHit2D = Physics2D.Raycast(gameObject.transform.position, Vector2.right, float.PositiveInfinity, playerLayer);

        if (raycastHit2D.collider != null)
        {
            //傢伙跟皮卡丘距離
            float distance = Mathf.Abs(raycastHit2D.point.x - gameObject.transform.position.x);
            //撕咬傢伙
            if (distance < 6) //傢伙與皮卡丘距離在6時可以接受
            {
                // Example: a player hit 4 units ahead while running switches to open2; 7 units
                // ahead while in open2 switches back.
                if (this.m_currentAnimation == Chaser.RUN_ANIMATION || this.m_currentAnimation == Chaser.RUN_QUICK_ANIMATION)
                {
                    this.SetAnimation(Chaser.OPEN_RUN_ANIMATION, true);
                }
            }
            else if (this.m_currentAnimation == Chaser.OPEN_RUN_ANIMATION)
            {
                // Returns to the plain run; because m_isQuickRun is already set after the ramp,
                // FixedUpdate will not switch it to run2 again.
                this.SetAnimation(Chaser.RUN_ANIMATION, true);
            }
        }

        // Sent every frame with the chaser's world x, so listeners can track it.
        PlayerEventParam p = new PlayerEventParam();
        p.pe = RoDPlayerEvent.PE_ROBOTDOG;
        p.paramF = transform.position.x;
        Singleton<PlayerEventMgr>.Instance().SendEvent(p);

        if (gameObject.transform.position.x >= m_dogFood.transform.position.x)
        {
            // Stop first zeroes the velocity, the speed and the looping audio through STATE_IDLE,
            // then EatFood moves on to STATE_EAT_FOOD.
            Stop();
            EatFood();
        }
    }

    /// <summary>
    /// In STATE_INIT it drives the wake-up: from sleep the chaser crouches once the player is to
    /// its right, and from the crouch or the HARD ready pose it starts running once the player is
    /// at least m_room.m_chaserDistanceX ahead. In every other state it runs the sprint timers,
    /// fades the tint and calls RefrehByDistance.
    /// </summary>
    void Update()
    {
        if (this.m_state == eChaserState.STATE_INIT)
        {
            if (!this.m_room)
                this.m_room = base.GetComponentInParent<ChaseRoom>();
            if (this.m_character)
            {
                //遊戲啟動後 一開始傢伙都閉眼
                if (!m_character.gameObject.activeSelf)
                    this.m_character = SingletonBehaviour<GameController>.Instance().GetCharacter();
                //進入蓄勢待攻狀態
                if (this.m_isSleep)
                {
                    //睡覺趴下
                    if (this.m_currentAnimation.Equals(Chaser.SLEEP_ANIMATION))
                    {
                        //當皮卡丘移動 傢伙會蹲起準備起身
                        if ((this.m_character.transform.position.x - this.transform.position.x) > 0)
                        {
                            this.SetAnimation(Chaser.SLEEP_UP_ANIMATION, true);
                        }
                    }
                    //蹲起狀態
                    else if (this.m_currentAnimation.Equals(Chaser.SLEEP_UP_ANIMATION))
                    {
                        //皮卡丘走到一定距離 追捕皮卡丘
                        if ((this.m_character.transform.position.x - this.transform.position.x) >= this.m_room.m_chaserDistanceX)
                        {
                            // Example: with the chaser at x 2 and a wake-up distance of 8, the run
                            // starts when the player reaches x 10.
                            this.m_isSleep = false;
                            this.StartRun();
                        }
                    }
                    else if (this.m_currentAnimation.Equals(Chaser.READY_ANIMATION))
                    {
                        if ((this.m_character.transform.position.x - this.transform.position.x) >= this.m_room.m_chaserDistanceX)
                        {
                            this.m_isSleep = false;
                            this.StartRun();
                        }
                    }
                }
            }
            else
                this.m_character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        }
        else
        {
            // The countdown runs only in STATE_NORMAL, so it pauses during a sprint and is rolled
            // again when NORMAL is re-entered.
            if (m_canSprint && m_state == eChaserState.STATE_NORMAL)
            {
                m_interval -= Time.deltaTime;
                if (m_interval <= 0)
                {
                    SetState(eChaserState.STATE_SPRINT);
                }
            }
            if (this.m_state == eChaserState.STATE_SPRINT)
            {
                // Called each frame, so the tint drifts toward red during a sprint and back to
                // white otherwise instead of jumping.
                SetColor(new Color(1, 0.4f, 0.4f));

                m_holdTimer -= Time.deltaTime;
                if (m_holdTimer <= 0)
                {
                    SetState(eChaserState.STATE_NORMAL);
                }
            }
            else
            {
                SetColor(Color.white);
            }
            RefrehByDistance();
        }
    }

    /// <summary>
    /// In STATE_NORMAL it ramps m_speed toward cruising speed and sets the velocity directly each
    /// physics step, which also holds vertical velocity at zero. In STATE_SPRINT it pushes with a
    /// force and caps at m_maxSpeed. Other states leave the body alone.
    /// </summary>
    void FixedUpdate()
    {
        if (m_state == eChaserState.STATE_NORMAL)
        {
            if (this.m_speed < m_curTotalSpeed)
            {
                // Example: going from 1 to a cruising speed of 12 takes about 11 / 7.5 ≈ 1.47 s,
                // or about 0.98 s on HARD at 11.25 per second.
                if (m_difficulty == eDifficulty.HARD)
                    this.m_speed += Time.deltaTime * INIT_ACCELERATION * 1.5f;
                else
                    this.m_speed += Time.deltaTime * INIT_ACCELERATION;
            }
            else
            {
                if (!m_isQuickRun)
                {
                    // Clamps any overshoot from the last increment to exactly the cruising speed.
                    m_speed = m_curTotalSpeed;
                    m_isQuickRun = true;
                    if (m_currentAnimation.Equals(RUN_ANIMATION))
                        SetAnimation(RUN_QUICK_ANIMATION, loop: true);
                }
            }
            GetComponent<Rigidbody2D>().velocity = Vector3.right * m_speed;
        }

        if (m_state == eChaserState.STATE_SPRINT)
        {
            // The force is mass times m_acceleration, so the resulting acceleration is
            // m_acceleration whatever the mass.
            GetComponent<Rigidbody2D>().AddForce(Vector2.right * GetComponent<Rigidbody2D>().mass * m_acceleration);
            if (GetComponent<Rigidbody2D>().velocity.x > m_maxSpeed)
            {
                // The cap replaces the whole velocity, dropping any vertical part.
                GetComponent<Rigidbody2D>().velocity = Vector2.right * m_maxSpeed;
            }
        }
    }

    /// <summary>
    /// Applies the entry effects for the new m_state after SetState changes it; preState is used
    /// only to stop the sprint audio when leaving a sprint.
    /// </summary>
    private void OnStateChanged(eChaserState preState)
    {
        if (preState == eChaserState.STATE_SPRINT)
            if (m_audioSprint != null)
                m_audioSprint.Stop();

        switch (m_state)
        {
            case eChaserState.STATE_IDLE:
                // m_speed is zeroed too, so unless SetDifficulty or SetSpeed sets it again, a
                // later STATE_NORMAL ramps up from 0.
                GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                this.m_speed = 0;
                if (GetComponent<AudioSource>())
                    GetComponent<AudioSource>().Stop();
                break;
            case eChaserState.STATE_NORMAL:
                // Leaving a sprint drops the velocity back to m_speed, discarding the speed gained
                // during it.
                GetComponent<Rigidbody2D>().velocity = Vector3.right * m_speed;
                // Example: with bounds 1 and 2, the next sprint starts 1 to 2 s after entering
                // NORMAL.
                this.m_interval = UnityEngine.Random.Range(m_minInterval, m_maxInterval);
                if (GetComponent<AudioSource>() && GetComponent<AudioSource>().clip)
                {
                    GetComponent<AudioSource>().loop = true;
                    GetComponent<AudioSource>().Play();
                }
                if (m_difficulty == eDifficulty.MEDIUM)
                {
                    m_mediumVFXBoost.Stop();
                    m_mediumVFXSmoke.Stop();
                }
                else if (m_difficulty == eDifficulty.HARD)
                {
                    m_hardVFXBoost.Stop();
                    m_hardVFXSmoke.Stop();
                }
                break;
            case eChaserState.STATE_SPRINT:
                if (m_difficulty == eDifficulty.MEDIUM)
                {
                    SingletonBehaviour<AudioManager>.Instance().Play(m_soundDogTurboBoost, base.transform);
                }
                else if (m_difficulty == eDifficulty.HARD)
                {
                    SingletonBehaviour<AudioManager>.Instance().Play(m_soundDogTurboBoostHard, base.transform);
                }
                m_holdTimer = m_holdTime;
                // The sprint source is added once and replayed on later sprints.
                if (this.m_audioSprint == null)
                {
                    this.m_audioSprint = gameObject.AddComponent<AudioSource>();
                    if (this.m_audioSprint != null)
                    {
                        this.m_audioSprint.clip = this.m_audioDogChase;
                        this.m_audioSprint.loop = true;
                        this.m_audioSprint.Play();
                    }
                }
                else
                    this.m_audioSprint.Play();
                if (this.m_difficulty == eDifficulty.MEDIUM)
                {
                    m_mediumVFXBoost.Play();
                    m_mediumVFXSmoke.Stop();
                }
                else if (this.m_difficulty == eDifficulty.HARD)
                {
                    m_hardVFXBoost.Play();
                    m_hardVFXSmoke.Stop();
                }
                break;
            case eChaserState.STATE_EAT_FOOD:
                // Besides the eating animation and sound, this disables the collider and gravity
                // and moves the sprites behind the player, so the eating chaser no longer collides
                // or falls and draws like its sleeping pose.
                this.SetAnimation(Chaser.EAT_FOOD_ANIMATION, true);
                SingletonBehaviour<AudioManager>.Instance().Play(this.m_soundEatFood, base.transform);
                m_room.InVisibleDogFoodIcon();
                m_mediumVFXBoost.Stop();
                m_mediumVFXSmoke.Stop();
                m_hardVFXBoost.Stop();
                m_hardVFXSmoke.Stop();

                BoxCollider2D c = GetComponent<BoxCollider2D>();
                if (c)
                {
                    c.enabled = false;
                    GetComponent<Rigidbody2D>().gravityScale = 0;
                }

                m_skeletonAnimation.GetComponent<Renderer>().sortingLayerName = "PlayerBack";
                m_skeletonAnimation.GetComponent<Renderer>().sortingOrder = -50;
                m_mediumBooster.GetComponent<Renderer>().sortingLayerName = "PlayerBack";
                m_hardBooster.GetComponent<Renderer>().sortingLayerName = "PlayerBack";
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Moves the skeleton's tint, and on MEDIUM or HARD the visible booster's tint, a fraction of
    /// the way toward targetColor on each call.
    /// </summary>
    private void SetColor(Color targetColor)
    {
        tk2dSprite boosterSprite = null;
        if (m_difficulty == eDifficulty.MEDIUM)
        {
            boosterSprite = m_mediumBooster.GetComponent<tk2dSprite>();
        }
        else if(m_difficulty == eDifficulty.HARD)
        {
            boosterSprite = m_hardBooster.GetComponent<tk2dSprite>();
        }
        Color curColor = m_skeletonAnimation.skeleton.GetColor();
        // Example: at 60 frames per second t is about 0.033, so each frame closes about 3% of the
        // remaining difference.
        Color nextColor = Color.Lerp(curColor, targetColor, Time.deltaTime * 2);

        m_skeletonAnimation.skeleton.SetColor(nextColor);
        if (boosterSprite != null)
        {
            boosterSprite.color = nextColor;
        }
    }

    /// <summary>
    /// Ignores a request for the current state, so entry effects such as the interval roll and the
    /// sounds do not repeat.
    /// </summary>
    private void SetState(eChaserState state)
    {
        if (this.m_state == state)
            return;
        eChaserState preState = this.m_state;
        this.m_state = state;
        OnStateChanged(preState);
    }

    /// <summary>
    /// Starts a bite when the player touches the chaser outside STATE_INIT and STATE_EAT_FOOD and
    /// is not paused for a room load: the cactus animation if a cactus applies, otherwise the eat
    /// animation, both without looping. The state is left unchanged; EatEvent or SickEvent resolves
    /// the bite later through the animation's events.
    /// </summary>
    public override void OnCollisionEnter2D(Collision2D other)
    {
        if (this.m_state != eChaserState.STATE_INIT && m_state != eChaserState.STATE_EAT_FOOD)
            if (other.gameObject.CompareTag("Player"))
            {
                CharacterBase characterBase = other.gameObject.GetComponent<CharacterBase>();
                if (characterBase != null)
                {
                    if (!characterBase.pauseToLoadingRoom)
                    {
                        SkillCactus skillChaserProtector = other.gameObject.GetComponent<SkillCactus>();
                        if (skillChaserProtector && skillChaserProtector.IsEffective(this))
                        {
                            this.SetAnimation(Chaser.EAT_SICK_ANIMATION, false);
                        }
                        else
                        {
                            this.SetAnimation(Chaser.EAT_ANIAMTION, false);
                        }
                        m_mediumVFXBoost.Stop();
                        m_mediumVFXSmoke.Stop();
                        m_hardVFXBoost.Stop();
                        m_hardVFXSmoke.Stop();

                        // The room is told of the death at contact, before EatEvent decides
                        // whether the player actually dies.
                        m_room.OnDeath();
                        this.m_target = other.gameObject.GetComponent<CharacterBase>();

                    }
                }
            }
    }

    /// <summary>
    /// Empty override, so triggers have no effect on the chaser.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D other)
    {
    }

    public void Stop()
    {
        this.SetState(eChaserState.STATE_IDLE);
    }

    /// <summary>
    /// A call while already eating does nothing, because SetState ignores the same state.
    /// </summary>
    public void EatFood()
    {
        this.SetState(eChaserState.STATE_EAT_FOOD);
    }

    /// <summary>
    /// Replaces the current speed; in STATE_NORMAL the ramp then continues from this value up to
    /// cruising speed.
    /// </summary>
    public void SetSpeed(int givenSpeed)
    {
        this.m_speed = givenSpeed;
    }

    /// <summary>
    /// Reloads the stats and boosters for the new difficulty, which also resets the speed to 1.
    /// </summary>
    public void SetDifficulty(eDifficulty difficulty)
    {
        this.m_difficulty = difficulty;
        //Rewrite Stats
        this.Init();
    }

    /// <summary>
    /// Wakes the chaser: it enters STATE_NORMAL, turns on collision and gravity, plays the wake-up
    /// animation once and chains the looping open-mouth run through OpenRun. It also moves the body
    /// and boosters to the front layer, with the boosters drawn above the body.
    /// </summary>
    public void StartRun()
    {
        // SetState runs first, so NORMAL's velocity and sprint interval use the values already
        // loaded by SetDifficulty.
        this.SetState(eChaserState.STATE_NORMAL);
        this.m_skeletonAnimation = base.GetComponent<SkeletonAnimation>();
        base.GetComponent<BoxCollider2D>().enabled = true;
        base.GetComponent<Rigidbody2D>().gravityScale = 1;
        this.SetAnimation(Chaser.WAKEUP_ANIMATION, false);
        this.m_skeletonAnimation.state.End += this.OpenRun;
        if (this.m_skeletonAnimation != null)
        {
            this.m_skeletonAnimation.GetComponent<Renderer>().sortingLayerName = "FGObjects";
            this.m_skeletonAnimation.GetComponent<Renderer>().sortingOrder = 2;
        }
        m_mediumBooster.GetComponent<Renderer>().sortingLayerName = "FGObjects";
        m_mediumBooster.GetComponent<Renderer>().sortingOrder = 3;
        m_hardBooster.GetComponent<Renderer>().sortingLayerName = "FGObjects";
        m_hardBooster.GetComponent<Renderer>().sortingOrder = 3;

        CharacterBase characterBase = global::Helper.GetGameController().GetCharacter();
        if (characterBase != null)
        {
            // orthographicSize is half the view height in world units, so this gives pixels per
            // world unit, and the screen width divided by it is the visible world width. Example:
            // 1920 by 1080 with size 5 gives 108 pixels per unit and a width of about 17.8 units.
            float optimizeObjDistanceValue = Screen.height / 2f / Camera.main.orthographicSize;
            this.m_initialDistance = Screen.width / (optimizeObjDistanceValue);
        }
    }
}
