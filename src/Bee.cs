/*
 * Drives one bee: it picks a Spine animation on whichever left or right skeleton is active,
 * answers friend, unfriend and dance calls, flies to a swarm point and then oscillates, drops onto
 * a holder object once the player climbs past it, and shows an indicator while it is off-screen
 * above the camera. Awake starts the flying animation. Start holds the Animator still for a random
 * delay and hooks direction changes. SwarmTo starts the swarm flight, and SetDownAndTarget must be
 * called before the drop can happen. When a BeeQueen component is present, the friend calls are
 * handed to it instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class Bee : MonoBehaviour
{
    private enum aniType
    {
        UNDEFINED = 0,
        DANCES = 1,
        FRIEND = 2,
        FLYING = 3
    }

    /// <summary>
    /// Index 0 of each list is played on the right skeleton and index 1 on the left. UNDEFINED has
    /// no entry, so PlayAnimation must never be asked for it.
    /// </summary>
    private static readonly Dictionary<aniType, List<string> > ANI_NAMES = 
        new Dictionary<aniType, List<string> >()
        {
            {aniType.DANCES, new List<string>{"bee_dancingright", "bee_left_dancingleft"}},
            {aniType.FRIEND, new List<string>{"bee_happyright", "bee_left_happyleft"}},
            {aniType.FLYING, new List<string>{"bee_flying", "bee_left_flying"}}
        };

    private const string ANI_NAME_SHAKE = "Shake";
    private const string FUNCTION_NAME_START_ANIMATION = "StartPlayingAnimation";
    /// <summary>
    /// The indicator appears when the bee is closer than 15 units but not yet visible. It hides
    /// only once the bee is visible and closer than 6 units, so it does not flicker at a single
    /// threshold.
    /// </summary>
    private const float DISTANCE_TO_SHOW_WARNING = 15f;
    private const float DISTANCE_TO_HIDE_WARNING = 6f;
    
    /// <summary>
    /// True from SwarmTo until the bee reaches m_targetPostion. Update then replaces it with
    /// side-to-side oscillation.
    /// </summary>
    private bool m_isSwarm;
    private Vector2 m_targetPostion;
    private Transform m_transform;
    [SerializeField]
    private float m_speedSwarm;
    private Transform m_down;
    private Transform m_target;
    /// <summary>
    /// Latches after the drop starts, so the arc tween and the reparenting happen only once.
    /// </summary>
    private bool m_isGone;
    private Animator m_animator;

    [SerializeField]
    private MinMax m_speedSwarmX;

    [SerializeField]
    private MinMax m_radiusSwarmX = new MinMax(0.5f, 1f);

    [SerializeField]
    private SkeletonAnimation m_left;
    [SerializeField]
    private SkeletonAnimation m_right;

    [SerializeField]
    private GameObject m_changeDirectionVfxPrefab;
    [SerializeField]
    private GameObject m_warning;

    private UpdateFaceDirection m_direcion;
    private MovePingPongLRSin m_movePingPongLRSin;

    [SerializeField]
    private Color m_colorAngry;

    /// <summary>
    /// Remembered so that a direction change can replay the same kind of animation on the skeleton
    /// that just became active.
    /// </summary>
    private aniType m_currentAnimation;

    /// <summary>
    /// When present, the friend and dance effects go to this component, and Start does not
    /// subscribe to direction changes.
    /// </summary>
    private BeeQueen m_isQueen;

    void Awake () 
    {
        m_transform = transform;
        m_isSwarm = false;
        m_targetPostion = Vector2.zero;
        m_down = null;
        m_target = null;
        m_isGone = false;
        m_isQueen = GetComponent<BeeQueen>();

        PlayAnimation(aniType.FLYING);
    }

    /// <summary>
    /// Stores the requested type, then picks the active skeleton and the name for its side. If both
    /// skeletons are active, the right one wins because it is checked last. Nothing starts when the
    /// skeleton has no state yet or track 0 is empty. An existing track is replaced with a looping
    /// one only if its name differs or it is not looping, so calling this every frame does not
    /// restart the clip.
    /// </summary>
    private void PlayAnimation(aniType animation)
    {
        if(!animation.Equals(m_currentAnimation))
        {
            m_currentAnimation = animation;
        }

        SkeletonAnimation skeName = null;

        string aniName = string.Empty;
        if(m_left && m_left.gameObject.activeInHierarchy)
        {
            skeName = m_left;
            aniName = ANI_NAMES[m_currentAnimation][1];
        }
        if(m_right && m_right.gameObject.activeInHierarchy)
        {
            skeName = m_right;
            aniName = ANI_NAMES[m_currentAnimation][0];
        }

        if(skeName != null && !string.IsNullOrEmpty(aniName))
        {
            if(skeName.state == null)
            {
                return;
            }

            Spine.TrackEntry track = skeName.state.GetCurrent(0);
            if(track!= null)
            {
                if(!track.animation.Name.Equals(aniName)
                    || track.Loop == false)
                {
                    skeName.state.SetAnimation(0, aniName, true);
                }
            }
            
        }
    }

    public void FriendEffect()
    {
        if(m_isQueen)
        {
            m_isQueen.FriendEffect();
            return;
        }

        PlayAnimation(aniType.FRIEND);
    }

    /// <summary>
    /// A dancing bee keeps its dance, so unfriending only falls back to flying from the other
    /// states.
    /// </summary>
    public void UnfriendEffect()
    {
        if(m_isQueen)
        {
            m_isQueen.UnfriendEffect();
            return;
        }

        if(m_currentAnimation.Equals(aniType.DANCES))
        {
            return;
        }
        PlayAnimation(aniType.FLYING);
    }

    /// <summary>
    /// Besides the animation, this turns off the collider so the bee stops triggering. It also
    /// moves the bee under the active room, with true passed to SetParentE, and gives the object to
    /// the room's RecycleBin.
    /// </summary>
    public void FriendDances()
    {
        if(m_isQueen)
        {
            m_isQueen.FriendDances();
        }
        else
        {
            PlayAnimation(aniType.DANCES);
        }

        Collider2D boxCollider2D = GetComponent<Collider2D>();
        if(boxCollider2D)
        {
            boxCollider2D.enabled = false;
        }

        RoomBase room = 
            SingletonBehaviour<GameController>.Instance().GetActiveRoom() as RoomBase;
        if (room)
        {
            transform.SetParentE(room.transform, true);
            room.RecycleBin(gameObject);
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Untagged"))
        {
            return;
        }

        if (other.gameObject.CompareTag("Player"))
        {
            if (transform.parent && transform.parent.CompareTag
                 ("HazardDown"))
            {
                return;
            }

            if (this.m_isSwarm)
            {
                return;
            }
                
            if(m_movePingPongLRSin)
            {
                return;
            }
        }
    }

    private void PlayShakeAni()
    {
        if(m_left && m_left.gameObject.activeSelf)
        {
            Animator animatorLeft = m_left.GetComponent<Animator>();
            if(animatorLeft)
            {
                animatorLeft.Play(ANI_NAME_SHAKE);
            }
            return;
        }

        if(m_right && m_right.gameObject.activeSelf)
        {
            Animator animatorRight = m_right.GetComponent<Animator>();
            if(animatorRight)
            {
                animatorRight.Play(ANI_NAME_SHAKE);
            }
        }
    }

    /// <summary>
    /// The Animator is frozen and later resumed by name through Invoke after 0 to 2 seconds, so
    /// each instance starts at its own phase. The name must match StartPlayingAnimation.
    /// </summary>
    private void Start()
    {
        m_animator = GetComponent<Animator>();
        if(m_animator)
        {
            m_animator.speed = 0;
            Invoke(FUNCTION_NAME_START_ANIMATION, UnityEngine.Random.Range(0f, 2f));
        }

        m_direcion = GetComponent<UpdateFaceDirection>();
        if(m_direcion && m_isQueen == null)
        {
            m_direcion.OnChangeDirection += OnChangeDireciton;
        }
    }

    /// <summary>
    /// Exactly one skeleton is left active: the left one for true and the right one for false. The
    /// current animation is then replayed on it. A bee that is already oscillating gets the angry
    /// color again, because the newly shown skeleton was not tinted.
    /// </summary>
    private void OnChangeDireciton(bool left)
    {
        if(m_left)
        {
            m_left.gameObject.SetActive(left);
        }

        if(m_right)
        {
            m_right.gameObject.SetActive(!left);
        }

        PlayAnimation(m_currentAnimation);
        if(m_changeDirectionVfxPrefab)
        {
            GameObject go = TriggerToAddVFXR.CreateAndPlayVFX(m_changeDirectionVfxPrefab, false, 0f);
            if(go)
            {
                go.transform.position = transform.position;
            }
        }

        if(m_movePingPongLRSin)
        {
            SetRedColor();
        }
    }

    private void StartPlayingAnimation()
    {
        m_animator.speed = 1;
    }

    /// <summary>
    /// Only the skeletons active at call time are tinted. A skeleton activated later stays untinted
    /// until this runs again.
    /// </summary>
    private void SetRedColor()
    {
        SkeletonAnimation skeAnimation;
        if(m_left && m_left.gameObject.activeSelf)
        {
            skeAnimation = m_left.GetComponent<SkeletonAnimation>();
            if(skeAnimation)
            {
                skeAnimation.skeleton.SetColor(m_colorAngry);
            }

        }

        if(m_right && m_right.gameObject.activeSelf)
        {
             skeAnimation = m_right.GetComponent<SkeletonAnimation>();
             if(skeAnimation)
            {
                skeAnimation.skeleton.SetColor(m_colorAngry);
            }

        }
    }

    /// <summary>
    /// Runs three independent steps each frame: the swarm flight, the drop onto m_down, and the
    /// off-screen indicator.
    /// </summary>
    void Update()
    {
        if(m_isSwarm)
        {
            m_transform.position = Vector2.MoveTowards(m_transform.position,
                m_targetPostion, m_speedSwarm * Time.deltaTime);

            // MoveTowards lands exactly on the target, so this tiny threshold is reached on
            // arrival. The new MovePingPongLRSin is centered at the arrival point, with a radius
            // drawn from m_radiusSwarmX (0.5 to 1 by default) and a speed drawn from
            // m_speedSwarmX.
            if(Vector2.Distance(m_transform.position, m_targetPostion) <= 0.0001f)
            {
                m_isSwarm = false;
                m_movePingPongLRSin = gameObject.AddComponent<MovePingPongLRSin>();
                if(m_movePingPongLRSin)
                {
                    float radius = m_radiusSwarmX.RandomBetween();
                    m_movePingPongLRSin.PositionCenter = m_transform.position;
                    m_movePingPongLRSin.RadiusMove = radius;
                    m_movePingPongLRSin.SpeedMove = m_speedSwarmX.RandomBetween();
                    m_movePingPongLRSin.IsMoving = true;

                    SetRedColor();
                }
            }
        }

        // m_target is set only by SetDownAndTarget, which also sets m_down. The drop fires once
        // the character is more than 1 unit above the bee.
        if(m_target && !m_isGone)
        {
            if(m_target.position.y - m_transform.position.y > 1.0f)
            {
                m_isGone = true;
                // The bounds start at 0, so the range always contains 0. For example, children at
                // local x of -2, 0.5 and 3 give a range of -2 to 3, while children at 1 and 2 give
                // a range of 0 to 2.
                float leftLocalX = 0F;
                float rightLocalX = 0F;
                foreach (Transform t in m_down)
                {
                    leftLocalX = Mathf.Min(leftLocalX, t.localPosition.x);
                    rightLocalX = Mathf.Max(rightLocalX, t.localPosition.x);
                }
                Vector2 offsetTarget = Vector2.zero;
                offsetTarget.x = UnityEngine.Random.Range(leftLocalX, rightLocalX);
                TweenPositionArc tween = GetComponent<TweenPositionArc>();
                if(tween == null)
                {
                    tween = gameObject.AddComponent<TweenPositionArc>();
                }

                tween.OffsetSource = transform.position;
                tween.Target = m_down;
                tween.OffsetTarget = offsetTarget;
                Vector3 offset = Vector3.zero;
                // This gives a vertical offset between -1 and 0.
                offset.y = UnityEngine.Random.Range(0, -1.0f);
                tween.Offset = offset;

                transform.SetParentE(m_down);
            }
        }

        // Both m_left and m_right must exist and carry a Renderer here. Visibility means either
        // skeleton renderer is seen by some camera.
        if(m_warning != null)
        {
            if(!m_warning.activeSelf)
            {
                if(Vector3.Distance(Camera.main.transform.position, gameObject.transform.position) < DISTANCE_TO_SHOW_WARNING)
                {
                    if(gameObject.transform.position.y > Camera.main.transform.position.y &&
                        !m_left.gameObject.GetComponent<Renderer>().isVisible && !m_right.gameObject.GetComponent<Renderer>().isVisible)
                    {
                        m_warning.SetActive(true);
                    }
                }
            }
            else
            {
                if(m_left.gameObject.GetComponent<Renderer>().isVisible || m_right.gameObject.GetComponent<Renderer>().isVisible)
                {
                    if(Vector3.Distance(Camera.main.transform.position, gameObject.transform.position) < DISTANCE_TO_HIDE_WARNING)
                    {
                        m_warning.SetActive(false);
                    }
                }
                else
                {
                    // While shown and unseen, the indicator follows the bee's x. It is pinned 20
                    // pixels below the top of the screen, at the horizontal center column
                    // converted to world space.
                    Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight - 20, 0));
                    Vector3 newVector = new Vector3(gameObject.transform.position.x, vector.y, 0);
                    m_warning.transform.position = newVector;
                }
            }
        }
    }

    /// <summary>
    /// Removes any running drop tween. It also stops every Action component and disables every
    /// Animator on this object, its parents and its children, so only Update moves the bee toward
    /// the swarm point.
    /// </summary>
    public void SwarmTo(Vector2 position)
    {
        m_isSwarm = true;
        m_targetPostion = position;

        TweenPositionArc tween = GetComponent<TweenPositionArc>();
        if(tween)
        {
            Destroy(tween);
        }

        Action[] actions = GetComponentsInParent<Action>();
        foreach(Action tempAction in actions)
        {
            tempAction.IsMoving = false;
        }

        Animator[] animator = GetComponentsInParent<Animator>();
        foreach(Animator tempAni in animator)
        {
            tempAni.enabled = false;
        }

        animator = GetComponentsInChildren<Animator>();
        foreach(Animator tempAni in animator)
        {
            tempAni.enabled = false;
        }
    }

    /// <summary>
    /// If there is no character, m_target stays null and the drop in Update never triggers.
    /// </summary>
    public  void SetDownAndTarget(Transform down)
    {
        m_down = down;
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if(character)
        {
            m_target = character.transform;
        }
    }
}
