/*
 * A Spine-animated bird patrols back and forth between two edge transforms and, once its room
 * reports the stage closed, repeatedly drops a prefab from a spawn point. Update dispatches on a
 * state enum. INIT picks FOLLOWING or FLYING_IDLY, and idle flying waits for
 * HolidayHut.IsStageClosed before switching to FLYING_WAITING_TO_POOP. That state schedules
 * PREPARE_TO_POOP after a random delay, and PREPARE_TO_POOP shows the warning and sight effect,
 * then schedules POOPING through Invoke by method name. POOPING plays the attack animation and
 * subscribes to Spine callbacks: the "attack" event spawns the drop, and the End callback
 * unsubscribes and returns to waiting, which starts the next cycle.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class PoopingBirdHolidayHut : MonoBehaviour
{
    /// <summary>
    /// INVALID is held only until Awake sets INIT. PREPARE_TO_POOP, POOPING and OVER do nothing in
    /// Update, so progress out of them depends on Invoke and Spine callbacks.
    /// </summary>
    private enum eState
    {
        INVALID,
        INIT,
        FLYING_IDLY,
        FLYING_WAITING_TO_POOP,
        PREPARE_TO_POOP,
        FOLLOWING,
        POOPING,
        OVER,
    };

    /// <summary>
    /// Passed to Invoke, so it must match the method name SetStatePooping exactly.
    /// </summary>
    private const string FUNCTION_NAME_SET_STATE_POOPING = "SetStatePooping";

    private const string ANI_NAME_FLY = "fly";
    private const string ANI_NAME_READY = "ready";
    private const string ANI_NAME_ATTACK = "attack";
    /// <summary>
    /// Matched against Spine event data names, not animation names, even though the text equals
    /// ANI_NAME_ATTACK.
    /// </summary>
    private const string EVENT_NAME_POOPING = "attack";
    private const string ANI_PARAMETER_PINGPONG = "PingPong";


    [SerializeField]
    SkeletonAnimation m_bird = null;

    [SerializeField]
    Transform m_poopSpawn = null;

    [SerializeField]
    Transform m_poopPrefab = null;

    [SerializeField]
    GameObject m_warning = null;

    Transform m_transform = null;
    Transform m_target = null;

    [SerializeField]
    HolidayHut m_room = null;

    eState m_state = eState.INVALID;

    [SerializeField]
    float m_timeUntilPreparePoopMin = 2.5f, m_timeUntilPreparePoopMax = 3.5f;
    /// <summary>
    /// Seconds the looping ready animation and warning run before POOPING starts.
    /// </summary>
    [SerializeField]
    float m_timeUntilPoop = 2.0f;

    [SerializeField]
    Vector2 m_offsetHover = Vector2.zero;

    [SerializeField]
    float m_speedMoving = 0.0f;
    float m_offsetCameraX = 0.0f;

    [SerializeField]
    Transform m_sight = null;
    float m_speedSeeked = 0f;

    [SerializeField]
    Transform m_sightVFX = null;

    [SerializeField]
    AudioClip m_soundReadyToFire = null;
    [SerializeField]
    AudioClip m_soundPooping = null;

    [SerializeField]
    bool m_willFollowPlayer = false;

    [SerializeField]
    Transform leftEdge;
    [SerializeField]
    Transform rightEdge;

    /// <summary>
    /// Chooses which edge Flying moves toward; it is flipped each time an edge is reached.
    /// </summary>
    private bool m_isFacingRight = false;
    // Use this for initialization
    void Awake ()
    {
        m_transform = transform;
        m_state = eState.INIT;

        // The sight effect, warning and sight start hidden. The effect and warning are shown in
        // PREPARE_TO_POOP, and the markers are hidden again in Pooping and PoopingEnd.
        m_sightVFX.gameObject.SetActive (false);
        m_warning.SetActive (false);

        m_sight.gameObject.SetActive(false);
    }

    void Start()
    {

    }
	
	/// <summary>
	/// Subscribed only while POOPING; each Spine event named "attack" spawns one drop.
	/// </summary>
	void SpineEventDelegate(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name.Equals(EVENT_NAME_POOPING))
        {
            Pooping();
        }
    }

    /// <summary>
    /// Removes both handlers so the next POOPING transition does not stack duplicate subscriptions,
    /// then re-enters the waiting state, whose OnStateChange schedules the next cycle.
    /// </summary>
    void PoopingEnd(Spine.AnimationState state, int trackIndex)
    {
        m_bird.state.End -= PoopingEnd;
        m_bird.state.Event -= SpineEventDelegate;

        m_warning.SetActive (false);

        SetState(eState.FLYING_WAITING_TO_POOP);
    }

    void UpdateSightHeight()
    {
        int layerMask = (1 << LayerMask.NameToLayer("Floor"));

        // The ray starts 1 unit above the bird and goes straight down with no distance limit, so
        // it still finds the floor when the bird's pivot sits slightly inside it.
        RaycastHit2D hit = Physics2D.Raycast(m_transform.position + (Vector3.up * 1.0f), -Vector2.up, Mathf.Infinity, layerMask);

        // With no floor hit, the markers keep their last positions.
        if (hit.collider != null)
        {
            if (m_sight && m_sight.gameObject.activeInHierarchy) m_sight.position = hit.point;
            if (m_sightVFX && m_sightVFX.gameObject.activeInHierarchy) m_sightVFX.position = hit.point;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        switch (m_state)
        {
	        case eState.INIT:               CheckToActive();                break;
	        case eState.FLYING_IDLY:        FlyingIdly();                   break;
            case eState.FLYING_WAITING_TO_POOP: FlyingReadyToPoop();        break;
            case eState.FOLLOWING:          FlyingIdly();                   break;
            case eState.PREPARE_TO_POOP:                                    break;
            case eState.POOPING:                                            break;
            case eState.OVER:                                               break;
            default:                                                        break;
        }

        // Runs in every state; inactive markers are skipped inside.
        UpdateSightHeight();
    }

    void SetState(eState state)
    {
        // Setting the current state again is ignored, so the side effects in OnStateChange (Invoke
        // scheduling, event subscription) run once per real transition.
        if (m_state != state)
        {
            m_state = state;

            OnStateChange();
        }
    }

    /// <summary>
    /// Invoked by name after the random delay; it shows the warning and enters PREPARE_TO_POOP
    /// without any test.
    /// </summary>
    void CheckIfOKToPreparePoop()
    {
        m_warning.SetActive(true);
        
        SetState(eState.PREPARE_TO_POOP);
    }

    void OnStateChange()
    {
        if (m_state == eState.FLYING_WAITING_TO_POOP)
        {
            Invoke("CheckIfOKToPreparePoop", Random.Range(m_timeUntilPreparePoopMin, m_timeUntilPreparePoopMax));
        }
        else if (m_state == eState.PREPARE_TO_POOP)
        {
            // Loops until POOPING replaces it on track 0.
            m_bird.state.SetAnimation(0, ANI_NAME_READY, true);
            Invoke(FUNCTION_NAME_SET_STATE_POOPING, m_timeUntilPoop);

            m_sightVFX.gameObject.SetActive (true);

            // The ready sound plays only while the player character is alive.
            if (!GameController.Instance().GetCharacter().IsDead())
            {
                AudioManager.Instance().Play(m_soundReadyToFire, transform);
            }
        }
        else if (m_state == eState.POOPING)
        {
            // Attack plays once. Fly is queued with a delay equal to the attack's duration so
            // patrol animation resumes when the attack finishes.
            m_bird.state.SetAnimation(0, ANI_NAME_ATTACK, false);
            m_bird.state.AddAnimation(0, ANI_NAME_FLY, true, m_bird.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(ANI_NAME_ATTACK).duration);

            m_bird.state.Event += SpineEventDelegate;
            m_bird.state.End += PoopingEnd;
        }
    }

    void CheckToActive()
    {
        // Decided once, from INIT; FOLLOWING runs the same patrol logic as FLYING_IDLY.
        if (m_willFollowPlayer)
        {
            SetState(eState.FOLLOWING);
        }
        else
        {
        
            SetState(eState.FLYING_IDLY);
        }

    }

    /// <summary>
    /// Patrols each frame until the room reports the stage closed, which starts the timed drop
    /// cycle.
    /// </summary>
    void FlyingIdly()
    {
        Flying();

        if (m_room.IsStageClosed())
        {
            SetState(eState.FLYING_WAITING_TO_POOP);
        }
    }

    void FlyingReadyToPoop()
    {
        Flying();
    }

    void Flying()
    {
        Transform edge = m_isFacingRight? rightEdge: leftEdge;
        // Only the edge's x is used, so the bird keeps its height and moves horizontally.
        Vector3 targetPos = new Vector3(edge.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
        // MoveTowards never overshoots, so the edge is always reached; for example, speed 3 at 60
        // fps moves 0.05 units per frame.
        m_transform.position = Vector2.MoveTowards(m_transform.position, targetPos, m_speedMoving * Time.deltaTime );
        // Within 0.1 units of the edge, the target switches to the other edge.
        if (Mathf.Abs(m_transform.position.x - targetPos.x) < 0.1f)
        {
            m_isFacingRight = !m_isFacingRight;
        }
    }

    void Pooping()
    {
        Transform newPoop = Instantiate(m_poopPrefab);
        if (newPoop)
        {
            newPoop.position = m_poopSpawn.position;
            // The scale is set before parenting to the room; assigning parent keeps the world
            // scale, so the drop starts at half size in world space.
            newPoop.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            newPoop.parent = m_room.transform;

            Poop poop = newPoop.GetComponent<Poop>();

            if (poop)
            {
                poop.SetFollowCamera(false);

                CharacterBase character = Helper.GetGameController().GetCharacter();

                if (character != null)
                {
                    // If the player has a SkillScaleEnemy component, the drop's scale is
                    // multiplied by its ratio; for example, 0.5 × 0.8 = 0.4.
                    SkillScaleEnemy scaleSkill = character.GetComponentInChildren<SkillScaleEnemy>();
                    if (scaleSkill != null)
                    {
                        poop.transform.localScale *= scaleSkill.m_scaleRatio;
                        poop.SetScaled();
                    }
                }

                if (!GameController.Instance().GetCharacter().IsDead())
                {
                    AudioManager.Instance().Play(m_soundPooping, poop.transform);
                }
            }


            // Hidden after each drop; UpdateSightHeight then leaves them alone because they are
            // inactive.
            m_sightVFX.gameObject.SetActive(false);
            m_sight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Target of the Invoke scheduled in PREPARE_TO_POOP.
    /// </summary>
    void SetStatePooping()
    {
        SetState(eState.POOPING);
    }
}
