/*
 * Trampoline inside a circus room that can slide along x after a target and reacts to the player
 * in two ways. A solid collision bounces the player with an impulse and tells the room; a trigger
 * contact shows the crash state with its cover and moves the skeleton to the FGObjects sorting
 * layer. Both contacts disable the collider, so the trampoline reacts once until Reset. SetState
 * drives the animation and cover and ignores a repeated state.
 */
using UnityEngine;

public class CircusTrampoline : SpineBehaviour, Resettable
{
    public enum eState : int
    {
        kInvalid = 0,
        kIdle,
        kFollowing,
        kCharacterIn,
        kCharacterDie,
    };

    [SerializeField]
    private GameObject m_cover = null;
    private Renderer m_coverRenderer = null;

    [SerializeField]
    private float m_followingSpeed = 20.0f;

    /// <summary>
    /// Impulse given to a bounced player; for backward drops the x sign is flipped and kept in the
    /// field.
    /// </summary>
    [SerializeField]
    private Vector2 m_bouncinessForce = new Vector2(2.0f, 4.0f);

    private eState m_curState = eState.kIdle;

    private Collider2D m_collider = null;
    private Transform m_transform = null;
    private Transform m_target = null;

    /// <summary>
    /// Found in a parent at Awake; without it collisions bounce nothing.
    /// </summary>
    private CircusRoom m_room = null;

    [SerializeField]
    private AudioClip m_soundBounce;

    [SerializeField]
    private AudioClip m_soundCrash;

    /// <summary>
    /// Sorting layer from Awake, restored by Reset after a crash changes it.
    /// </summary>
    private string m_initSortingLayerName = string.Empty;

    public Collider2D Collider
    {
        get { return m_collider; }
    }

    protected override void Awake()
    {
        base.Awake();

        m_collider = GetComponent<Collider2D>();
        m_transform = transform;

        m_coverRenderer = m_cover.GetComponent<Renderer>();
        m_cover.SetActive(false);

        m_room = GetComponentInParent<CircusRoom>();

        m_initSortingLayerName = m_skeletonRenderer.sortingLayerName;
    }

    protected override void Start()
    {
        base.Start();
        SetState(eState.kIdle);
    }

    /// <summary>
    /// Only the following state moves; x chases the target at up to m_followingSpeed per second
    /// while y stays put.
    /// </summary>
    private void Update()
    {
        switch (m_curState)
        {
            case eState.kFollowing:
                {
                    if (m_target)
                    {
                        Vector3 pos = m_transform.position;
                        pos.x = m_target.position.x;
                        m_transform.position = Vector3.MoveTowards(m_transform.position, pos, m_followingSpeed * Time.deltaTime);
                    }
                }
                break;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            CharacterBase character = other.gameObject.GetComponentInParent<CharacterBase>();
            if (character != null)
            {
                // The collider is turned off first so the same contact cannot bounce the player
                // twice.
                if (m_room != null)
                {
                    m_collider.enabled = false;
                    SetState(eState.kIdle);

                    // Example: a force of (2, 4) becomes (-2, 4), pushing the player back.
                    if (m_room.DropType == CircusRoom.eDropType.kBackward)
                    {
                        m_bouncinessForce.x = - Mathf.Abs(m_bouncinessForce.x);
                        m_bouncinessForce.y = Mathf.Abs(m_bouncinessForce.y);
                    }

                    Rigidbody2D rigidbody = character.GetComponent<Rigidbody2D>();
                    if (rigidbody)
                    {
                        rigidbody.AddForce(m_bouncinessForce, ForceMode2D.Impulse);
                    }

                    character.SetAnimation("death", true);
                    
                    m_room.HandleTouchTrampoline();
                }
            }

            // Played for any Player-tagged collision, even when no CharacterBase is found.
            AudioManager.Instance().Play(m_soundBounce, transform);
        }
    }

    /// <summary>
    /// Trigger contact is the crash path: no impulse and no call to the room.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            CharacterBase character = other.gameObject.GetComponentInParent<CharacterBase>();
            if (character)
            {
                m_collider.enabled = false;
                SetState(eState.kCharacterDie);
                m_skeletonRenderer.sortingLayerName = "FGObjects";
            }

            AudioManager.Instance().Play(m_soundCrash, transform);
        }
    }

    /// <summary>
    /// Each state sets a looping animation; only kCharacterDie shows the cover.
    /// </summary>
    public void SetState(eState state)
    {
        if (m_curState == state)
        {
            return;
        }

        m_curState = state;

        switch (m_curState)
        {
            case eState.kIdle:
                SetAnimation("idle", true, 1.0f);
                m_cover.SetActive(false);
                break;
            case eState.kFollowing:
                SetAnimation("run", true, 1.0f);
                m_cover.SetActive(false);
                break;
            case eState.kCharacterIn:
                SetAnimation("characterin", true, 1.0f);
                m_cover.SetActive(false);
                break;
            case eState.kCharacterDie:
                SetAnimation("characterdie", true, 1.0f);
                m_cover.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Movement needs the kFollowing state as well as a target.
    /// </summary>
    public void SetFollowingTarget(Transform target)
    {
        m_target = target;
    }

    /// <summary>
    /// Leaves the current state unchanged; callers set it with SetState.
    /// </summary>
    public void Reset()
    {
        m_collider.enabled = true;
        m_target = null;

        m_skeletonRenderer.sortingLayerName = m_initSortingLayerName;
    }
}
