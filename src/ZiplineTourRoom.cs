/*
 * Runs a room in which the player and robots hang from hooks on horizontal ziplines and the player
 * taps to hop between lanes. Loading collects the ziplines sorted top to bottom. A coroutine then
 * places hazard groups along the action zone, hooks each spawned robot with its own speed, and
 * finally adds coins and birds. A tap calls SwitchLane at once when the player's hook is locked to
 * a zipline; otherwise it is buffered for Update to apply once the hook locks. Leaving the action
 * zone drops the player's hook and returns the player to running, and the static m_isStarted flag,
 * set on room entry and cleared there, gates Update.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class ZiplineTourRoom : RoomBase
{
    [SerializeField]
    private GameObject prefabHook;
    [SerializeField]
    private GameObject prefabCloud;

    [SerializeField]
    private GameObject m_tutorialDifficulty;

    /// <summary>
    /// CreateZiplines sorts this list so index 0 is the highest zipline and the last index the
    /// lowest; SwitchLane relies on that order.
    /// </summary>
    private List<Zipline> ziplines = new List<Zipline>();
    private float kSpawnTimeOffset = 2.0f;
    private float m_spawnTimeOffset;
    private PolicyCreateHazardsWithCoins m_policyCreateHazards;

    /// <summary>
    /// Robots and their hooks spawned in this room, kept so that OnExitRoom can deactivate them.
    /// </summary>
    private List<CharacterBase> m_characters = new List<CharacterBase>();
    private List<GameObject> m_enemyHooks = new List<GameObject>();

    private int m_hookCurIndex = 0;
    private const int POOL_HOOK_NUM = 40;

    /// <summary>
    /// Set when a tap arrives while the player's hook is not locked to a zipline. At most one
    /// switch is buffered, and Update applies it once the hook locks.
    /// </summary>
    private bool m_isSwitchLaneActionCached = false;

    /// <summary>
    /// Fetched lazily from the player in OnTouch and cleared on every room entry.
    /// </summary>
    private ZiplineHook m_playerHook = null;
    /// <summary>
    /// The direction lane switches travel in. SwitchLane flips it at the top and bottom lanes, and
    /// room entry resets it to downward.
    /// </summary>
    private bool m_isGoingDown = true;
    [SerializeField]
    private GameObject[] randomClouds;

    [SerializeField]
    private TriggerToJump m_triggerToJump;

    [SerializeField]
    private Animator[] m_cloudAnimators;

    [SerializeField]
    private GameObject m_ziplineBirdPrefab;
    /// <summary>
    /// Anchors for birds. An anchor counts as free while it has no children, and a placed bird
    /// becomes its child.
    /// </summary>
    [SerializeField]
    private List<Transform> m_ziplineBirdPotentialPositions;

    /// <summary>
    /// On easy difficulty, a room whose info says it has not been passed swaps in the tutorial
    /// hazard creator; missing room info keeps the normal one.
    /// </summary>
    private void OverrideHazardCreatorContent()
    {
        var difficulty = GetDifficulty();
        if (difficulty == eDifficulty.EasyDifficulty)
        {
            var info = GetRoomInfo();
            if (info != null && info.IsPassed == false)
            {
                m_difficulty.HazardCreater = m_tutorialDifficulty;
            }
        }
    }

    protected override void LoadHazards(Difficulty difficulty)
    {
        // The difficulty argument is not read; the coroutine works from m_difficulty instead.
        StartCoroutine(LoadHazardsAsync());
    }

    private IEnumerator LoadHazardsAsync()
    {
        // The template creator is activated, the camera offset set and the ziplines gathered
        // before any hazard group is placed.
        m_difficulty.HazardCreater.SetActive(true);
        CameraFollow.SetOffset(m_difficulty.ValueFloat("CameraOffset"), 0f, 0.15f, float.PositiveInfinity);

        CreateZiplines();

        var policyComponent = gameObject.GetComponent<PolicyCreateHazardsWithCoins>();
        m_policyCreateHazards = policyComponent as PolicyCreateHazardsWithCoins;
        if (m_policyCreateHazards)
            m_policyCreateHazards.Init(m_colliderActionZoneEnd.position.x, Direction.RIGHT); // always create hazards going to right

        // Groups start at the action zone's entry x and stop 10 units short of its end, each step
        // advancing by the width CreateHazards returns. For example, entry 0, end 110 and steps of
        // about 12 give roughly nine groups, at x 0 to 96.
        var posSpawnEnemies = m_difficulty.HazardCreater.transform.position;
        posSpawnEnemies.x = m_colliderActionZoneIn.position.x;
        float actionZoneEndX = m_colliderActionZoneEnd.position.x - 10.0f;

        while (posSpawnEnemies.x < actionZoneEndX)
        {
            GameObject hazardCreater = GameObject.Instantiate(m_difficulty.HazardCreater);
            m_hazardGameObjects.Add(hazardCreater);

            hazardCreater.SetActive(true);
            hazardCreater.transform.SetParent(transform);
            hazardCreater.transform.position = posSpawnEnemies;
            posSpawnEnemies.x += CreateHazards(hazardCreater.GetComponent<HazardCreater>(),
                                   m_difficulty.Distance.RandomBetween());
            // Placing one group per 0.1 seconds spreads the spawning over many frames.
            yield return new WaitForSeconds(0.1f);
        }

        // Coins and birds are placed only after every hazard group exists.
        GenerateCoins();
        GenerateBirds();
    }

    private float CreateHazards(HazardCreater creater, float distanceNextX)
    {
        float x = distanceNextX; // default is free generator
        Transform[] heros = null;

        CharacterBase player = SingletonBehaviour<GameController>.Instance().GetCharacter();

        // A policy component decides the spacing and returns the heroes it made. Without one, the
        // creator spawns directly and the random distance is used as is.
        if (m_policyCreateHazards)
        {
            x = m_policyCreateHazards.CreateHazards(creater, distanceNextX, out heros);
        }
        else
        {
            heros = creater.Create();
        }

        if (heros == null)
            return x;

        foreach (var h in heros)
        {
            if (h)
            {
                CharacterBase[] characters = h.GetComponentsInChildren<CharacterBase>();
                foreach (CharacterBase character in characters)
                {
                    if (character)
                    {
                        // Each robot loses its colliders, audio listener and spine-event effects,
                        // and is tracked both as a hazard object and in m_characters for
                        // OnExitRoom.
                        foreach (var collider in character.GetComponentsInChildren<Collider2D>())
                            collider.enabled = false;
                        m_hazardGameObjects.Add(character.gameObject);

                        AudioListener audioListener = character.GetComponentInChildren<AudioListener>();
                        if (audioListener != null)
                            audioListener.enabled = false;

                        var vfxBySpineEvent = character.GetComponentInChildren<VFXBySpineEvent>();
                        if (vfxBySpineEvent != null)
                            vfxBySpineEvent.enabled = false;

                        m_characters.Add(character);
                    }

                    // Every character gets its own hook from prefabHook, which is passed to
                    // RecycleBin and tracked for OnExitRoom.
                    GameObject hookGameObject = GameObject.Instantiate(prefabHook) as GameObject;
                    RecycleBin(hookGameObject);
                    m_enemyHooks.Add(hookGameObject);


                    // Hook Object attached to robot and move with robot
                    hookGameObject.transform.SetParent(character.transform);
                    // Init hook object
                    hookGameObject.transform.position = (Vector3)character.GetHatPosition();

                    // Destroy character, hook after move outside camera
                    RecycleBin(character.gameObject);

                    // Set animation for characters

                    var charName = character.gameObject.name.Replace("(Clone)", string.Empty);
                    // Speed is looked up by the clone's name without the (Clone) suffix, plus
                    // Speed; for example, RobotA(Clone) reads RobotASpeed. A positive speed picks
                    // a random float animation, otherwise float1.
                    var speed = m_difficulty.ValueFloat(charName + "Speed");
                    var animationName = "float";
                    if (speed > 0f)
                    {
                        animationName = GetRandomRobotFloatAnim();
                    }
                    else
                    {
                        animationName = "float1";
                    }
                    character.SetAnimation(animationName, true);
                    ZiplineHook hook = hookGameObject.GetComponent<ZiplineHook>();
                    if (hook)
                    {
                        // The hook gets the robot's speed and the player; a ZiplineEnemySwitchLane
                        // component, if present, is bound to this hook.
                        hook.SetSpeed(speed);
                        hook.SetPlayer(player, true);
                        var switchLaneComp = character.GetComponent<ZiplineEnemySwitchLane>();
                        if (switchLaneComp)
                            switchLaneComp.Init(hook);
                    }
                }
                // A hero transform with no characters pulls the next group 6 units closer.
                if (characters.Length == 0)
                    x -= 6.0f;
            }
        }

        return x;
    }

    private void GenerateBirds()
    {
        // Random.Range with int arguments returns 0 to 99. So 30% of loads get no birds, 25% one,
        // 25% two, 10% three and 10% four.
        float random = Random.Range(0, 100);
        int birdCount = 0;
        if (random < 25)
        {
            birdCount = 1;
        }
        else if (random < 50)
        {
            birdCount = 2;
        }
        else if (random < 60)
        {
            birdCount = 3;
        }
        else if (random < 70)
        {
            birdCount = 4;
        }

        for (int i = 0; i < birdCount; i++)
        {
            GameObject bird = Instantiate(m_ziplineBirdPrefab) as GameObject;

            bool birdConstructed = false;
            int iter = 0;
            Transform pos = null;

            // Up to 100 random picks look for a free anchor. If none is found, the last pick is
            // used anyway and the bird shares an occupied anchor.
            while (!birdConstructed && iter < 100)
            {
                pos = m_ziplineBirdPotentialPositions[Random.Range(0, m_ziplineBirdPotentialPositions.Count)];
                if (pos.childCount == 0)
                {
                    birdConstructed = true;
                }
                ++iter;
            }

            if (pos)
            {
                bird.transform.position = pos.position;
                bird.transform.parent = pos;
            }
            RecycleBin(bird);
        }
    }

    /// <summary>
    /// Picks float1 70% of the time, float2 15% and float3 15%; appending an int to the string adds
    /// its digit.
    /// </summary>
    private static string GetRandomRobotFloatAnim()
    {
        var value = Random.value;
        string animationName = "float";

        if (value < 0.7f)
        {
            animationName += 1;
        }
        else if (value < 0.85f)
        {
            animationName += 2;
        }
        else
        {
            animationName += 3;
        }
        return animationName;
    }

    public override void OnEnterRoomLoad()
    {
        // Runs before base.OnEnterRoomLoad, so the hazard creator swap is already in place when
        // the base load proceeds.
        OverrideHazardCreatorContent();
        base.OnEnterRoomLoad();
    }
    public override void OnEnterRoom()
    {
        base.OnEnterRoom();
        // Lane direction, the buffered tap and the cached hook are reset on every entry. Because
        // m_isStarted is static, setting it enables Update for every instance.
        m_character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        m_isGoingDown = true;
        m_isStarted = true;
        m_isSwitchLaneActionCached = false;
        m_playerHook = null;

        // With more than one cloud variant, exactly one, chosen at random, stays active; a single
        // variant is left as it is.
        if (randomClouds != null && randomClouds.Length > 1)
        {
            int randomIndex = Random.Range(0, randomClouds.Length);
            for (int index = 0; index < randomClouds.Length; ++index)
            {
                randomClouds[index].SetActive(index == randomIndex);
            }
        }
        m_triggerToJump.Reset();

        // Each animator starts the cloud state at a random normalized time on its default layer,
        // so the clouds are out of step.
        for (int index = 0; index < m_cloudAnimators.Length; ++index)
            m_cloudAnimators[index].Play("cloud", -1, Random.value);
    }

    public override void OnExitRoom()
    {
        base.OnExitRoom();
        // Destroyed Unity objects compare equal to null, so each entry is checked before it is
        // deactivated.
        for (int index = 0; index < m_characters.Count; ++index)
        {
            if (m_characters[index] != null)
                m_characters[index].gameObject.SetActive(false);
        }
        for (int index = 0; index < m_enemyHooks.Count; ++index)
        {
            if (m_enemyHooks[index] != null)
                m_enemyHooks[index].SetActive(false);
        }
        if (m_playerHook != null)
        {
            m_playerHook.gameObject.SetActive(false);
        }
    }

    public override void OnEnterActionZone()
    {
        base.OnEnterActionZone();
    }

    public override void OnExitActionZone()
    {
        base.OnExitActionZone();

        Room room = Helper.GetGameController().GetActiveRoom();
        // Clearing the static flag stops Update from applying buffered lane switches.
        m_isStarted = false;

        // A dying player keeps its hook and state; only the letterbox below still applies.
        if (m_character.GetState() != CharacterBase.eCharacterState.STATE_DYING)
        {
            ZiplineHook playerHook = m_character.GetZiplineHook();
            if (playerHook)
            {
                playerHook.HideDirectionIndicator();
                // The released hook becomes a falling, non-colliding physics body and is tracked
                // with the hazard objects.
                playerHook.Unlock(true);
                playerHook.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
                playerHook.gameObject.GetComponent<Collider2D>().enabled = false;
                m_hazardGameObjects.Add(playerHook.gameObject);
            }

            m_character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
            m_character.SetAnimation("run", true);
            // Running resumes with gravity 2, replacing the zero gravity set by SetStateOnZipline
            // while hanging.
            m_character.SetGravityScale(2.0f);

            //set camera min and max position
            var cameraMinPos = GetCameraMinPosition();
            var cameraMaxPos = GetCameraMaxPosition();

            CameraFollow cs = Camera.main.GetComponent<CameraFollow>();
            if (cs)
            {
                // The camera's vertical range is clamped to the room's limits shifted 3 units
                // down.
                cs.SetMinYAndMaxY(cameraMinPos.y - 3.0f, cameraMaxPos.y - 3.0f);
            }
        }
        SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
    }

    private List<Vector3> GetHazardPositions()
    {
        List<Vector3> listPos = new List<Vector3>();
        if (ziplines.Count > 0)
        {
            var curPos = m_colliderActionZoneIn.position;
            int count = 100;
            while (count > 0 && curPos.x < m_colliderActionZoneEnd.position.x)
            {
                curPos.x += m_difficulty.Distance.RandomBetween();
                float minY = ziplines[0].transform.position.y;
                float maxY = ziplines[ziplines.Count - 1].transform.position.y;
                curPos.y = Random.Range(minY, maxY);
                listPos.Add(curPos);
                count--;
            }
        }

        return listPos;
    }

    private void Update()
    {
        if (m_isStarted == false)
            return;
        if (m_character == null || m_character.IsDead())
            return;
        // m_playerHook is non-null whenever the flag is set: OnTouch sets the flag only after
        // obtaining the hook, and OnEnterRoom clears both together.
        if (m_isSwitchLaneActionCached && m_playerHook.IsLockedToZipline())
        {
            SwitchLane();
            m_isSwitchLaneActionCached = false;
        }
    }

    float GetCameraLeftX()
    {
        float halfH = Camera.main.orthographicSize * Camera.main.aspect;
        float posX = Camera.main.gameObject.transform.position.x;
        return posX - halfH;
    }

    float GetCameraRightX()
    {
        float halfH = Camera.main.orthographicSize * Camera.main.aspect;
        float posX = Camera.main.gameObject.transform.position.x;
        return posX + halfH;
    }

    float GetCameraBottomY()
    {
        float halfH = Camera.main.orthographicSize;
        float posY = Camera.main.gameObject.transform.position.y;
        return posY - halfH;
    }
    float GetCameraTopY()
    {
        float halfH = Camera.main.orthographicSize;
        float posY = Camera.main.gameObject.transform.position.y;
        return posY + halfH;
    }
    bool m_isTransition = false;
    private void Transition()
    {
        if (m_isTransition == false)
            return;
        if (m_character)
        {
            if (m_character.transform.position.y <= GetCameraBottomY())
            {
                Vector3 pos = m_character.transform.position;
                pos.y += 1.0f;
                var cloud = Helper.LoadVFX(prefabCloud, pos, false);
                cloud.transform.SetParent(transform);

                m_isTransition = false;
                var z = ziplines[0];
                m_character.transform.position = new Vector3(m_character.transform.position.x,GetCameraTopY(), m_character.transform.position.z);
            }
        }
    }

    private void SwitchLane()
    {
        // The current lane is the Zipline the player is parented under; with none, the tap does
        // nothing.
        Zipline curZiplne = m_character.GetComponentInParent<Zipline>() as Zipline;
        if (curZiplne == null || ziplines.Count == 0)
            return;

        var zipLast = ziplines[ziplines.Count - 1];
        var zipFirst = ziplines[0];

        // change goingdown
        if (m_isGoingDown && curZiplne == zipLast)
        {
            m_isGoingDown = false;
        }
        else if (!m_isGoingDown && curZiplne == zipFirst)
        {
            m_isGoingDown = true;
        }

        // With four lanes, 0 to 3 from top to bottom: going down from lane 3 flips m_isGoingDown
        // to false. Going down from lane 2 keeps it true but passes false to the hook, and going
        // up from lane 1 passes true. So the hook's value differs from m_isGoingDown one lane
        // before each end.
        var goingDown = m_isGoingDown;
        if (m_isGoingDown && curZiplne == ziplines[ziplines.Count - 2])
        {
            goingDown = false;
        }
        else if (!m_isGoingDown && curZiplne == ziplines[1])
        {
            goingDown = true;
        }
        m_playerHook.SetIsGoingDownOnDetach(goingDown);

        // DetachHook receives the unadjusted travel direction, while the hook itself received the
        // adjusted value above.
        curZiplne.DetachHook(m_playerHook, m_character.gameObject, m_isGoingDown);
        SingletonBehaviour<AudioManager>.Instance().Play(m_character.m_soundChangeZip, m_character.transform);
    }

    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);
        m_character = SingletonBehaviour<GameController>.Instance().GetCharacter();

        // Taps are ignored while the player is not under control.
        if (m_character.IsNotControl())
            return;

        if (m_playerHook == null)
        {
            m_playerHook = m_character.GetZiplineHook();
            if (m_playerHook == null) return;
        }

        // A locked hook switches at once. Otherwise a single switch is buffered, and further taps
        // are dropped until Update applies it.
        if (m_playerHook.IsLockedToZipline())
        {
            SwitchLane();
            m_isSwitchLaneActionCached = false;
        }
        else if (!m_isSwitchLaneActionCached)
        {
            m_isSwitchLaneActionCached = true;
        }
    }

    public override void OnRelease(Vector3 position)
    {

    }

    /// <summary>
    /// Static, so it reports the one flag shared by every instance of this room.
    /// </summary>
    public static bool IsStarted()
    {
        return m_isStarted;
    }
    private static bool m_isStarted = false;

    private void CreateZiplines()
    {
        if (ziplines.Count > 0)
        {
            ziplines.Clear();
        }
        Zipline[] zls = gameObject.GetComponentsInChildren<Zipline>();
        foreach (var z in zls)
        {
            ziplines.Add(z);
        }
        if (ziplines.Count > 0)
        {
            // The comparator returns 1 when left is lower, which sorts by descending y, so index 0
            // is the highest zipline.
            ziplines.Sort((Zipline left, Zipline right) =>
            {
                if (left.gameObject.transform.position.y < right.gameObject.transform.position.y)
                {
                    return 1;
                }
                else if (left.gameObject.transform.position.y == right.gameObject.transform.position.y)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            });
        }
    }

    /// <summary>
    /// Puts a character into the hanging state: idle, zero gravity and shadow hidden. The player
    /// plays float while robots get a random float variant.
    /// </summary>
    public static void SetStateOnZipline(CharacterBase character)
    {
        character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
        if (character == SingletonBehaviour<GameController>.Instance().GetCharacter())
        {
            character.SetAnimation("float", true);
            
        }
        else
        {
            character.SetAnimation(GetRandomRobotFloatAnim(), true);
        }
        character.SetGravityScale(0.0f);
        character.ShowShadow(false);
    }

    public static void SetStateOnZiplineDeath(CharacterBase target)
    {
        // A copy of the target is spawned in place to play the death animation, while the target
        // itself has its colliders disabled.
        GameObject deadRobot = GameObject.Instantiate(target.gameObject, target.transform.position, Quaternion.identity) as GameObject;

        if (deadRobot)
        {
            // Instantiate names the copy with a (Clone) suffix, so its name ends in
            // (Clone)Zipline.
            deadRobot.name += "Zipline";
            CharacterBase dead = deadRobot.GetComponent<CharacterBase>();
            dead.SetGravityScale(0.0f);
            dead.SetState(CharacterBase.eCharacterState.STATE_IDLE);
            dead.SetAnimation("death", true);

            if (dead.CCollider)
                dead.CCollider.enabled = false;
            foreach (var collider in dead.GetComponentsInChildren<Collider2D>())
            {
                collider.enabled = false;
            }

            // Invoke calls OnDeathDrop by name on the copy after one second.
            dead.Invoke("OnDeathDrop", 1.0f);

            if (target.CCollider)
                target.CCollider.enabled = false;
            foreach (var collider in target.GetComponentsInChildren<Collider2D>())
            {
                collider.enabled = false;
            }

            CharacterBase player = SingletonBehaviour<GameController>.Instance().GetCharacter();
            // Robots are destroyed outright. The player's object is kept but frozen as kinematic
            // with zero velocity and scale zero, so it stays alive yet invisible.
            if (target != player)
            {
                Destroy(target.gameObject);
            }
            else
            {
                target.CRigidbody.isKinematic = true;
                target.CRigidbody.velocity = Vector2.zero;
                target.transform.localScale = Vector3.zero;
                SingletonBehaviour<AudioManager>.Instance().Play(dead.m_soundHitOtherCharacter, target.transform.position);
            }
        }
    }
}
