/*
 * Drives one ceiling fist through a state machine that Update steps each frame. It patrols
 * sideways between walls, warns, stretches down to a target height, holds there, and then shrinks
 * back. CreateFist must run first because Init and most states read settings from the BoxingFist
 * it creates. Init then starts a free patrol in MOVING_P, and BeginWorking switches to the timed
 * MOVING cycle. All state side effects run in OnStateWillChange. Once OverActive sets m_isOver, no
 * further state changes are accepted. An afraid mode, set by HitTurbit and read back from the arm
 * animator's Shaking bool, slows the retract and ends the attack cycle.
 */
using UnityEngine;

public class Smasher : MonoBehaviour
{
    private const string FUNCTION_NAME_WARNING_OVER = "WarningOver";
    private const string ANI_PARAMETER_NAME_SHAKING = "Shaking";
    private const string ANI_NAME_JAW_MOVING = "jawMoving";

    private const string ANI_NAME_EYE_ANGRY = "eyeAngry";

    private const string ANI_NAME_SCIENTIST_IDLE = "mainscientist_idle";
    private const string ANI_NAME_SCIENTIST_COMM = "mainscientist_talk2";

    [SerializeField] Transform m_smash;
    [SerializeField] Transform m_smashScale;
    [SerializeField] Transform m_smashDown;
    [SerializeField] float m_speedSmash;
    [SerializeField] float m_speedRetract;
    float m_speedMove;
    bool m_isMoving;

    [SerializeField] MinMax m_periodMove;
    float m_currentTimeMove;

    /// <summary>
    /// UNDEFINED makes Update do nothing.
    /// </summary>
    Smasher.eState m_state = eState.UNDEFINED;
    [SerializeField] Transform m_posBottom;
    [SerializeField] Transform m_targetPosBottom;
    [SerializeField] float m_smashWidth;
    [SerializeField] BoxingRing m_room;
    [SerializeField] float m_periodWarning;

    [SerializeField] GameObject m_warning;
    [SerializeField] GameObject m_shadow;
    bool m_isOver;

    [SerializeField] GameObject m_leftWall;
    [SerializeField] GameObject m_rightWall;
    [SerializeField] GameObject[] m_leftSmasher;
    [SerializeField] GameObject[] m_rightSmasher;

    [SerializeField] GameObject m_fistParent;
    [SerializeField] Animator m_shaking;
    [SerializeField] Animator m_shakingArm;
    [SerializeField] Animator m_jaw;
    [SerializeField] Animator m_eyeAngry;
    [SerializeField] GameObject m_eyeCry;

    [SerializeField] AudioClip m_soundWarning;
    [SerializeField] AudioClip m_soundSmashDownwards;
    [SerializeField] AudioClip m_soundHitCharacter;

    [SerializeField] GameObject m_fistL1;

    GameObject m_hitBecomeObjectInstance;

    [SerializeField] GameObject m_hardVFXDown;
    [SerializeField] GameObject m_hardVFXUp;

    eDifficulty m_currentDiff;

    [SerializeField] Spine.Unity.SkeletonAnimation m_scientist;
    BoxingFist m_boxingFist;

    public enum eState
    {
        UNDEFINED = 0,
        MOVING_P,
        MOVING,
        WARNING,
        SMASH,
        STUCKBOTTOM,
        RETRACT
    }

    public enum eFistType
    {
        NORMAL = 0,
        DOUBLE,
        STICK,
        NOWARNING,
        SUPERFAST,
        WIDE,
        FREQUENTATTACK,
    }

    public float SmashWidth
    {
        get
        {
            return m_smashWidth;
        }
    }

    public void SetLevel(eDifficulty level)
    {
        m_currentDiff = level;
    }

    /// <summary>
    /// Only the target transform is stored; the warning is hidden and any afraid display is
    /// cleared.
    /// </summary>
    public void SetSmashLocalPosition(Vector2 localPosition, Transform targetPosBottom)
    {
        m_targetPosBottom = targetPosBottom;
        m_warning.SetActive(false);
        StopAfraid();
    }

    /// <summary>
    /// The state is forced to UNDEFINED first so that the following SetState(MOVING_P) always
    /// differs and runs its side effects. m_isOver is cleared before that, because
    /// OnStateWillChange ignores every change while it is set.
    /// </summary>
    public void Init(int renderingOrder)
    {
        m_speedSmash = m_boxingFist.m_smashSpeed;
        m_speedRetract = m_boxingFist.m_retractSpeed;

        SetMovePeriod(new MinMax(m_boxingFist.m_movingPeriodMin, m_boxingFist.m_movingPeriodMax));
        m_state = eState.UNDEFINED;
        m_isOver = false;
        SetState(eState.MOVING_P);

        m_speedMove = m_boxingFist.m_moveSpeed;
        m_periodWarning = m_boxingFist.m_movingWarningPeriod;

        EnableColl(true);

        if (m_hitBecomeObjectInstance != null)
        {
            Destroy(m_hitBecomeObjectInstance);
        }

        m_boxingFist.IncreaseRenderingOrder(renderingOrder);
    }

    public void BeginWorking()
    {
        SetState(eState.MOVING);
    }

    public Smasher.eState State
    {
        get
        {
            return m_state;
        }
    }

    public void SetMovePeriod(MinMax givenMinMax)
    {
        m_periodMove = givenMinMax;
    }

    public void ResetMovePeriod()
    {
        // Halves the fist's move period and draws a new countdown at once. For example, limits of
        // 2 and 4 become 1 and 2.
        SetMovePeriod(new MinMax(m_boxingFist.m_movingPeriodMin / 2, m_boxingFist.m_movingPeriodMax / 2));
        m_currentTimeMove = m_periodMove.RandomBetween();
    }

    void Start()
    {
        m_isMoving = false;
        m_numHits = 0;
    }

    void Update()
    {
        // WARNING has no per-frame case below, so the fist holds still until the invoked
        // WarningOver moves it on.
        if (m_state == eState.UNDEFINED)
        {
            return;
        }
        switch (m_state)
        {
            case eState.MOVING_P:
                MovingP();
                break;
            case eState.MOVING:
                Moving();
                break;
            case eState.SMASH:
                Smash();
                break;
            case eState.RETRACT:
                Retract();
                break;
            case eState.STUCKBOTTOM:
                StuckBottom();
                break;
        }
    }

    public void SetState(Smasher.eState state)
    {
        // Repeating the current state is ignored, so side effects such as the warning sound and
        // Invoke run only on an actual change.
        if (m_state != state)
        {
            OnStateWillChange(state);
        }
    }

    void OnStateWillChange(Smasher.eState newState)
    {
        // After OverActive both the side effects and the m_state assignment are skipped, so the
        // smasher stays in its last state.
        if (m_isOver)
        {
            return;
        }
        if (newState == eState.MOVING)
        {
            // Each entry into MOVING draws a fresh countdown from m_periodMove; Moving starts the
            // warning when that countdown runs out.
            m_currentTimeMove = m_periodMove.RandomBetween();
        }
        else if (newState == eState.WARNING)
        {
            m_warning.SetActive(true);
            if (m_boxingFist != null)
            {
                m_boxingFist.Warning();
            }
            if (m_eyeAngry && !isCry())
            {
                m_eyeAngry.Play(ANI_NAME_EYE_ANGRY);
            }
            if (m_scientist)
            {
                m_scientist.state.SetAnimation(0, ANI_NAME_SCIENTIST_COMM, false);
                m_scientist.state.AddAnimation(0, ANI_NAME_SCIENTIST_IDLE, true, 0);
            }
            // WarningOver is called by name after m_periodWarning seconds. It advances only if the
            // state is still WARNING by then.
            Invoke(FUNCTION_NAME_WARNING_OVER, m_periodWarning);
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundWarning, transform);
        }
        else if (newState == eState.SMASH)
        {
            if (m_boxingFist != null)
            {
                m_boxingFist.Smash();

                // The SurvivePunch mission event fires on every smash that has a fist attached.
                MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.SurvivePunch));
            }
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundSmashDownwards, transform);
        }
        else if (newState == eState.RETRACT)
        {
            if (m_boxingFist != null)
            {
                m_boxingFist.Retract();
            }
        }
        // Entering MOVING or MOVING_P sets m_isMoving; any other state clears it.
        m_isMoving = (newState == eState.MOVING || newState == eState.MOVING_P);

        if (m_shaking)
        {
            m_shaking.SetBool(ANI_PARAMETER_NAME_SHAKING, (newState == eState.WARNING));
        }
        m_state = newState;
    }

    void ActualMove()
    {
        Vector3 localPosition = transform.localPosition;
        localPosition.x += m_speedMove * Time.deltaTime;
        // Half the fist's collider width, scaled by this object's x scale. For example, a width of
        // 2 at scale 1 gives 1.
        float halfWidthSmasher = m_boxingFist.m_colliderWidthX / 2 * transform.localScale.x;

        // Clamps the edge against the wall and reflects the direction. With a left wall at x = -5
        // and a half width of 1, x becomes -4 and the speed turns positive.
        if (localPosition.x - halfWidthSmasher <= m_leftWall.transform.localPosition.x)
        {
            localPosition.x = m_leftWall.transform.localPosition.x + halfWidthSmasher;
            m_speedMove = Mathf.Abs(m_speedMove);
        }
        else if (localPosition.x + halfWidthSmasher >= m_rightWall.transform.localPosition.x)
        {
            localPosition.x = m_rightWall.transform.localPosition.x - halfWidthSmasher;
            m_speedMove = -Mathf.Abs(m_speedMove);
        }
        transform.localPosition = localPosition;
    }

    void MovingP()
    {
        ActualMove();
        // The mission flag is cleared only here, so once StuckBottom has fired TouchGlove it
        // cannot fire again until the smasher patrols in MOVING_P.
        isTriggerMission = false;
    }

    void Moving()
    {
        m_currentTimeMove -= Time.deltaTime;
        if (m_currentTimeMove < 0f)
        {
            m_isMoving = false;
            SetState(eState.WARNING);
        }
        else
        {
            // Move
            ActualMove();
        }
    }

    public void CreateFist(GameObject givenPrefab)
    {
        if (m_boxingFist != null)
        {
            Destroy(m_boxingFist.gameObject);
        }
        GameObject fist = Instantiate(givenPrefab);
        fist.transform.parent = m_fistParent.transform;
        fist.transform.localPosition = Vector3.zero;
        m_boxingFist = fist.GetComponent<BoxingFist>();
        m_boxingFist.SetSmasher(this);
        // The new fist's bottom marker becomes the point that Smash and SetSmashScale compare
        // against the target height.
        m_posBottom = m_boxingFist.m_posBottom;

        BoxCollider2D boxCollider2d = GetComponent<BoxCollider2D>();
        Vector2 size = boxCollider2d.size;
        // The smasher's own trigger width follows the fist. ActualMove's wall clamp uses the same
        // width.
        size.x = m_boxingFist.m_colliderWidthX;
        boxCollider2d.size = size;

        if (m_shadow != null)
        {
            Vector3 localScale = m_shadow.transform.localScale;
            localScale.x = m_boxingFist.m_shadowScaleX;
            m_shadow.transform.localScale = localScale;
        }
    }

    public void DestroyFist()
    {
        if (m_hitBecomeObjectInstance != null)
        {
            Destroy(m_hitBecomeObjectInstance);
        }

        if (m_boxingFist != null)
        {
            Destroy(m_boxingFist.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other){
        DetectCollisionOtherSmasher(other);
    }

    void OnTriggerStay2D(Collider2D other){
        DetectCollisionOtherSmasher(other);
    }

    void DetectCollisionOtherSmasher(Collider2D other){
        if (other.gameObject.tag == "RoomObjectA")//boundary between smasher
        {
            // Expects at least two entries in each of m_rightSmasher and m_leftSmasher. Touching a
            // right boundary forces movement left, and touching a left boundary forces movement
            // right.
            if (other.gameObject == m_rightSmasher[0] || other.gameObject == m_rightSmasher[1])//check if the collided boundary is supposed to be the right boundary
            {
                m_speedMove = -Mathf.Abs(m_speedMove);
            }
            else if (other.gameObject == m_leftSmasher[0] || other.gameObject == m_leftSmasher[1])//check if the collided boundary is supposed to be the left boundary
            {
                m_speedMove = Mathf.Abs(m_speedMove);
            }
        }
        else if(other.gameObject.tag == "Player"){
            // Touching the player only shakes the camera; it does not change movement.
            CameraFollow.Shake(CameraFollow.eShakeType.SHAKE_TYPE_HIT_THE_WALL);
        }
    }

    void WarningOver()
    {
        if (m_state == eState.WARNING)
        {
            m_warning.SetActive(false);
            SetState(eState.SMASH);
        }
    }

    void Smash()
    {
        Vector2 scale = m_smashScale.localScale;
        // The fist lengthens by m_speedSmash per second. SetSmashScale trims any overshoot past
        // the target.
        scale.y += m_speedSmash * Time.deltaTime;
        SetSmashScale(scale);

        // The target height falls back to y = 5 when no target transform is set. The same fallback
        // is used in the loop below and in SetSmashScale.
        if (m_posBottom.position.y <= (m_targetPosBottom ? m_targetPosBottom.position.y : 5))
        {
            CameraFollow.Shake(CameraFollow.eShakeType.SHAKE_TYPE_HIT_THE_WALL);
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundHitCharacter, transform);
            // The hit count is increased here and compared with the fist's m_numConsecutiveHits in
            // Retract. The timer restarts for the hold in StuckBottom.
            m_numHits++;
            m_timer = 0;
            SetState(eState.STUCKBOTTOM);
            int nCount = 0;
            // Shrinks in 0.01 steps while the bottom is still below the target. The loop stops
            // after at most 10 steps, which is a total of 0.1.
            while (m_posBottom.position.y < (m_targetPosBottom ? m_targetPosBottom.position.y : 5) && nCount < 10)
            {
                nCount++;
                scale = m_smashScale.localScale;
                scale.y -= 0.01f;
                SetSmashScale(scale);
            }
        }
    }

    void SetSmashScale(Vector2 scale)
    {
        if (m_posBottom != null)
        {
            // delta is how far the bottom marker is below the target. The y scale is reduced by
            // twice that amount.
            float delta = (m_targetPosBottom ? m_targetPosBottom.position.y : 5) - m_posBottom.position.y;
            if (delta > 0)
            {
                scale.y -= delta * 2;
            }

            m_smashScale.localScale = scale;
            Vector2 posSmashDown = m_smashDown.localPosition;
            // Keeps m_smashDown at the lower edge of the scaled part, half its height below that
            // part's centre.
            posSmashDown.y = m_smashScale.localPosition.y - scale.y * 0.5f;
            m_smashDown.localPosition = posSmashDown;
        }
    }

    void Retract()
    {
        Vector2 scale = m_smashScale.localScale;
        // The fist shortens here only when m_speedRetract is negative. While afraid it moves at a
        // tenth of that rate.
        scale.y += m_speedRetract * (isAfraid() ? 0.1f : 1f) * Time.deltaTime;
        // At the 0.2 floor the fist either smashes again or returns to patrol. With
        // m_numConsecutiveHits at 3, the smash, hold and retract cycle repeats until m_numHits
        // reaches 3.
        if (scale.y <= 0.2f)
        {
            scale.y = 0.2f;
            if (m_numHits < m_boxingFist.m_numConsecutiveHits && !isAfraid())
            {
                SetState(eState.SMASH);
            }
            else
            {
                m_numHits = 0;
                SetState(eState.MOVING);

                // Reaching the top ends afraid mode, so the next retract runs at full speed.
                if (isAfraid())
                {
                    StopAfraid();
                }
            }
        }
        SetSmashScale(scale);
    }

    void StuckBottom()
    {
        m_timer += Time.deltaTime;
        // After m_stuckTimer seconds at the bottom the fist starts to retract.
        if (m_timer >= m_boxingFist.m_stuckTimer)
        {
            SetState(eState.RETRACT);
        }
        CharacterBase character = Helper.GetGameController().GetCharacter();
        if (character && !character.IsDead() && !isTriggerMission)
        {
            // A living character within 3 units horizontally of the smasher triggers TouchGlove
            // once.
            if (Mathf.Abs(character.gameObject.transform.position.x - transform.position.x) < 3)
            {
                isTriggerMission = true;
                MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.TouchGlove));
            }
        }
        // The room is notified on every frame the fist stays at the bottom, not only once.
        m_room.NotifySmasherStruckBottom();
    }

    public void OverActive()
    {
        // The retract transition is requested before m_isOver is set so that it still runs. Later
        // requests from Retract to go to SMASH or MOVING are then ignored, and the fist rests at
        // the 0.2 floor.
        SetState(eState.RETRACT);
        m_isOver = true;
        EnableColl(false);
        m_warning.SetActive(false);
    }

    void EnableColl(bool enable)
    {
        // Covers the smasher's own colliders and every child collider, including those of the
        // fist.
        Collider2D[] childs = GetComponentsInChildren<Collider2D>();
        if (childs != null)
        {
            for (int i = 0; i < childs.Length; i++)
            {
                childs[i].enabled = enable;
            }
        }
    }

    void KilledTheCharacter(Killer killer)
    {
        CharacterBase host = SingletonBehaviour<GameController>.Instance().GetCharacter();
        m_boxingFist.DisableAllColliders();

        // A NOWARNING fist is detached and moved so that its bottom marker sits at the host's
        // height, keeping its offset. A fist at y = 10 with its bottom at 7, over a host at 1,
        // ends at 4.
        if (m_boxingFist.m_fistType == eFistType.NOWARNING)
        {
            m_boxingFist.gameObject.transform.parent = null;
            Vector3 pos = m_boxingFist.gameObject.transform.position;
            pos.y = host.gameObject.transform.position.y + (pos.y - m_boxingFist.m_posBottom.position.y);
            m_boxingFist.gameObject.transform.position = pos;

            BoxingPianoFist nowarningFist = m_boxingFist.GetComponent<BoxingPianoFist>();
            if (nowarningFist != null)
            {
                nowarningFist.Killed();
            }
        }
        else if (m_boxingFist.m_fistType == eFistType.STICK)
        {
            // A STICK fist takes the host as a child and pins it in place with zero gravity,
            // kinematic physics and no velocity.
            host.gameObject.transform.parent = m_boxingFist.gameObject.transform;
            if (killer.gameObject.name == "RightEdge")
            {
                // A kill by the RightEdge killer draws the host on the FGObjects layer at order
                // 1000.
                host.Render.sortingLayerName = "FGObjects";
                host.Render.sortingOrder = 1000;
            }

            if (killer.gameObject.name == "posAndKiller")
            {
                // A kill by posAndKiller places the host one unit below the fist's bottom marker;
                // other killers place it on the killer itself.
                Vector3 position = m_boxingFist.m_posBottom.transform.position;
                position.y -= 1;
                host.gameObject.transform.position = position;
            }
            else
            {
                host.gameObject.transform.position = killer.gameObject.transform.position;
            }


            host.CRigidbody.gravityScale = 0f;
            host.CRigidbody.isKinematic = true;
            host.CRigidbody.velocity = Vector2.zero;
        }

        if (host)
        {
            // FREQUENTATTACK hides the host. WIDE hides it and spawns m_hitBecomeObject in its
            // place; Init and DestroyFist destroy that object later.
            if (m_boxingFist.m_fistType == eFistType.FREQUENTATTACK)
            {
                host.gameObject.SetActive(false);
            }
            else if (m_boxingFist.m_fistType == eFistType.WIDE)
            {
                host.gameObject.SetActive(false);
                if (m_boxingFist.m_hitBecomeObject != null)
                {
                    m_hitBecomeObjectInstance = Instantiate(m_boxingFist.m_hitBecomeObject);
                    m_hitBecomeObjectInstance.transform.position = host.gameObject.transform.position;
                }
            }
            else if (m_boxingFist.m_fistType == eFistType.STICK)
            {
                host.SetAnimation("death", true);
            }
            else
            {
                host.SetAnimation("death_meat", false);
            }
        }
    }

    bool IsOverLappingWith(Smasher other)
    {
        if (this != other && other.gameObject.activeSelf)
        {
            // Two smashers overlap when their centres are closer than half the sum of their
            // widths. Widths of 4 and 2 give a limit of 3.
            if (Mathf.Abs(m_smash.position.x - other.m_smash.position.x) < (SmashWidth + other.SmashWidth) * 0.5f)
            {
                return true;
            }
        }
        return false;
    }

    #region Afraid
    private int m_numHits;
    private float m_timer;
    private bool isTriggerMission;

    public void HitTurbit()
    {
        // The angry eye is returned to idle only if it is currently playing the angry clip.
        if (m_eyeAngry && m_eyeAngry.IsCurrentState(ANI_NAME_EYE_ANGRY))
        {
            m_eyeAngry.Play("idle");
        }
        if (m_shakingArm)
        {
            // This Shaking bool on the arm animator is what isAfraid reads back. It slows the
            // retract and stops further smashes.
            m_shakingArm.SetBool(ANI_PARAMETER_NAME_SHAKING, true);
        }
        if (m_eyeCry)
        {
            m_eyeCry.SetActive(true);
        }
        // Being hit ends the current attack at once by switching to a retract.
        SetState(eState.RETRACT);
    }

    void StopAfraid()
    {
        if (m_shakingArm)
        {
            m_shakingArm.SetBool(ANI_PARAMETER_NAME_SHAKING, false);
        }
        if (m_eyeCry)
        {
            m_eyeCry.SetActive(false);
        }
    }

    bool isCry()
    {
        if (m_eyeCry)
        {
            // Crying means the cry object is active in the hierarchy. While crying, the angry-eye
            // clip is not played when a warning starts.
            return m_eyeCry.activeInHierarchy;
        }
        return false;
    }

    bool isAfraid()
    {
        if (m_shakingArm)
        {
            return m_shakingArm.GetBool(ANI_PARAMETER_NAME_SHAKING);
        }
        return false;
    }
    #endregion Afraid
}
