/*
 * Runs a timed room in which a platform and ceiling rise together while a chimney alternately
 * releases present bubbles and hazard bubbles, and the player flips the character's travel
 * direction. A RisePlatform room action starts everything: it closes the doors, starts the rise
 * and enters the first chimney state. Update then drives a small state machine through
 * SetSantaState, and release callbacks feed ReleaseLoot, which spawns and tracks the bubbles. The
 * run ends when the clock reaches the duration computed from the chosen difficulty config, or when
 * the platform reaches the floor height. At the end, bubbles are dissolved and then pulled back
 * into the chimney until both lists are empty. Reset and InitRoom return the room to its start.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class HolidayHut : RoomBase
{
    private const string ANIM_ANME_BLINK_IN = "MoveDown";
    private const string ANIM_ANME_BLINK_OUT = "MoveUp";

    /// <summary>
    /// Animator bool shared by the direction tag and the conveyor belt; true shows rightward
    /// travel.
    /// </summary>
    private const string ANI_PARA_NAME_IS_RIGHT = "IsRight";

    /// <summary>
    /// Action names that RoomActionRunner compares against each child RoomAction's ActionName; each
    /// name selects one branch there.
    /// </summary>
    private const string ROOM_ACTION_NAME_RISE_PLATFORM = "RisePlatform";
    private const string ROOM_ACTION_NAME_CHANGE_DIRECTION = "ChangeDirection";
    private const string ROOM_ACTION_NAME_CHANGE_DIRECTION_RIGHT = "ChangeDirectionR";
    private const string ROOM_ACTION_NAME_CHANGE_DIRECTION_LEFT = "ChangeDirectionL";
    private const string ROOM_ACTION_NAME_ENTER_ACTIVE = "CanChangeDirection";
    private const string ROOM_ACTION_NAME_RESET_RUN = "ResetRun";
    /// <summary>
    /// Difficulty keys; UpdateConfig appends the chosen config index to the config-specific ones,
    /// so PresentFirst with index 2 reads PresentFirst2.
    /// </summary>
    private const string ATTRIBUTE_KEY_CONFIG_LOOT = "ConfigPresentMinMaxDelayIntervalSuckback";
    private const string ATTRIBUTE_KEY_CONFIG_HAZARD = "ConfigHazardMinMaxDelayIntervalSuckback";
    private const string ATTRIBUTE_KEY_CONFIG_TOTAL_TIME = "TotalTime";
    private const string ATTRIBUTE_KEY_CONFIG_PRESENT_FIRST = "PresentFirst";
    private const string ATTRIBUTE_KEY_TOTAL_NUM_CONFIGS = "TotalNumConfigs";

    private const float ANGLES_MIN_VIA_FORCE = 135f;
    private const float ANGLES_MAX_VIA_FORCE = 160f;

    private int m_mucusCount;
    private int m_mucusAmount;
    private float m_mucusTimeNext;
    private float m_mucusSize;

    [SerializeField]
    private string m_vfxNameSneeze = "vfx/VFXSneeze";

    [SerializeField]
    private Transform m_cameraTarget;

    [SerializeField]
    private CameraFixedRatio m_ratioY;

    [SerializeField]
    private float m_cameraZoomOutSize = 5.8f;

    [SerializeField]
    private float m_cameraZoomOutSmoothTime = 0.5f;

    /// <summary>
    /// Current travel direction; ChangeDirection flips it and passes +1 or -1 to the character's
    /// speed.
    /// </summary>
    private bool m_isRight;
    /// <summary>
    /// Set by the CanChangeDirection action; ChangeDirection does nothing while this is false.
    /// </summary>
    private bool m_canChangeDirection;
    /// <summary>
    /// True from the first RisePlatform action until the platform tops out or the clock runs out;
    /// IsStageClosed reports it.
    /// </summary>
    private bool m_isDoorClosed;

    [SerializeField]
    private Transform m_platform;

    [SerializeField]
    private Transform m_ceiling;

    [SerializeField]
    private Transform m_floorRight;

    /// <summary>
    /// Gates both platform movement in UpdatePlatform and any direction change. It is set by
    /// RisePlatform and cleared at the top, at time-out, or in KilledTheCharacter.
    /// </summary>
    private bool m_canRisePlatform;

    [SerializeField]
    private float m_platformRiseSpeed;

    /// <summary>
    /// Copied from m_platformRiseSpeed in Start, so the ceiling and the platform keep their
    /// vertical gap while rising.
    /// </summary>
    private float m_ceilingRiseSpeed;

    [SerializeField]
    private Animator m_directionTag;

    [SerializeField]
    private Animator m_conveyorBelt;

    [SerializeField]
    private float m_speedCharacter;

    [SerializeField]
    private GameObject m_doorLeft;

    [SerializeField]
    private GameObject m_doorRight;

    [SerializeField]
    private AudioClip m_soundConveyorBeltMoving;

    [SerializeField]
    private AudioClip m_soundConveyorBeltStop;

    /// <summary>
    /// Source returned by the belt-sound play in RisePlatform; it is destroyed when the platform
    /// tops out and paused in KilledTheCharacter.
    /// </summary>
    private AudioSource m_soundConveyorBeltMovingPlayer;

    [SerializeField]
    private AudioClip m_soundReleasePresent;

    [SerializeField]
    private AudioClip m_soundReleaseHazard;

    [SerializeField]
    private AudioClip m_soundSuckObject;

    [SerializeField]
    private AudioClip m_soundMakingBubble;

    [SerializeField]
    private AudioClip m_soundDoorClose;

    [SerializeField]
    private AudioClip m_soundDoorOpen;

    [SerializeField]
    private AudioSource m_chimneyAudioSource;

    [SerializeField]
    private GameObject m_clockNeedle;

    /// <summary>
    /// Length of one run in seconds, computed in UpdateConfig; the clock counts
    /// m_inRoomDurationTimer up to it.
    /// </summary>
    private float m_inRoomDuration;

    private float m_inRoomDurationTimer;

    [SerializeField]
    private Transform m_posReleaseLoot;

    [SerializeField]
    private Animator m_chimneyAnimator;

    [SerializeField]
    private ParticleSystem m_vfxChimneySuckBack;

    [SerializeField]
    private GameObject m_gameplayCameraMinPos;

    [SerializeField]
    private GameObject m_gameplayCameraMaxPos;

    private const string ANIM_CHIMNEY_RELEASE = "chimney_release";
    private const string ANIM_CHIMNEY_IDLE = "chimney_idle";
    private const string ANIM_CHIMNEY_BUBBLE = "chimney_bubble";

    [SerializeField]
    private SkeletonAnimation m_roomCharacter;

    private const string ANIM_SANTA_POOP_FAST = "poopfast";
    private const string ANIM_SANTA_POOP_SLOW = "poopslow";
    private const string ANIM_SANTA_IDLE = "happy";
    private const string ANIM_SANTA_ANGRY = "angry";
    private const string ANIM_SANTA_SUCK_BACK = "suckback";

    /// <summary>
    /// Local positions captured in Start so Reset can return the platform and ceiling to where they
    /// began.
    /// </summary>
    private Vector3 m_initPosPlatform;
    private Vector3 m_initPosCeiling;

    /// <summary>
    /// Bubbles released from the chimney. Entries compare equal to null once Unity destroys their
    /// objects, so loops over these lists test each one.
    /// </summary>
    private List<BouncyBubble> m_presentsAll = new List<BouncyBubble>();
    private List<BouncyBubble> m_hazardsAll = new List<BouncyBubble>();

    [SerializeField]
    private GameObject m_prefabLoot;

    [SerializeField]
    private GameObject m_prefabHazard;

    [SerializeField]
    private GameObject m_prefabPremiumLoot;

    /// <summary>
    /// States of the chimney cycle run by Update; SetSantaState is where each state's animation,
    /// timers and effects are set up.
    /// </summary>
    private const int SANTA_STATE_IDLE = 0;
    private const int SANTA_STATE_RELEASE_PRESENTS = 1;
    private const int SANTA_STATE_DELAY_AFTER_PRESENTS = 2;
    private const int SANTA_STATE_RELEASE_HAZARDS = 3;
    private const int SANTA_STATE_DELAY_AFTER_HAZARDS = 4;
    private const int SANTA_STATE_SUCK_PRESENTS_DURING_GAMEPLAY = 5;
    private const int SANTA_STATE_SUCK_HAZARDS_DURING_GAMEPLAY = 6;
    private const int SANTA_STATE_SUCK_BACK_AFTER_GAMEPLAY = 7;

    /// <summary>
    /// Written by SetSantaState, except in InitRoom, which sets IDLE directly without the entry
    /// work.
    /// </summary>
    private int m_currentSantaState;

    private float m_roomCharacterSpeed = 6f;

    private int m_roomCharacterDirection;

    [SerializeField]
    private Transform m_roomCharacterLeftMostPos;

    [SerializeField]
    private Transform m_roomCharacterRightMostPos;

    private float m_chanceReleaseHazardOnChangeDir;
    private float m_chanceChangeDir;
    private int m_cooldownAfterReleaseHazard;

    /// <summary>
    /// Values parsed by UpdateConfig from one randomly chosen config; the amounts are drawn from
    /// their ranges once per config.
    /// </summary>
    private MinMax m_configLootAmountRange;
    private float m_configLootAmount;
    private float m_configLootDelay;
    private MinMax m_configLootIntervalMinMax;
    private float m_configLootInterval;
    private float m_configChangeDirInterval;
    private float m_configDuration;
    private bool m_configLootSuckbackAfterDelay;
    private float m_configChanceReleaseGolden;

    private MinMax m_configHazardAmountRange;
    private float m_configHazardAmount;
    private float m_configHazardDelay;
    private float m_configHazardInterval;
    private bool m_configHazardSuckbackAfterDelay;

    private bool m_configIsReleasePresentFirst;

    /// <summary>
    /// Counted up by ReleaseLoot and reset on entering a release state; kept as float so they
    /// compare directly with the drawn amounts.
    /// </summary>
    private float m_numLootReleasedThisConfig;
    private float m_numHazardsReleasedThisConfig;
    /// <summary>
    /// m_lootTimer times both the release interval and the delay after presents, and m_hazardTimer
    /// does the same for hazards. Each is zeroed when a state is entered, so every phase is timed
    /// from its own start.
    /// </summary>
    private float m_lootTimer;
    private float m_changeDirTimer;
    private float m_hazardTimer;

    private int m_countSinceReleaseHazard;

    private Difficulty m_currentDifficulty;
    private int m_currentConfigIndex = 1;

    [SerializeField]
    private Animator[] m_cloudAnimators;

    /// <summary>
    /// Hooks each child RoomAction to RoomActionRunner. GetComponentsInChildren without
    /// includeInactive skips inactive objects, so actions on inactive children are not hooked. It
    /// then zooms the camera out and restores the start flags: facing right, no direction change
    /// allowed, doors open, platform still and clock at zero.
    /// </summary>
    public override void OnEnterRoom()
    {
        base.OnEnterRoom();

        RoomAction[] tRoomActionArray = GetComponentsInChildren<RoomAction>();
        foreach (RoomAction tRoomAction in tRoomActionArray)
            tRoomAction.SetActionRunner(RoomActionRunner);

        CameraFollow.ZoomOut(m_cameraZoomOutSize, m_cameraZoomOutSmoothTime);

        m_isRight = true;
        m_canChangeDirection = false;
        m_isDoorClosed = false;
        m_canRisePlatform = false;
        m_inRoomDurationTimer = 0f;

        m_doorLeft.SetActive(false);
        m_doorRight.SetActive(false);
    }

    /// <summary>
    /// Lets other code check whether the doors are shut and the rise is under way.
    /// </summary>
    public bool IsStageClosed()
    {
        return m_isDoorClosed;
    }

    /// <summary>
    /// Moves the ceiling and the platform up together each frame while m_canRisePlatform is set.
    /// With a speed of 0.5 at 60 frames per second, each moves about 0.0083 units per frame. Once
    /// the platform passes m_floorRight's height, it is snapped to that height and the rise ends.
    /// </summary>
    private void UpdatePlatform()
    {
        if (!m_canRisePlatform)
            return;

        m_ceiling.Translate(0f, m_ceilingRiseSpeed * Time.deltaTime, 0f);
        m_platform.Translate(0f, m_platformRiseSpeed * Time.deltaTime, 0f);
        if (m_platform.position.y > m_floorRight.position.y)
        {
            Vector2 tPosition = m_platform.position;
            tPosition.y = m_floorRight.position.y;
            m_platform.position = tPosition;
            // Turns back to the right before m_canRisePlatform is cleared below, since
            // ChangeDirection returns early once that flag is false.
            if (!m_isRight)
                ChangeDirection();

            // Calls Dissolve on each live bubble; the lists themselves are left unchanged here.
            foreach (BouncyBubble tBouncyBubble in m_presentsAll)
            {
                if (tBouncyBubble)
                    tBouncyBubble.Dissolve();
            }
            foreach (BouncyBubble tBouncyBubble in m_hazardsAll)
            {
                if (tBouncyBubble)
                    tBouncyBubble.Dissolve();
            }
            m_canRisePlatform = false;
            m_isDoorClosed = false; // for ai use

            // Stops the belt sound by destroying the object carrying its AudioSource, then plays
            // the stop sound. Clearing the field keeps this to once per rise.
            if (m_soundConveyorBeltMovingPlayer)
            {
                Destroy(m_soundConveyorBeltMovingPlayer.gameObject);
                m_soundConveyorBeltMovingPlayer = null;
                SingletonBehaviour<AudioManager>.Instance().Play(m_soundConveyorBeltStop, m_platform);
            }
        }
    }

    /// <summary>
    /// Called once per frame from a suck state. It pulls the requested kinds of bubbles toward
    /// m_posReleaseLoot through BackToHome and destroys each one for which BackToHome returns true.
    /// It returns true once every requested list is empty, and false if neither kind was requested,
    /// so the caller stays in its state until all are gone.
    /// </summary>
    private bool UpdateObjectsGoingBackToChimney(bool toSuckHazards, bool toSuckPresents)
    {
        bool hasPlayedSuckBack = false;
        if (toSuckHazards)
        {
            for (int i = 0; i < m_hazardsAll.Count; i++)
            {
                BouncyBubble tBouncyBubble = m_hazardsAll[i];
                // Unity's == reports destroyed objects as null. Such entries are dropped, and the
                // index is stepped back so the next entry is not skipped.
                if (tBouncyBubble == null)
                {
                    m_hazardsAll.RemoveAt(i);
                    i--;
                    continue;
                }

                if (tBouncyBubble.BackToHome(m_posReleaseLoot))
                {
                    m_hazardsAll.Remove(tBouncyBubble);

                    // Any character parented inside the hazard bubble is detached and deactivated
                    // first, because destroying the bubble's GameObject also destroys its
                    // children.
                    CharacterBase tCharacterInside = tBouncyBubble.gameObject.GetComponentInChildren<CharacterBase>();

                    if (tCharacterInside != null)
                    {
                        tCharacterInside.transform.SetParent(null);
                        tCharacterInside.gameObject.SetActive(false);
                    }

                    Destroy(tBouncyBubble.gameObject);

                    hasPlayedSuckBack = true;

                    i--; // if a instance has been removed from the List, then need to back 1 loop.
                }
            }
        }

        if (toSuckPresents)
        {
            for (int i = 0; i < m_presentsAll.Count; i++)
            {
                BouncyBubble tBouncyBubble = m_presentsAll[i];
                if (tBouncyBubble == null)
                {
                    m_presentsAll.RemoveAt(i);
                    i--;
                    continue;
                }

                // Presents whose BouncyBubble component is disabled are not pulled back this
                // frame, but they still count toward the list being non-empty.
                if (tBouncyBubble.enabled == false)
                    continue;

                if (tBouncyBubble.BackToHome(m_posReleaseLoot))
                {
                    m_presentsAll.Remove(tBouncyBubble);

                    Destroy(tBouncyBubble.gameObject);

                    hasPlayedSuckBack = true;

                    i--; // if a instance has been removed from the List, then need to back 1 loop.
                }
            }
        }

        // The suck sound plays at most once per frame, however many bubbles arrived.
        if (hasPlayedSuckBack)
        {
            if (m_chimneyAudioSource)
            {
                SingletonBehaviour<AudioManager>.Instance().Play(m_soundSuckObject, m_chimneyAudioSource.gameObject.transform);
            }
        }

        if (toSuckHazards && toSuckPresents)
            return m_presentsAll.Count == 0 && m_hazardsAll.Count == 0;
        if (toSuckHazards)
            return m_hazardsAll.Count == 0;
        if (toSuckPresents)
            return m_presentsAll.Count == 0;

        return false;
    }

    /// <summary>
    /// Releases one present and returns the chimney to idle. The count ReleaseLoot adds here is
    /// what Update compares against m_configLootAmount.
    /// </summary>
    public void OnCompleteChimneyAnimation()
    {
        ReleaseLoot(m_prefabLoot);

        if (m_chimneyAnimator)
            m_chimneyAnimator.Play(ANIM_CHIMNEY_IDLE);
    }

    /// <summary>
    /// Releases one hazard and returns the chimney to idle; the count ReleaseLoot adds here is what
    /// ends RELEASE_HAZARDS.
    /// </summary>
    public void OnCompleteChimneyBubbleAnimation()
    {
        ReleaseLoot(m_prefabHazard);

        if (m_chimneyAnimator)
            m_chimneyAnimator.Play(ANIM_CHIMNEY_IDLE);
    }

    /// <summary>
    /// Advances the run timer and turns the clock needle. When the timer reaches m_inRoomDuration
    /// it is clamped there, so later calls return at the first check and the end sequence runs only
    /// once.
    /// </summary>
    private void UpdateClock()
    {
        if (m_inRoomDurationTimer >= m_inRoomDuration)
            return;

        m_inRoomDurationTimer += Time.deltaTime;

        if (m_inRoomDurationTimer >= m_inRoomDuration)
        {
            m_inRoomDurationTimer = m_inRoomDuration;

            // Direction is reset to the right while m_canRisePlatform may still be true; once the
            // flag is cleared below, ChangeDirection would return early.
            if (!m_isRight)
                ChangeDirection();

            foreach (BouncyBubble tBouncyBubble in m_presentsAll)
            {
                if (tBouncyBubble)
                    tBouncyBubble.Dissolve();
            }
            foreach (BouncyBubble tBouncyBubble in m_hazardsAll)
            {
                if (tBouncyBubble)
                    tBouncyBubble.Dissolve();
            }
            m_canRisePlatform = false;
            m_isDoorClosed = false;

            if (m_doorRight)
                m_doorRight.SetActive(false);

            // Starts pulling every remaining bubble back; Update returns to IDLE only when both
            // lists are empty.
            SetSantaState(SANTA_STATE_SUCK_BACK_AFTER_GAMEPLAY);

            SingletonBehaviour<AudioManager>.Instance().Play(m_soundConveyorBeltStop, transform);
        }

        // The needle makes one full turn over the run. With a duration of 11.5 and a timer of
        // 5.75, z is -180 degrees.
        float z = (-m_inRoomDurationTimer / m_inRoomDuration) * 360f;
        m_clockNeedle.transform.eulerAngles = new Vector3(0f, 0f, z);
    }

    /// <summary>
    /// The clock and platform advance only outside IDLE; the switch then runs one step of the
    /// chimney cycle. Without suck-back flags, the cycle goes presents, delay, hazards, delay, and
    /// back to presents until the clock ends it.
    /// </summary>
    void Update()
    {
        if (m_currentSantaState != SANTA_STATE_IDLE)
        {
            UpdateClock();
            UpdatePlatform();
        }

        switch (m_currentSantaState)
        {
            // On entry, SetSantaState already played one release, so each check waits a full
            // interval. With an amount of 3 and an interval of 1.5, releases start at 0, 1.5 and
            // 3.0 seconds, and at 4.5 seconds a count of 3 moves to the delay state, provided each
            // release callback has run by then.
            case SANTA_STATE_RELEASE_PRESENTS:
                m_lootTimer += Time.deltaTime;
                if (m_lootTimer >= m_configLootInterval)
                {
                    m_lootTimer = 0f;
                    if (m_numLootReleasedThisConfig >= m_configLootAmount)
                    {
                        SetSantaState(SANTA_STATE_DELAY_AFTER_PRESENTS);
                    }
                    else
                    {
                        if (m_chimneyAnimator)
                            m_chimneyAnimator.Play(ANIM_CHIMNEY_RELEASE);
                    }
                }
                break;
            // m_lootTimer was zeroed on entering this state, so the wait is the full configured
            // delay; the suck-back flag then picks the next state.
            case SANTA_STATE_DELAY_AFTER_PRESENTS:
                m_lootTimer += Time.deltaTime;
                if (m_lootTimer >= m_configLootDelay)
                {
                    if (m_configLootSuckbackAfterDelay)
                        SetSantaState(SANTA_STATE_SUCK_PRESENTS_DURING_GAMEPLAY);
                    else
                        SetSantaState(SANTA_STATE_RELEASE_HAZARDS);
                }
                break;
            // Same pacing as the presents: the first bubble was played on entry, and the hazard
            // count must reach the drawn amount before the delay starts.
            case SANTA_STATE_RELEASE_HAZARDS:
                m_hazardTimer += Time.deltaTime;
                if (m_hazardTimer >= m_configHazardInterval)
                {
                    m_hazardTimer = 0f;
                    if (m_numHazardsReleasedThisConfig >= m_configHazardAmount)
                    {
                        SetSantaState(SANTA_STATE_DELAY_AFTER_HAZARDS);
                    }
                    else
                    {
                        if (m_chimneyAnimator)
                            m_chimneyAnimator.Play(ANIM_CHIMNEY_BUBBLE);
                    }
                }
                break;
            case SANTA_STATE_DELAY_AFTER_HAZARDS:
                m_hazardTimer += Time.deltaTime;
                if (m_hazardTimer >= m_configHazardDelay)
                {
                    if (m_configHazardSuckbackAfterDelay)
                        SetSantaState(SANTA_STATE_SUCK_HAZARDS_DURING_GAMEPLAY);
                    else
                        SetSantaState(SANTA_STATE_RELEASE_PRESENTS);
                }
                break;
            // Stays here until every present has been pulled back, then moves on to hazards; the
            // hazard case below mirrors this.
            case SANTA_STATE_SUCK_PRESENTS_DURING_GAMEPLAY:
                if (UpdateObjectsGoingBackToChimney(false, true))
                {
                    SetSantaState(SANTA_STATE_RELEASE_HAZARDS);
                }
                break;
            case SANTA_STATE_SUCK_HAZARDS_DURING_GAMEPLAY:
                if (UpdateObjectsGoingBackToChimney(true, false))
                {
                    SetSantaState(SANTA_STATE_RELEASE_PRESENTS);
                }
                break;
            case SANTA_STATE_SUCK_BACK_AFTER_GAMEPLAY:
                if (UpdateObjectsGoingBackToChimney(true, true))
                {
                    SetSantaState(SANTA_STATE_IDLE);
                }
                break;
        }
    }

    /// <summary>
    /// Does the entry work for a state and then records it; Update relies on this to zero the
    /// counters and timers it reads. Values outside the listed constants are stored with no entry
    /// work.
    /// </summary>
    private void SetSantaState(int givenState)
    {
        switch (givenState)
        {
            case SANTA_STATE_IDLE:
                m_roomCharacter.state.SetAnimation(0, ANIM_SANTA_IDLE, true);
                        
                m_vfxChimneySuckBack.Stop();

                m_chimneyAudioSource.Stop();
                break;
            // Plays the first release at once; Update spaces the rest by m_configLootInterval.
            case SANTA_STATE_RELEASE_PRESENTS:
                m_numLootReleasedThisConfig = 0f;
                if (m_chimneyAnimator)
                    m_chimneyAnimator.Play(ANIM_CHIMNEY_RELEASE);
                m_lootTimer = 0f;
                m_roomCharacter.state.SetAnimation(0, ANIM_SANTA_POOP_FAST, true);
                
                m_vfxChimneySuckBack.Stop();

                m_chimneyAudioSource.Stop();
                break;
            case SANTA_STATE_DELAY_AFTER_PRESENTS:
                m_roomCharacter.state.SetAnimation(0, ANIM_SANTA_IDLE, true);
                m_lootTimer = 0f;
                break;
            // Plays the bubble sound and the first hazard release at once, then resets the hazard
            // count and timer.
            case SANTA_STATE_RELEASE_HAZARDS:
                m_roomCharacter.state.SetAnimation(0, ANIM_SANTA_POOP_SLOW, true);

                SingletonBehaviour<AudioManager>.Instance().Play(m_soundMakingBubble, transform);

                if (m_chimneyAnimator)
                    m_chimneyAnimator.Play(ANIM_CHIMNEY_BUBBLE);

                m_numHazardsReleasedThisConfig = 0f;
                m_hazardTimer = 0f;

                m_vfxChimneySuckBack.Stop();

                m_chimneyAudioSource.Stop();
                break;
            case SANTA_STATE_DELAY_AFTER_HAZARDS:
                m_roomCharacter.state.SetAnimation(0, ANIM_SANTA_ANGRY, true);
                m_hazardTimer = 0f;
                break;
            // The three suck states share the same entry: the suck-back animation, VFX and chimney
            // audio, which IDLE and the release states stop again.
            case SANTA_STATE_SUCK_HAZARDS_DURING_GAMEPLAY:
                m_roomCharacter.state.SetAnimation(0, ANIM_SANTA_SUCK_BACK, true);

                m_vfxChimneySuckBack.Play();

                m_chimneyAudioSource.Play();
                break;
            case SANTA_STATE_SUCK_PRESENTS_DURING_GAMEPLAY:
                m_roomCharacter.state.SetAnimation(0, ANIM_SANTA_SUCK_BACK, true);

                m_vfxChimneySuckBack.Play();

                m_chimneyAudioSource.Play();
                break;
            case SANTA_STATE_SUCK_BACK_AFTER_GAMEPLAY:
                m_roomCharacter.state.SetAnimation(0, ANIM_SANTA_SUCK_BACK, true);

                m_vfxChimneySuckBack.Play();

                m_chimneyAudioSource.Play();
                break;
            default:
                break;
        }

        m_currentSantaState = givenState;
    }

    /// <summary>
    /// A tap tries a direction change. Unlike the trigger actions, it does not clear
    /// m_canChangeDirection, so repeated taps can keep flipping direction while the flags allow it.
    /// </summary>
    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);

        ChangeDirection();
    }

    /// <summary>
    /// Stores the difficulty and rolls a new config straight away; UpdateConfig reads all its
    /// values from this Difficulty.
    /// </summary>
    protected override void LoadHazards(Difficulty difficulty)
    {
        m_currentDifficulty = difficulty;

        UpdateConfig();
    }

    /// <summary>
    /// Re-enables the direction animators, which KilledTheCharacter disables, and shows them facing
    /// right. It then destroys every tracked bubble before clearing both lists.
    /// </summary>
    private void InitRoom()
    {
        if (m_directionTag)
        {
            m_directionTag.enabled = true;
            m_directionTag.SetBool(ANI_PARA_NAME_IS_RIGHT, true);
        }
        if (m_conveyorBelt)
        {
            m_conveyorBelt.enabled = true;
            m_conveyorBelt.SetBool(ANI_PARA_NAME_IS_RIGHT, true);
        }
        foreach (BouncyBubble tHazard in m_hazardsAll)
        {
            if (tHazard != null) Destroy(tHazard.gameObject);
        }
        m_hazardsAll.Clear();

        foreach (BouncyBubble tHazard in m_presentsAll)
        {
            if (tHazard != null) Destroy(tHazard.gameObject);
        }
        m_presentsAll.Clear();
        m_currentSantaState = SANTA_STATE_IDLE;
    }

    /// <summary>
    /// Picks a config index from 1 to TotalNumConfigs inclusive, since the int overload of
    /// Random.Range excludes its upper bound. It then reads that config's comma-separated fields:
    /// min, max, delay, interval and suck-back flag, for example 2,4,1.5,0.8,1. int.Parse throws on
    /// malformed text, and fewer than five fields throws on indexing.
    /// </summary>
    private void UpdateConfig()
    {
        int tTotalNumConfigs = int.Parse(m_currentDifficulty.Value(ATTRIBUTE_KEY_TOTAL_NUM_CONFIGS));
        m_currentConfigIndex = Random.Range(1, tTotalNumConfigs+1);

        string tConfigLootValue = m_currentDifficulty.Value(ATTRIBUTE_KEY_CONFIG_LOOT + m_currentConfigIndex);
        string tConfigHazardValue = m_currentDifficulty.Value(ATTRIBUTE_KEY_CONFIG_HAZARD + m_currentConfigIndex);

        string[] tSplittedLootData = tConfigLootValue.Split(',');
        string[] tSplittedHazardData = tConfigHazardValue.Split(',');

        m_configLootAmountRange = new MinMax(int.Parse(tSplittedLootData[0]), int.Parse(tSplittedLootData[1]));
        m_configLootAmount = m_configLootAmountRange.RandomBetween();
        // Delay and interval are parsed with the invariant culture, so a dot is always the decimal
        // separator.
        m_configLootDelay = float.Parse(tSplittedLootData[2], System.Globalization.CultureInfo.InvariantCulture);
        m_configLootInterval = float.Parse(tSplittedLootData[3], System.Globalization.CultureInfo.InvariantCulture);
        // Only the value 1 enables suck-back after the delay; any other integer disables it.
        m_configLootSuckbackAfterDelay = int.Parse(tSplittedLootData[4]) == 1;

        m_configHazardAmountRange = new MinMax(int.Parse(tSplittedHazardData[0]), int.Parse(tSplittedHazardData[1]));
        m_configHazardAmount = m_configHazardAmountRange.RandomBetween();
        m_configHazardDelay = float.Parse(tSplittedHazardData[2], System.Globalization.CultureInfo.InvariantCulture);
        m_configHazardInterval = float.Parse(tSplittedHazardData[3], System.Globalization.CultureInfo.InvariantCulture);
        m_configHazardSuckbackAfterDelay = int.Parse(tSplittedHazardData[4]) == 1;

        m_numHazardsReleasedThisConfig = 0f;
        m_numLootReleasedThisConfig = 0f;
        m_lootTimer = 0f;
        m_changeDirTimer = 0f;
        m_hazardTimer = 0f;

        // Decides whether RisePlatform starts with presents or with hazards.
        m_configIsReleasePresentFirst = int.Parse(m_currentDifficulty.Value(ATTRIBUTE_KEY_CONFIG_PRESENT_FIRST + m_currentConfigIndex)) == 1;

        // Run length is both delays plus each amount times its interval. For example, a loot delay
        // of 2, a hazard delay of 1, 3 presents at 1.5 seconds and 2 hazards at 2 seconds give 2 +
        // 1 + 4.5 + 4 = 11.5 seconds.
        m_inRoomDuration = m_configLootDelay + m_configHazardDelay + 
                            (m_configLootAmount * m_configLootInterval) + 
                            (m_configHazardAmount * m_configHazardInterval);

        m_presentsAll.Clear();
        m_hazardsAll.Clear();
    }

    /// <summary>
    /// Matches the ceiling speed to the platform speed and sets the conveyor animator's speed to
    /// m_speedCharacter. It records the platform and ceiling start positions before base.Start
    /// runs.
    /// </summary>
    protected override void Start()
    {
        m_ceilingRiseSpeed = m_platformRiseSpeed;
        if (m_conveyorBelt)
        {
            m_conveyorBelt.speed = m_speedCharacter;
        }
        m_initPosCeiling = m_ceiling.localPosition;
        m_initPosPlatform = m_platform.localPosition;

        base.Start();
    }

    /// <summary>
    /// Puts the platform and ceiling back at their start positions and clears the bubbles and state
    /// through InitRoom. It then runs the base reset and stops the suck-back VFX and chimney audio.
    /// </summary>
    public override void Reset()
    {
        m_ceiling.localPosition = m_initPosCeiling;
        m_platform.localPosition = m_initPosPlatform;

        InitRoom();
        base.Reset();

        if (m_vfxChimneySuckBack)
            m_vfxChimneySuckBack.Stop();
        if (m_chimneyAudioSource)
            m_chimneyAudioSource.Stop();
    }

    /// <summary>
    /// Flips only while the platform is rising, a CanChangeDirection action has allowed it, and
    /// GameController returns a character. The new direction goes to the character as a speed
    /// factor of +1 or -1 and to both animators' IsRight flag.
    /// </summary>
    private void ChangeDirection()
    {
        if (!m_canRisePlatform)
            return;
        if (!m_canChangeDirection)
            return;

        CharacterBase tCharacter = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (tCharacter)
        {
            m_isRight = !m_isRight;
            tCharacter.ChangeSpeed(m_isRight ? 1f : -1f);

            if (m_directionTag)
                m_directionTag.SetBool(ANI_PARA_NAME_IS_RIGHT, m_isRight);

            if (m_conveyorBelt)
                m_conveyorBelt.SetBool(ANI_PARA_NAME_IS_RIGHT, m_isRight);

            SingletonBehaviour<AudioManager>.Instance().Play(tCharacter.m_soundChangeDirection, tCharacter.transform);
        }
    }

    /// <summary>
    /// Dispatches on the action's name; every branch except ResetRun and RisePlatform resets the
    /// action afterwards.
    /// </summary>
    private void RoomActionRunner(RoomAction roomAction)
    {
        // Tries a flip, then revokes permission even if nothing flipped, so one trigger allows at
        // most one flip.
        if (ROOM_ACTION_NAME_CHANGE_DIRECTION.Equals(roomAction.ActionName))
        {
            ChangeDirection();
            m_canChangeDirection = false;

            roomAction.Reset();
        }
        else if (ROOM_ACTION_NAME_CHANGE_DIRECTION_RIGHT.Equals(roomAction.ActionName))
        {
            // Flips only when heading right, so it can only turn the character left; if nothing
            // flipped, the permission is kept. The left variant below mirrors this.
            if (m_isRight && m_canChangeDirection && m_canRisePlatform)
            {
                ChangeDirection();
                m_canChangeDirection = false;
            }

            roomAction.Reset();
        }
        else if (ROOM_ACTION_NAME_CHANGE_DIRECTION_LEFT.Equals(roomAction.ActionName))
        {
            if (!m_isRight && m_canChangeDirection && m_canRisePlatform)
            {
                ChangeDirection();
                m_canChangeDirection = false;
            }

            roomAction.Reset();
        }
        else if (ROOM_ACTION_NAME_ENTER_ACTIVE.Equals(roomAction.ActionName))
        {
            m_canChangeDirection = true;
            roomAction.Reset();
        }
        else if (ROOM_ACTION_NAME_RESET_RUN.Equals(roomAction.ActionName))
        {
            ResetRun();
        }
        else if (ROOM_ACTION_NAME_RISE_PLATFORM.Equals(roomAction.ActionName))
        {
            // Hides the letterbox, starts the rise and the first chimney phase, clamps the
            // camera's vertical range to the two gameplay markers, and finally fixes the camera on
            // m_cameraTarget.
            SingletonBehaviour<UIManager>.Instance().InfoUI().HideLetterBox();

            m_canRisePlatform = true;

            if (m_configIsReleasePresentFirst)
            {
                SetSantaState(SANTA_STATE_RELEASE_PRESENTS);
            }
            else
            {
                SetSantaState(SANTA_STATE_RELEASE_HAZARDS);
            }

            Camera tCamera = Camera.main;
            if (tCamera != null)
            {
                CameraFollow tCameraFollow = tCamera.gameObject.GetComponent<CameraFollow>();
                tCameraFollow.SetMinYAndMaxY(m_gameplayCameraMinPos.transform.position.y, m_gameplayCameraMaxPos.transform.position.y);
            }

            // The door close, stand animation and belt sound happen only while the doors are open,
            // so a repeated RisePlatform during a rise does not restart them.
            if (!m_isDoorClosed)
            {
                m_doorLeft.SetActive(true);
                m_doorRight.SetActive(true);

                SingletonBehaviour<AudioManager>.Instance().Play(m_soundDoorClose, transform);

                // stop character flutter animation
                CharacterBase tCharacter = SingletonBehaviour<GameController>.Instance().GetCharacter();
                if (tCharacter)
                    tCharacter.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_PERFORMANCE, "stand", true);

                m_isDoorClosed = true;

                // The returned source is kept so UpdatePlatform can stop it and KilledTheCharacter
                // can pause it.
                m_soundConveyorBeltMovingPlayer = SingletonBehaviour<AudioManager>.Instance().Play(
                            m_soundConveyorBeltMoving, m_platform, true);
            }

            CameraFollow.SetFixedTarget(m_cameraTarget, true, CameraFixedRatio.zero, false, m_ratioY);
        }
    }

    /// <summary>
    /// Clears the performance-priority stand animation set by RisePlatform so the run animation can
    /// play, then resets the camera offset using m_ratioY.
    /// </summary>
    private void ResetRun()
    {
        CharacterBase tCharacter = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (tCharacter)
        {
            tCharacter.ClearAnimationPriority(CharacterBase.eAnimationPriority.PRIORITY_PERFORMANCE);
            tCharacter.SetAnimation("run", true);
            CameraFollow.SetOffset(0.125f, m_ratioY.Value);
        }
    }

    /// <summary>
    /// Spawns the prefab at m_posReleaseLoot and pushes it in a random direction. Nothing spawns
    /// unless m_difficulty's HazardCreater object has a HazardCreater component and the release
    /// point is set, and in that case the release counter does not rise either.
    /// </summary>
    private void ReleaseLoot(GameObject givenPrefab)
    {
        HazardCreater tHazardCreater = m_difficulty.HazardCreater.GetComponent<HazardCreater>();
        if (tHazardCreater && m_posReleaseLoot)
        {
            GameObject tLoot = Instantiate(givenPrefab);
            tLoot.transform.position = m_posReleaseLoot.position;
            BouncyBubble tBouncyBubble = tLoot.GetComponent<BouncyBubble>();
            if (tBouncyBubble)
            {
                tBouncyBubble.PushRandomDirection();

                // The prefab reference decides which list and counter are used; a prefab that is
                // neither is spawned but not tracked.
                if (givenPrefab == m_prefabLoot)
                {
                    m_numLootReleasedThisConfig++;
                    m_presentsAll.Add(tBouncyBubble);

                    SingletonBehaviour<AudioManager>.Instance().Play(m_soundReleasePresent, m_posReleaseLoot);
                }
                else if (givenPrefab == m_prefabHazard)
                {
                    m_numHazardsReleasedThisConfig++;
                    m_hazardsAll.Add(tBouncyBubble);

                    SingletonBehaviour<AudioManager>.Instance().Play(m_soundReleaseHazard, m_posReleaseLoot);
                }
            }
        }
    }

    /// <summary>
    /// Stops the rise, pauses the belt sound rather than destroying it, and disables both
    /// animators, freezing them; InitRoom re-enables them.
    /// </summary>
    private void KilledTheCharacter(Killer killer)
    {
        // stop conveyor belt while open the door
        m_canRisePlatform = false;
        if (m_soundConveyorBeltMovingPlayer)
        {
            m_soundConveyorBeltMovingPlayer.Pause();
        }
        if (m_directionTag)
        {
            m_directionTag.enabled = false;
        }
        if (m_conveyorBelt)
        {
            m_conveyorBelt.enabled = false;
        }
    }
}
