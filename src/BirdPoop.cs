/*
 * Drives one bird enemy through a state machine in Update: it shows itself, chases the player
 * character to hover at m_offsetHover, aims, drops a projectile prefab, then flies left off screen
 * and destroys itself. State changes go through SetState, which runs OnStateChange for side
 * effects once per change. Timed changes use Invoke with method-name strings. m_offsetCameraX is
 * captured on entering ACQUIRE, keeps the bird pinned to the camera while it aims and drops, and
 * is copied to each spawned Poop. Init should run before aiming, or both delays stay 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

using Event = Spine.Event;
using AnimationState = Spine.AnimationState;

public class BirdPoop : MonoBehaviour {

    /// <summary>
    /// Unity resolves Invoke, CancelInvoke and IsInvoking by string, so these must match the method
    /// names SetStateAcquire and SetStatePooping exactly.
    /// </summary>
    private const string FUNCTION_NAME_SET_STATE_ACQUIRE = "SetStateAcquire";
    private const string FUNCTION_NAME_SET_STATE_POOPING = "SetStatePooping";

    private const string ANI_NAME_FLY = "fly";
    private const string ANI_NAME_READY = "ready";
    private const string ANI_NAME_ATTACK = "attack";
    private const string EVENT_NAME_POOPING = "attack";

    /// <summary>
    /// Animator bool on the sight: true while SEEKING, false while ACQUIRE.
    /// </summary>
    private const string ANI_PARAMETER_PINGPONG = "PingPong";

    [SerializeField]
    SkeletonAnimation m_bird;

    [SerializeField]
    Transform m_poopSpawn;
    [SerializeField]
    Transform m_poopPrefab;
    [SerializeField]
    GameObject m_warning;

    Transform m_transform;
    Transform m_target;

    /// <summary>
    /// When true, Seeking aims at a camera-relative x from CameraTool instead of the target's x.
    /// </summary>
    bool m_isFixedOnCamera;
    float m_ratioCamera;

    public bool IsFixedOnCamera
    {
        set { m_isFixedOnCamera = value; }
    }

    public float RatioCamera
    {
        // Clamped to the range -1 to 1, e.g. 1.5 is stored as 1.0, before
        // CameraTool.GetPositionXRatio uses it.
        set { m_ratioCamera = Mathf.Clamp(value, -1.0f, 1.0f); }
    }

    eState m_state;

    /// <summary>
    /// Normal flow is INIT, SEEKING, ACQUIRE, POOPING, FLYING_AWAY, OVER, INVALID. SEEKING jumps
    /// straight to FLYING_AWAY if the target dies. INVALID does nothing in Update.
    /// </summary>
    enum eState
    {
        INVALID = 0,
        INIT = 1,
        SEEKING = 2,
        ACQUIRE = 3,
        POOPING = 4,
        FLYING_AWAY = 5,
        OVER = 6,
    }

    private void Awake()
    {
        // 타겟 캐릭터 GET
        m_target = GameController.Instance().GetCharacter().transform;

        m_transform = this.transform;
        //애니메이션을 잠시 꺼줬다가 다시 킨다.
        m_bird.gameObject.SetActive(false);
        // Set directly without OnStateChange; the first Update then moves INIT to SEEKING through
        // SetState.
        m_state = eState.INIT;

        // 방해요소 초기화
        m_offsetCameraX = 0.0f;
        m_speedSeeked = 0.0f;
        m_sightVFX.gameObject.SetActive(false);
        m_warning.SetActive(false);
    }

    void Start()
    {
        StartShootCoin();
    }

    [SerializeField]
    Vector2 m_offsetHover;          // 타겟을 올려다 보기위함.
    [SerializeField]
    float m_speedMoving;
    /// <summary>
    /// Delay between lining up over the target and entering ACQUIRE.
    /// </summary>
    float m_timeSeeking;
    float m_timeAcquired;   // 타겟 재 조준 대기 시간.

    /// <summary>
    /// Bird's x minus camera x, measured on entering ACQUIRE.
    /// </summary>
    float m_offsetCameraX;

    [SerializeField]
    Transform m_sight;
    /// <summary>
    /// 0 means catch-up mode. A non-zero value holds the target's x velocity captured when the bird
    /// lined up, so the bird then matches that speed.
    /// </summary>
    float m_speedSeeked;
    [SerializeField]
    Transform m_sightVFX;

    [SerializeField]
    AudioClip m_soundReadyToFire;
    [SerializeField]
    AudioClip m_soundPooping;

    /// <summary>
    /// Subscribed on entering POOPING. Only the event named EVENT_NAME_POOPING spawns a projectile.
    /// </summary>
    void SpineEventDelegate(AnimationState state, int trackIndex, Event e)
    {
        if (e.Data.Name.Equals(EVENT_NAME_POOPING))
        {
            Pooping();
        }
    }

    /// <summary>
    /// Fires when the non-looping attack animation ends. It unsubscribes itself first so it runs
    /// once for each POOPING entry.
    /// </summary>
    void PoopingEnd(AnimationState state, int trackIndex)
    {
        m_bird.state.End -= PoopingEnd;

        SetState(eState.FLYING_AWAY);
    }

    public void Init(float timeSeeking, float timeAcquired)
    {
        m_timeAcquired = timeAcquired;
        m_timeSeeking = timeSeeking;

        // 조준 경고 숨김.
        m_warning.SetActive(false);
    }

    /// <summary>
    /// Casts down onto the Floor layer from one unit above the bird and puts the sight and its VFX
    /// on the floor point. With no hit they keep their old position.
    /// </summary>
    void UpdateSightHeight()
    {
        int layerMask = 1 << LayerMask.NameToLayer("Floor");
        RaycastHit2D hit = Physics2D.Raycast(m_transform.position + Vector3.up * 1.0f, -Vector2.up, Mathf.Infinity, layerMask);

        if (hit.collider != null)
        {
            if (m_sight && m_sight.gameObject.activeInHierarchy)
            {
                m_sight.position = hit.point;
            }

            if (m_sightVFX && m_sightVFX.gameObject.activeInHierarchy)
            {
                m_sightVFX.position = hit.point;
            }
        }
    }
        

    /// <summary>
    /// ACQUIRE and POOPING both call AcquirTarget to stay pinned to the camera. The sight height is
    /// updated every frame in any state.
    /// </summary>
    void Update()
    {
        switch (m_state)
        {
            case eState.INIT:
                {
                    CheckToActive();
                }
                break;
            case eState.SEEKING:
                {
                    Seeking();
                }
                break;
            case eState.ACQUIRE:
                {
                    AcquirTarget();
                }
                break;
            case eState.POOPING:
                {
                    AcquirTarget();
                }
                break;
            case eState.FLYING_AWAY:
                {
                    FlyAway();
                }
                break;
            case eState.OVER:
                {
                    OverToDo();
                }
                break;
            default:
                break;
        }

        UpdateSightHeight();
    }


    void SetState(eState state)
    {
        // Repeating the current state is ignored, so side effects such as Invoke or event
        // subscriptions are not doubled.
        if (m_state != state)
        {
            m_state = state;

            OnStateChange();
        }
    }

    void OnStateChange()
    {
        // The sight is only visible while SEEKING or ACQUIRE.
        m_sight.gameObject.SetActive(m_state == eState.ACQUIRE || m_state == eState.SEEKING);
        if (m_sight.gameObject.activeInHierarchy)
        {
            m_sight.GetComponent<Animator>().SetBool(ANI_PARAMETER_PINGPONG, m_state == eState.SEEKING);
        }

        if (m_state == eState.SEEKING)
        {
            CharacterBase character = Helper.GetGameController().GetCharacter();
            SkillHoleUp holeUpSkill = character.GetComponentInParent<SkillHoleUp>();

            // The early return skips the final else, so the fly animation is not started in this
            // case. FLYING_AWAY calls SubtractLock whenever the skill component exists.
            if (holeUpSkill != null && holeUpSkill.IsEffect())
            {
                holeUpSkill.AddLock();
                return;
            }
        }

        if (m_state == eState.ACQUIRE)
        {
            StopShootCoin();

            m_bird.state.SetAnimation(0, ANI_NAME_READY, true);

            //캐릭터 기준 벗어났을때의 camera 위치임.
            m_offsetCameraX = m_transform.position.x - Camera.main.transform.position.x;

            // 일정 시간 뒤 배설.
            Invoke(FUNCTION_NAME_SET_STATE_POOPING, m_timeAcquired);
            // Shown while aiming; Pooping hides it again.
            m_sightVFX.gameObject.SetActive(true);
            if (!SingletonBehaviour<GameController>.Instance().GetCharacter().IsDead())
            {
                SingletonBehaviour<AudioManager>.Instance().Play(m_soundReadyToFire, this.transform);
            }
        }
        else if (m_state == eState.POOPING)
        {
            // The attack animation does not loop, so the End callback below can fire.
            m_bird.state.SetAnimation(0, ANI_NAME_ATTACK, false);

            m_bird.state.Event += SpineEventDelegate;
            m_bird.state.End += PoopingEnd;
        }
        else if (m_state == eState.FLYING_AWAY)
        {
            StartShootCoin();

            SkillHoleUp holeUpSkill = Helper.GetGameController().GetCharacter().GetComponentInParent<SkillHoleUp>();
            if (holeUpSkill != null)
            {
                holeUpSkill.SubtractLock();
            }
        }
        else if (m_state == eState.OVER)
        {
            StopShootCoin();
        }
        else
        {
            // Reached for INIT, INVALID, and SEEKING when the hole-up skill is not in effect.
            m_bird.state.SetAnimation(0, ANI_NAME_FLY, true);
        }
    }

    /// <summary>
    /// Shows the skeleton hidden in Awake on the first Update.
    /// </summary>
    void CheckToActive()
    {
        m_bird.gameObject.SetActive(true);
        SetState(eState.SEEKING);
    }

    /// <summary>
    /// Moves toward the target position plus m_offsetHover. In catch-up mode the speed is
    /// m_speedMoving plus the target's x velocity, e.g. 4 + 6 = 10 units per second. Lining up
    /// means (bird x - target x) - hover x is within 0.2. Example: bird 5, target 3, hover 1 gives
    /// 1, which is not lined up.
    /// </summary>
    void Seeking()
    {
        // 타겟에 으스는 포인트는 무조건 알수있어야 하며, 이속을 맞춰준다.
        // target 존재 할 때, 조준을 맞추기 위함.
        if (m_target != null)
        {
            CharacterBase cb = m_target.GetComponent<CharacterBase>();
            if (cb != null && cb.IsDead())
            {
                // Drops any pending ACQUIRE so a dead target is never aimed at.
                CancelInvoke(FUNCTION_NAME_SET_STATE_ACQUIRE);
                SetState(eState.FLYING_AWAY);
                return;
            }

            // 타겟 위치
            Vector2 targetPosition = m_target.position;
            //Camera에 고정ㅈ으로 따라놓도록 하기.
            if (m_isFixedOnCamera)
            {
                //Camera의 위치 가운데에 x축 기준으로 배치 (좌우로 1칸씩 여유)
                //Camera의 y를 조정시키려면 OriginalPos에서 Camera의 y를 건드리는 코드를 넣는다.
                targetPosition.x = CameraTool.GetPositionXRatio(m_ratioCamera);
                m_speedSeeked = 0.0f;
            }

            else if (m_speedSeeked != 0.0f)
            {
                // Returns to catch-up mode when the gap drifts more than 2.2 units from the hover
                // offset.
                if (Mathf.Abs((m_transform.position.x-targetPosition.x) - m_offsetHover.x) > 2.2f)
                {
                    m_speedSeeked = 0.0f;
                }
            }

            // 카메라쪽 보정 타겟
            m_transform.position = Vector2.MoveTowards(m_transform.position, targetPosition + m_offsetHover, (m_speedSeeked == 0.0f ? m_speedMoving + m_target.GetComponent<Rigidbody2D>().velocity.x : m_speedSeeked) * Time.deltaTime);

            // 근접 판단하여 대기 시간 부여.
            if (Mathf.Abs((m_transform.position.x - targetPosition.x) - m_offsetHover.x) < 0.2f)
            {
                // Stops a new ACQUIRE call from being queued on every frame the bird stays lined
                // up.
                if (!IsInvoking(FUNCTION_NAME_SET_STATE_ACQUIRE))
                {
                    Invoke(FUNCTION_NAME_SET_STATE_ACQUIRE, m_timeSeeking);
                }

                if (m_speedSeeked == 0.0f)
                {
                    // If the target's x velocity is 0, the value stays 0 and the bird remains in
                    // catch-up mode.
                    m_speedSeeked = m_target.GetComponent<Rigidbody2D>().velocity.x;
                }
            }
        }
    }

    /// <summary>
    /// Only x follows the camera; y keeps its current value.
    /// </summary>
    void AcquirTarget()
    {
        // x 위치 고정.
        Vector2 position = m_transform.position;
        position.x = Camera.main.transform.position.x + m_offsetCameraX;
        m_transform.position = position;

        // 조준 경고.
        m_warning.SetActive(true);
    }

    void Pooping()
    {
        // Prefab을 소환해서 준비시켜주시죠.
        Transform poop = Instantiate(m_poopPrefab);
        // Parented to the active room and given the camera offset so the Poop can follow the same
        // camera-pinned x.
        if (poop)
        {
            // poop가 등장할 위치값을 대입해준다.
            poop.position = m_poopSpawn.position;

            // 나중에 처리를 생각해서, 룸의 transform 에 부모계통을 설정해준다.
            poop.parent = GameController.Instance().GetActiveRoom().transform;

            Poop poopScript = poop.GetComponent<Poop>();
            if (poopScript)
            {
                poopScript.OffsetCameraX = m_offsetCameraX;

                CharacterBase character = Helper.GetGameController().GetCharacter();
                if (character != null)
                {
                    SkillScaleEnemy scaleEnemySkill = character.GetComponentInChildren<SkillScaleEnemy>();

                    if (scaleEnemySkill != null)
                    {
                        // Scales the projectile when the character has the scale-enemy skill.
                        poopScript.transform.localScale *= scaleEnemySkill.m_scaleRatio;
                        poopScript.SetScaled();
                    }
                }

                BirdPoopRoom birdPoopRoom = SingletonBehaviour<GameController>.Instance().GetActiveRoom().GetComponent<BirdPoopRoom>();
                if (birdPoopRoom != null)
                {
                    List<BirdPoop> allBirds = birdPoopRoom.GetAllPoopingBirds();

                    // Stops the new projectile from colliding with any bird listed by the room,
                    // including this one.
                    for (int i = 0; i < allBirds.Count; i++)
                    {
                        if (allBirds[i] != null)
                        {
                            Physics2D.IgnoreCollision(poop.GetComponent<Collider2D>(), allBirds[i].GetComponent<Collider2D>(), true);
                        }
                    }
                }

                if (!SingletonBehaviour<GameController>.Instance().GetCharacter().IsDead())
                {
                    SingletonBehaviour<AudioManager>.Instance().Play(m_soundPooping, poopScript.transform);
                }
            }

            // Hidden after the drop so no aim marker is left during FLYING_AWAY.
            m_sightVFX.gameObject.SetActive(false);
            m_sight.gameObject.SetActive(false);
        }
    }

    void FlyAway()
    {
        // 초기 상태로 돌아가기전 초기화
        m_warning.SetActive(false);

        // 왼쪽으로 「등속이동」 카메라로는 정적인 물체.
        m_transform.Translate(-Vector2.right * m_speedMoving * Time.deltaTime);
        // 화면 밖으로 나갔는지 확인
        if(CameraTool.IsOutOffLeft(m_transform.position))
        {
            SetState(eState.OVER);
        }
    }

    void OverToDo()
    {
        // Destroy takes effect after the current frame, so the state change below still runs.
        // INVALID keeps Update from destroying again.
        Destroy(this.gameObject);

        SetState(eState.INVALID);
    }

    /// <summary>
    /// Called only through Invoke with FUNCTION_NAME_SET_STATE_ACQUIRE.
    /// </summary>
    void SetStateAcquire()
    {
        SetState(eState.ACQUIRE);
    }

    void SetStatePooping()
    {
        SetState(eState.POOPING);
    }

    /// <summary>
    /// Acts only when the character has SkillCreateCoin and this bird has CreateCoin. It is turned
    /// off in ACQUIRE and OVER.
    /// </summary>
    void StopShootCoin()
    {
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character != null)
        {
            SkillCreateCoin skillCreateCoinApplyment = character.GetComponent<SkillCreateCoin>();
            if (skillCreateCoinApplyment != null)
            {
                CreateCoin createCoin = this.GetComponent<CreateCoin>();
                if (createCoin != null)
                {
                    createCoin.LoseEffect();
                }
            }
        }
    }

    /// <summary>
    /// Turned on in Start and again in FLYING_AWAY, under the same component checks as
    /// StopShootCoin.
    /// </summary>
    void StartShootCoin()
    {
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character != null)
        {
            SkillCreateCoin skillCreateCoinApplyment = character.GetComponent<SkillCreateCoin>();
            if (skillCreateCoinApplyment != null)
            {
                CreateCoin createCoin = this.GetComponent<CreateCoin>();
                if (createCoin != null)
                {
                    createCoin.TakeEffect();
                }
            }
        }
    }
}
