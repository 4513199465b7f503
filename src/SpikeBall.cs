/*
 * Runs a spider hazard that sits at one of two x offsets around a center point. Once it is inside
 * the main camera's view, it moves vertically at a set speed, or first hatches from an egg after a
 * delay. Callers supply the center through SetCenterPointX and the speed through SpeedFall. Side
 * switches are scheduled by name through Invoke and shown with a warning marker, an animation,
 * particles and a sound. Player contact, filtered by the player's facing against the spider's
 * side, puts the character into a death fall and drops the spider under physics; Killer objects
 * halt it, and green or egg spiders raise a mission event at most once.
 */
using UnityEngine;

public class SpikeBall : MonoBehaviour
{
    /// <summary>
    /// Must match the ChangeDirection method name, because Invoke and CancelInvoke look the method
    /// up by this string.
    /// </summary>
    private const string FUN_NAME_CHANGE_DIRECTION = "ChangeDirection";
    private const string SKELETON_ANI_NAME_RIGHT = "spider_small_r";
    private const string SKELETON_ANI_NAME_LEFT = "spider_small_l";
    private const string SKELETON_ANI_NAME_RIGHT_H = "spider_hard_r";
    private const string SKELETON_ANI_NAME_LEFT_H = "spider_hard_l";
    private const string SKELETON_ANI_NAME_CENTER = "spider_hard_positive";

    /// <summary>
    /// Speed in units per second added to y on each moving frame, so its sign sets the direction:
    /// -3 at 0.02 s per frame moves the spider 0.06 down.
    /// </summary>
    private float m_speedFall;
    /// <summary>
    /// Set when crawling starts, or for eggs after hatching with something inside; Update moves the
    /// spider only while it is true.
    /// </summary>
    private bool m_canMove = false;
    private bool m_isScaled = false;

    [SerializeField]
    private bool m_isGreen = false; // 是否為綠色蜘蛛(有走道任務的蜘蛛)

    private bool isTriggerMission = false;
    private bool isTriggerMissionLarge = false;

    [SerializeField]
    private bool m_canAutoChangeDirection = false; // 能自動變換方向

    /// <summary>
    /// m_left and m_right are x offsets from m_centerPointX: x is center plus m_left when facing
    /// left, and center plus m_right for any other direction.
    /// </summary>
    [SerializeField]
    private float m_left;

    [SerializeField]
    private float m_right;

    /// <summary>
    /// Set on player contact. From then on Update returns at once, so neither movement nor the
    /// on-screen start runs again and physics takes over.
    /// </summary>
    private bool m_isFallingDown;

    //碰到人的時候蜘蛛下墜的力道
    [SerializeField]
    private Vector2 m_forceAfterHitCharacter;

    #region 動畫
    [SerializeField]
    private Spine.Unity.SkeletonAnimation m_skeletonAnimation;

    [SerializeField]
    private GameObject m_warningAni; // 即將轉向的警告動畫

    //動畫狀態
    [SerializeField]
    private bool m_isHard = false; // 是否為難的 

    [SerializeField]
    private bool m_isEgg = false; // 是否是蛋

    [SerializeField]
    private GameObject m_Egg;

    [SerializeField]
    private bool m_isNothingInEgg = false; // 蛋裡面是空的

    /// <summary>
    /// Stops the non-egg start branch in Update from firing while a hatch is pending or after it
    /// has happened.
    /// </summary>
    private bool m_isHatching = false; // 蛋已開始孵化

    [SerializeField]
    private ParticleSystem m_vfxEggBurst; // 破殼.炸開特效

    [SerializeField]
    private float m_timeTillEmergeFromEgg = 0f; // 出現後到生出蜘蛛花的時間
    #endregion

    [SerializeField]
    public eDirection m_direction = eDirection.DIRECTION_LEFT;

    [SerializeField]
    private GameObject m_changeDirectionVfx; // 改變方向的特效

    const float VFX_RIGHT = 0f;

    const float VFX_LEFT = 180f;

    [SerializeField]
    private MinMax m_changeTimes; // 一次落下中要換幾次方向,註: 如果為蛋的時候不用時間差計算

    /// <summary>
    /// How many side switches a hard spider makes, drawn from m_changeTimes in Start; m_changeCount
    /// counts the switches already made.
    /// </summary>
    private int m_changeAmount;

    private int m_changeCount;

    [SerializeField]
    private float m_timeIntervalChangeDirection; // 在換方向之間的時間間隔

    #region 音效
    [SerializeField]
    private AudioClip m_soundChangeDirection;

    [SerializeField]
    private AudioClip m_soundEggBurst;

    [SerializeField]
    private AudioSource m_crawlSound;

    [SerializeField]
    private AudioClip m_soundHitCharacter;
    #endregion

    /// <summary>
    /// Reference x for both offsets. Positions are recomputed from it only on a side switch or in
    /// HalfDistanceFromRope, not when it is set.
    /// </summary>
    float m_centerPointX;

    public enum eCharacterState : int
    {
        STATE_RUNNING = 0,
        STATE_JUMPING,
        STATE_SWIMMING,
        STATE_FLAPPING,
        STATE_IDLE,
        STATE_FALL,
        STATE_DYING,
        STATE_GOD,
        STATE_REVIVE,
        STATE_INIT,
        STATE_SELECTOUT,
    }

    public enum eDirection : int
    {
        DIRECTION_LEFT = 0,
        DIRECTION_RIGHT = 1,
        DIRECTION_CENTER = 2 
    }

    #region 欄位方法
    public float SpeedFall
    {
        set { m_speedFall = value; }
    }

    public bool IsHard
    {
        get { return m_isHard; }
    }

    public bool CanAutoChangeDirection
    {
        get { return m_canAutoChangeDirection; }
    }

    #endregion

    public float GetLeft
    {
        get { return m_left; }
    }

    public float GetRight
    {
        get { return m_right; }
    }

    /// <summary>
    /// Halves both offsets and snaps x to the current side. For example, center 10 with m_left -2
    /// facing left gives x 9; calling it twice quarters the offsets.
    /// </summary>
    public void HalfDistanceFromRope()
    {
        m_left *= 0.5f;
        m_right *= 0.5f;

        Vector2 pos = transform.position;
        pos.x = m_direction == eDirection.DIRECTION_LEFT ? (m_centerPointX + m_left) : (m_centerPointX + m_right);
        transform.position = pos;
    }

    private void Start()
    {
        // Hard spiders stop rescheduling ChangeDirection once m_changeCount reaches this value;
        // other spiders never read it.
        m_changeAmount = m_changeTimes.RandomBetweenInt();
        m_changeCount = 0;
        isTriggerMission = false;
        isTriggerMissionLarge = false;
        m_isScaled = false;
    }

    public void SetCenterPointX(float givenX)
    {
        m_centerPointX = givenX;
        // Refreshes the animation and effects for the current direction without moving the spider.
        OnChangedDirection();
    }

    public void SetScaled()
    {
        m_isScaled = true;
    }

    public bool IsScaled()
    {
        return m_isScaled;
    }

    /// <summary>
    /// Non-hard and hard spiders have separate left and right clips; DIRECTION_CENTER always gets
    /// the center clip, whatever the difficulty.
    /// </summary>
    string GetAniName()
    {
        if (m_direction == eDirection.DIRECTION_LEFT)
        {
            return IsHard ? SpikeBall.SKELETON_ANI_NAME_LEFT_H : SpikeBall.SKELETON_ANI_NAME_LEFT;
        }
        else if (m_direction == eDirection.DIRECTION_RIGHT)
        {
            return IsHard ? SpikeBall.SKELETON_ANI_NAME_RIGHT_H : SpikeBall.SKELETON_ANI_NAME_RIGHT;
        }

        return SpikeBall.SKELETON_ANI_NAME_CENTER;
    }

    /// <summary>
    /// Loops the matching clip on track 0 only if the skeleton object is active, hides the warning
    /// marker, then turns and replays the switch particles.
    /// </summary>
    void OnChangedDirection()
    {
        if (m_skeletonAnimation && m_skeletonAnimation.gameObject.activeSelf)
        {
            m_skeletonAnimation.state.SetAnimation(0, GetAniName(), true);
            Renderer renderer = m_skeletonAnimation.GetComponent<Renderer>();
            if (renderer)
            {
                // Left-facing spiders draw at order -1 and all others at 1, so a left spider
                // renders behind a right one within the same sorting layer.
                renderer.sortingOrder = ((m_direction == eDirection.DIRECTION_LEFT) ? -1 : 1);
            }
        }

        if (m_warningAni)
        {
            m_warningAni.SetActive(false);
        }

        if (m_changeDirectionVfx)
        {
            Vector3 angle = m_changeDirectionVfx.transform.localEulerAngles;
            angle.y = (m_direction == eDirection.DIRECTION_LEFT) ? VFX_RIGHT : VFX_LEFT;
            m_changeDirectionVfx.transform.localEulerAngles = angle;
            ParticleSystem ps = m_changeDirectionVfx.GetComponentInChildren<ParticleSystem>();
            if (ps) {
                ps.Play(true);
            }
        }
    }

    void Update()
    {
        if (m_isFallingDown) {
            return;
        }

        Camera camera = Camera.main;
        const int threshold = 0;
        // Visibility test for an orthographic camera: the half-width is aspect times
        // orthographicSize and the half-height is orthographicSize. For example, size 5 with
        // aspect 1.6 allows 8 units horizontally and 5 vertically.
        if ((Mathf.Abs(camera.transform.position.x - transform.position.x)) < camera.aspect * camera.orthographicSize + threshold)
        {
            if ((Mathf.Abs(camera.transform.position.y - transform.position.y)) < camera.orthographicSize + threshold)
            {
                // A plain spider enters here once, after which m_canMove blocks it. An egg also
                // enters once: m_isEgg is cleared here, and m_isHatching then blocks the first
                // clause.
                if ((!m_canMove && !m_isHatching) || m_isEgg)
                {
                    m_crawlSound.Play();
                    if(m_isEgg)
                    {
                        m_isEgg = false;
                        m_isHatching = true;
                        Invoke("EmergeFromEgg", m_timeTillEmergeFromEgg);
                    }
                    else
                    {
                        m_canMove = true;
                    }
                    if (m_canAutoChangeDirection)
                    {
                        ChangeDirectionWarning();
                        // Only one switch is scheduled here; hard spiders reschedule themselves in
                        // ChangeDirection, while other spiders switch just once.
                        Invoke(FUN_NAME_CHANGE_DIRECTION, m_timeIntervalChangeDirection);
                    }
                }
            }
        }

        // Eggs reach this only after EmergeFromEgg sets m_canMove, so an unhatched or empty egg
        // never moves.
        if (m_canMove)
        {
            Vector2 pos = transform.position;
            pos.y += m_speedFall * Time.deltaTime;
            transform.position = pos;
        }
    }

    /// <summary>
    /// Invoked by name from Update after m_timeTillEmergeFromEgg seconds. An empty egg only turns
    /// off its BoxCollider2D; otherwise the spider shows, starts moving and applies its direction
    /// visuals.
    /// </summary>
    void EmergeFromEgg()
    {
        m_vfxEggBurst.Play();
        if (m_soundEggBurst)
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundEggBurst, transform);
        }

        if (m_Egg)
        {
            m_Egg.gameObject.SetActive(false);
        }

        if (m_isNothingInEgg)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
        else if (m_skeletonAnimation)
        {
            m_skeletonAnimation.gameObject.SetActive(true);
            m_canMove = true;
            OnChangedDirection();
        }
    }

    /// <summary>
    /// Shows the warning marker ahead of a switch, and its local x depends on whether the spider
    /// sits exactly at the right offset.
    /// </summary>
    void ChangeDirectionWarning()
    {
        if (m_warningAni)
        {
            Vector2 localPos = m_warningAni.transform.localPosition;
            localPos.x = (transform.position.x == m_centerPointX + m_right) ? 3.28f : 5.28f;
            m_warningAni.transform.localPosition = localPos;
            m_warningAni.SetActive(true);
        }
    }

    /// <summary>
    /// Invoked by name. A hard spider picks a random side, which may equal the current one, and
    /// reschedules itself until m_changeCount reaches m_changeAmount: an amount of 3 gives three
    /// calls, and 0 or 1 still gives one. Other spiders flip sides once.
    /// </summary>
    void ChangeDirection()
    {
        if (m_isHard)
        {
            // 難蜘蛛只能換一定的次數
            m_changeCount++;
            if (m_changeCount < m_changeAmount)
            {
                Invoke(FUN_NAME_CHANGE_DIRECTION, m_timeIntervalChangeDirection);
            }
            m_direction = (Random.Range(0, 2) == 0 ? eDirection.DIRECTION_LEFT : eDirection.DIRECTION_RIGHT); // 難蜘蛛是隨機換方向
        }
        else
        {
            m_direction = (m_direction == eDirection.DIRECTION_LEFT ? eDirection.DIRECTION_RIGHT : eDirection.DIRECTION_LEFT);
        }

        Vector2 pos = transform.position;
        pos.x = (m_direction == eDirection.DIRECTION_LEFT) ? (m_centerPointX + m_left) : (m_centerPointX + m_right);
        transform.position = pos;
        OnChangedDirection();

        SingletonBehaviour<AudioManager>.Instance().Play(m_soundChangeDirection, transform);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Check(other.gameObject);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        Check(other.gameObject);
    }

    /// <summary>
    /// The stay callbacks repeat Check on every physics step while touching, so each branch below
    /// may run many times for one contact.
    /// </summary>
    void OnCollisionStay2D(Collision2D coll)
    {
        Check(coll.gameObject);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        Check(other.gameObject);
    }

    /// <summary>
    /// The Player branch finishes and returns. For any other object, the Killer, green and egg
    /// checks below all run in turn.
    /// </summary>
    void Check(GameObject other)
    {
        if (other.CompareTag("Player")) {
            // only the player can be in here
            CharacterBase character = other.GetComponentInParent<CharacterBase>();
            if (character) {
                // A DIRECTION_CENTER spider passes both facing tests, so only left and right
                // spiders can be skipped because of the character's facing.
                if (character.transform.localScale.x > 0) {
                    if (m_direction == eDirection.DIRECTION_RIGHT) {
                        return;
                    }
                }
                else {
                    if (m_direction == eDirection.DIRECTION_LEFT) {
                        return;
                    }
                }
            }

            Vector2 forceAfterHitCharacter = m_forceAfterHitCharacter;
            // The sideways push is negative when the spider sits exactly at center plus m_right
            // and positive otherwise; the spider later gets the opposite sign.
            forceAfterHitCharacter.x *= (transform.position.x == m_centerPointX + m_right) ? -1f : 1f;

            if (character && !character.IsNotControl()) {
                // A character with SkillBirthKid spends it instead of dying, and the spider keeps
                // crawling because the method returns before the fall setup.
                SkillBirthKid skill = character.GetComponent<SkillBirthKid>();
                if (skill) {
                    skill.BirthKid();
                    return;
                }

                // Since this returns early, later contacts with a character already falling do not
                // drop the spider either.
                if (character.gameObject.GetComponent<Rigidbody2D>().gravityScale == 2f) { // 已在下墜狀態，不需要設置狀態
                    return;
                }
                character.SetGravityScale(2f);

                Collider2D[] cols = character.gameObject.GetComponentsInChildren<Collider2D>();
                foreach (Collider2D col in cols) {
                    col.gameObject.layer = LayerMask.NameToLayer("HazardNoKill");
                }

                // 慢動作浮空
                if (TriggerToFall.ActiveInstance != null) {
                    TriggerToFall.ActiveInstance.CanSlowFall = false;
                }
                Rigidbody2D rigi = character.GetComponent<Rigidbody2D>();
                if (rigi) {
                    rigi.AddForce(forceAfterHitCharacter);
                }

                character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
                character.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_PERFORMANCE, "death", true);
                SingletonBehaviour<GameController>.Instance().OnCharacterDeathTrigger();

                // When the active room is not a SpikeBallRoom, the cast gives null and the other
                // spiders are left running.
                SpikeBallRoom curRoom = SingletonBehaviour<GameController>.Instance().GetActiveRoom() as SpikeBallRoom;
                if (curRoom) {
                    curRoom.DisableAllSpiders();
                }
            }

            // The spider also drops when no character is found or the character is not under
            // control. It becomes non-kinematic and is pushed opposite to the character.
            Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
            if (rigidbody) {
                rigidbody.isKinematic = false;

                forceAfterHitCharacter.x *= -1f;
                rigidbody.AddForce(forceAfterHitCharacter);
            }

            // make the spike ball falling down.
            m_isFallingDown = true;

            // Making the collider solid lets the falling spider collide with geometry instead of
            // passing through it.
            Collider2D collider2D = GetComponent<Collider2D>();
            if (collider2D && collider2D.isTrigger) {
                collider2D.isTrigger = false;
            }

            // Cancels any pending switch, which would otherwise reset x on the falling spider.
            CancelInvoke(FUN_NAME_CHANGE_DIRECTION);

            // Crawl Sound
            m_crawlSound.Stop();

            // Death Sound
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundHitCharacter, transform);

            return;
        }

        // A Killer contact plays that object's own clip and pins the spider in place, then
        // processing goes on to the mission checks.
        Killer killer = other.GetComponent<Killer>();
        if (killer) {
            AudioSource audio = other.GetComponent<AudioSource>();
            if (audio) {
                audio.PlayOneShot(audio.clip);
            }

            Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
            if (rigidbody) {
                rigidbody.isKinematic = true;
                rigidbody.velocity = Vector2.zero;
            }
        }

        // A mission report needs a collider with the given tag under a living character. The flag
        // reset in Start makes the event fire at most once per spider.
        if (m_isGreen) {
            CharacterBase character = other.GetComponentInParent<CharacterBase>();
            if (character)
            {
                if (!character.IsDead())
                {
                    if (other.CompareTag("Mission"))
                    {
                        if (!isTriggerMission)
                        {
                            isTriggerMission = true;
                            MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.PassGreenSpider));
                        }
                    }
                }
            }
        }

        // This check applies only while m_isEgg is still set, and Update clears it as soon as the
        // egg comes into view.
        if (m_isEgg)
        {
            CharacterBase character = other.GetComponentInParent<CharacterBase>();
            if (character)
            {
                if (!character.IsDead())
                {
                    if (other.CompareTag("MeetMission"))
                    {
                        if (!isTriggerMissionLarge)
                        {
                            isTriggerMissionLarge = true;
                            MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.SeeEggsHatchs));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Damps the horizontal velocity of this spider and of the GameController's character to 1
    /// percent, so 4 becomes 0.04, and leaves vertical velocity unchanged.
    /// </summary>
    void CancleVelocityX()
    {
        Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
        if (rigidbody) {
            Vector2 velocity = rigidbody.velocity;
            velocity.x *= 0.01f;
            rigidbody.velocity = velocity;
        }

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character) {
            Rigidbody2D charaigidbody = character.GetComponent<Rigidbody2D>();
            if (charaigidbody) {
                Vector2 velocity = charaigidbody.velocity;
                velocity.x *= 0.01f;
                charaigidbody.velocity = velocity;
            }
        }
    }
}
