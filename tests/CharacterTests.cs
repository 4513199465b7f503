using UnityEngine;
using Xunit;

// Characters and skills on the stand-in's frame loop. A character is a copy of its prefab, with
// the skill its row in the character table gives.
public class CharacterTests
{
    static CharacterBase BuildCharacter(int id = 101)
    {
        return TestWorld.Character(id);
    }


    /// <summary>
    /// The killer waits at y 100, away from anything the tests build, until Touch brings it in.
    /// deathCause picks how the character dies. A room's transform can be passed as parent so the
    /// killer sits under that room.
    /// </summary>
    static Killer BuildKiller(CharacterBase.eCharacterDeathCause cause = CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE, Transform parent = null)
    {
        GameObject go = new GameObject("Killer");
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        go.transform.position = new Vector3(0f, 100f, 0f);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        Killer killer = go.AddComponent<Killer>();
        TestWorld.SetField(killer, "deathCause", cause);
        return killer;
    }

    // a killer comes onto the character for a frame, then out of its way again
    static void Touch(Killer killer, CharacterBase character)
    {
        TestWorld.Meet(killer.gameObject, character);
        // The meeting may destroy the killer (a skill or a heart can take the hit). A destroyed
        // Unity object compares equal to null, so it is not moved then.
        if (killer != null)
        {
            killer.transform.position = new Vector3(0f, 100f, 0f);
        }
    }

    // a wide floor right under the character's feet: the next frame lands it
    static void Land(CharacterBase character)
    {
        GameObject floor = new GameObject("Floor");
        // The floor goes on the layer named Floor.
        floor.layer = LayerMask.NameToLayer("Floor");
        floor.AddComponent<BoxCollider2D>().size = new Vector2(100f, 1f);
        Bounds feet = character.CCollider.bounds;
        // A collider 1 high centred 0.5 below the feet has its top exactly at feet.min.y, so the
        // character stands on it without falling through a gap.
        floor.transform.position = new Vector3(feet.center.x, feet.min.y - 0.5f, 0f);
        FrameLoop.Step();
    }

    // an empty scene but for its main camera
    static void Start()
    {
        TestWorld.Fresh();
        TestWorld.BuildCamera();
    }

    // What the boot leaves for a run: the scene's difficulty curve, the HUD and a player
    // past the tutorial.
    static GameController Boot()
    {
        GameObject curve = new GameObject("DifficultyCurve");
        // The object is inactive while the component is added and m_data is set. Unity holds back
        // Awake and OnEnable on an inactive object, so they run on the next line with the data
        // already in place.
        curve.SetActive(false);
        TestWorld.SetField(curve.AddComponent<DifficultyCurve>(), "m_data", new[] { new DifficultyCurve.Data() });
        curve.SetActive(true);
        // The tutorial manager is switched off.
        SingletonBehaviour<TutorialManager>.Instance().SetActive(false);

        GameController gc = SingletonBehaviour<GameController>.Instance();
        // Init runs before the UIInfo screen is loaded.
        gc.Init();
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIInfo");
        return gc;
    }

    // the character starts running in the active room
    static GameController Run(GameController gc, Room room, CharacterBase character)
    {
        gc.SetCharacter(character);
        SingletonBehaviour<RoomLoader>.Instance().SetActiveRoom(room);
        FrameLoop.Step();
        // The character starts at the room's own position, then is set running with the game state
        // set to PLAYING.
        character.transform.position = room.transform.position;
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        gc.SetGameState(GameController.eGameState.PLAYING);
        return gc;
    }

    // a run in a room built by the test
    static GameController Play(Room room, CharacterBase character)
    {
        return Run(Boot(), room, character);
    }

    // A run that has reached its first room: RoomLoader with the room assets Begin loads (the
    // rooms first unlocked, the door, the main room), the first room entered and the next one loaded ahead.
    static Room PlayInFirstRoom(CharacterBase character)
    {
        GameController gc = Boot();
        RoomLoader loader = SingletonBehaviour<RoomLoader>.Instance();
        // Init, then the room assets; the half second lets their loading finish before the main
        // room is asked for.
        loader.Init();
        loader.LoadRoomAssets(null);
        FrameLoop.Run(0.5f);
        loader.LoadMainRoomAsync(null);
        FrameLoop.Run(0.5f);
        // The first LoadNextRoom makes the room the character runs in. The second loads the one
        // after it, so GetNextRoom on the controller has a room ahead during the test.
        loader.LoadNextRoom();
        Room first = loader.GetNextRoom();
        loader.LoadNextRoom();
        FrameLoop.Step();
        Run(gc, first, character);
        return first;
    }

    [Fact]
    public void TheSelectedCharacterIsMadeFromItsPrefabInTheMainRoom()
    {
        TestWorld.Fresh();
        // a player past the tutorial, whose character choice the tutorial leaves alone
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        SingletonBehaviour<TutorialManager>.Instance().Reset(true);
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        characters.Unlock(105);
        characters.SetSelectedCharacter(105);
        // BuildScene builds the first scene, and three seconds let the boot bring the chosen
        // character into the main room.
        Program.BuildScene();
        FrameLoop.Run(3f);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        Assert.Equal(105, character.GetCharacterID());
        // Unity names an instantiated copy after its prefab with "(Clone)" added.
        Assert.Equal("Guardian(Clone)", character.name);
        Assert.NotNull(character.GetComponent<SkillShield>());
        // The character's CCollider is expected to be the collider on its Body child.
        Assert.Same(character.CCollider, character.transform.Find("Body").GetComponent<Collider2D>());
        Assert.Equal(SingletonBehaviour<RoomLoader>.Instance().GetMainRoom().GetCharacterSpawnPosition().x, character.transform.position.x, 3);
        // it stands in the main room
        float y = character.transform.position.y;
        FrameLoop.Run(1f);
        // Its height is unchanged after another second, so it neither falls nor is pushed.
        Assert.Equal(y, character.transform.position.y, 3);
    }

    [Fact]
    public void LandsOnTheFloorAndRuns()
    {
        Start();
        CharacterBase character = BuildCharacter();
        FrameLoop.Step();
        // JUMPING first, so the landing has to be what switches the state to RUNNING.
        character.SetState(CharacterBase.eCharacterState.STATE_JUMPING);

        Land(character);
        FrameLoop.Step();

        Assert.Equal(CharacterBase.eCharacterState.STATE_RUNNING, character.GetState());
        // Once landed, it runs at its initial speed, checked to three decimals.
        Assert.Equal(character.m_InitSpeed, character.CRigidbody.velocity.x, 3);
    }

    [Fact]
    public void JumpsAndDoubleJumps()
    {
        Start();
        CharacterBase character = BuildCharacter();
        FrameLoop.Step();
        Land(character);
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        character.Jump();
        FrameLoop.Step();
        Assert.True(character.CRigidbody.velocity.y > 0f);
        FrameLoop.Run(0.2f);
        Assert.Equal(CharacterBase.eCharacterState.STATE_JUMPING, character.GetState());

        // A downward speed of −1 makes the character a faller in mid-air, so the next Jump is a
        // second, airborne jump.
        character.CRigidbody.velocity = new Vector2(character.CRigidbody.velocity.x, -1f);
        character.Jump();
        FrameLoop.Step();
        Assert.True(character.CRigidbody.velocity.y > 0f);
        // Either clip name is accepted.
        Assert.Contains(character.GetCurrentAnimation(), new[] { CharacterBase.DOUBLE_JUMP_ANIMATION, CharacterBase.CACHE_JUMP_ANIMATION });
    }

    [Fact]
    public void SwimsAndDives()
    {
        Start();
        CharacterBase character = BuildCharacter();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        character.DropInWater(0f);
        Assert.Equal(CharacterBase.eCharacterState.STATE_SWIMMING, character.GetState());

        // the dive sets the dive speed in every fixed step; the step's physics then adds the
        // water's lift (gravity scale -1 under the surface), so the speed stays the same
        float lift = -Physics2D.gravity.y * Time.fixedDeltaTime;
        character.SwimDive();
        FrameLoop.Step();
        Assert.Equal(-CharacterBase.SWIM_DIVE_FORCE + lift, character.CRigidbody.velocity.y, 3);
        FrameLoop.Run(0.5f);
        Assert.Equal(-CharacterBase.SWIM_DIVE_FORCE + lift, character.CRigidbody.velocity.y, 3);
        // Half a second of diving takes the character more than 2 below its start.
        Assert.True(character.transform.position.y < -2f);

        // out of the dive the lift brings the swimmer back up
        character.StopSwimDive();
        FrameLoop.Run(0.5f);
        Assert.True(character.CRigidbody.velocity.y > 0f);

        // out of the tank in a dive the character lands and runs, no longer with the swim clip
        character.SwimDive();
        FrameLoop.Step();
        character.GetOutOfTank();
        // The clip is checked right after GetOutOfTank, with no frame stepped.
        Assert.Equal(CharacterBase.JUMP_DOWN_ANIMATION, character.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
    }

    [Fact]
    public void FlapsWithWingsAndDropsThem()
    {
        Start();
        CharacterBase character = BuildCharacter();
        // The wings come from their prefab under Resources.
        FlyWithWings wings = ((GameObject)Object.Instantiate(Resources.Load("SceneObjects/Equipment/FlyWings"))).GetComponent<FlyWithWings>();
        FrameLoop.Step();

        wings.Setup(character.transform);
        character.AddFlyBehavior(wings);
        character.Flap();
        FrameLoop.Step();

        Assert.Equal(CharacterBase.eCharacterState.STATE_FLAPPING, character.GetState());
        Assert.True(character.CRigidbody.velocity.y > 0f);
        // While flying, the wings are a child of the character.
        Assert.Equal(character.transform, wings.transform.parent);

        wings.DropProp();
        // DropProp detaches them.
        Assert.Null(wings.transform.parent);
    }

    [Fact]
    public void FallsSlowAndFastAndReversesGravity()
    {
        Start();
        CharacterBase character = BuildCharacter();
        FrameLoop.Step();

        character.StartFall(3f);
        Assert.Equal(CharacterBase.eCharacterState.STATE_FALL, character.GetState());
        // StartFall(3) sets the downward speed to 3.
        Assert.Equal(-3f, character.CRigidbody.velocity.y, 3);
        character.SprintFall(2f);
        // SprintFall(2) doubles it: −3 × 2 = −6.
        Assert.Equal(-6f, character.CRigidbody.velocity.y, 3);
        character.SlowFall();
        // SlowFall brings it back to −3.
        Assert.Equal(-3f, character.CRigidbody.velocity.y, 3);

        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        float gravity = character.CRigidbody.gravityScale;
        character.ReverseGravity();
        // Reversing gravity negates the gravity scale.
        Assert.Equal(-gravity, character.CRigidbody.gravityScale, 3);
    }

    // the scene's death effect settings for a cause: a slow motion after a short delay, or none
    static void SlowMotionOnDeath(CharacterBase.eCharacterDeathCause cause, float delay = 0.1f)
    {
        cfgDeathEffects.sDeathEffectParams effect = new cfgDeathEffects.sDeathEffectParams();
        effect.death = cause;
        effect.slowmo = true;
        effect.slowmoDelay = delay;
        effect.slowmoRatio = 0.5f;
        effect.slowmoLength = 1f;
        // Replaces the whole array, so the given cause is the only one with an effect. A
        // cfgDeathEffects must already be on the configs center, because none is added here.
        Singleton<GameManager>.Instance().GetConfigsCenter().GetComponent<cfgDeathEffects>().DeathEffectParams = new[] { effect };
    }

    [Fact]
    public void DeathByKillerRunsTheDeathEffectThenGameOverAndCooldown()
    {
        Start();
        CharacterManager manager = Singleton<CharacterManager>.Instance();
        manager.SetSelectedCharacter(101);
        CharacterBase character = BuildCharacter(101);
        LaserRoom room = TestWorld.Room<LaserRoom>(16);
        GameController gc = Play(room, character);
        SlowMotionOnDeath(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE);

        Touch(BuildKiller(), character);
        Assert.True(character.IsDead());
        // 0.3 s is past the 0.1 s delay, so time runs at slowmoRatio 0.5, and the character is not
        // yet on cooldown.
        FrameLoop.Run(0.3f);
        Assert.Equal(0.5f, Time.timeScale, 3);
        Assert.False(manager.GetCharacterInfo(101).IsColdDown());

        FrameLoop.Run(3f);
        Assert.Equal(GameController.eGameState.GAMEOVER, gc.GetGameState());
        // Game over puts the character on cooldown and stores its remaining time under its index
        // key.
        Assert.True(manager.GetCharacterInfo(101).IsColdDown());
        Assert.True(PlayerPrefsX.GetFloat("CharacterIndex_101_ColdDowmRemaining", 0f) > 0f);
        Assert.Equal(101, CharacterManager.LastSelectedCharIndex);
        // The random pick is expected to skip the character that is on cooldown.
        Assert.False(manager.GetRandomAvailableCharacter().IsColdDown());
    }

    // with no delay the slow motion starts at once, once, and ends after its length
    [Fact]
    public void DeathEffectWithoutDelaySlowsDownOnce()
    {
        Start();
        CharacterBase character = BuildCharacter(101);
        GameController gc = Play(TestWorld.Room<LaserRoom>(16), character);
        SlowMotionOnDeath(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE, 0f);

        Touch(BuildKiller(), character);
        FrameLoop.Run(0.3f);
        // With a delay of 0 the slow motion is already at 0.5 after 0.3 s; three more seconds
        // reach game over.
        Assert.Equal(0.5f, Time.timeScale, 3);
        FrameLoop.Run(3f);
        Assert.Equal(GameController.eGameState.GAMEOVER, gc.GetGameState());
    }

    // the heart a player picks up in a room: it rides over the character's head
    static ItemOneRevive PickUpHeart(CharacterBase character)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load("SceneObjects/Skills/OneRevive"));
        ItemOneRevive heart = go.GetComponent<ItemOneRevive>();
        // Meeting the heart is the pickup; the next test expects the heart to become a child of
        // the character.
        TestWorld.Meet(go, character);
        return heart;
    }

    [Fact]
    public void HeartItemRevivesTheCharacterInTheNextRoom()
    {
        Start();
        CharacterBase character = BuildCharacter(101);
        Room room = PlayInFirstRoom(character);
        GameController gc = Helper.GetGameController();
        ItemOneRevive heart = PickUpHeart(character);
        Assert.Same(character.transform, heart.transform.parent);
        // The next room's x is read before the death, because the revived character is expected to
        // be at or past it.
        float next = gc.GetNextRoom().transform.position.x;

        // a crocodile is too much for the heart, so the character dies with it on
        Touch(BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE, room.transform), character);
        Assert.True(character.IsDead());
        FrameLoop.Run(2.5f);
        // After 2.5 s the controller holds a different character object, and the run is not over.
        Assert.NotSame(character, gc.GetCharacter());
        Assert.NotEqual(GameController.eGameState.GAMEOVER, gc.GetGameState());

        FrameLoop.Run(3f);
        CharacterBase revived = gc.GetCharacter();
        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());
        Assert.Equal(CharacterBase.eCharacterState.STATE_RUNNING, revived.GetState());
        Assert.True(revived.transform.position.x >= next);
        // A revive does not put the character on cooldown.
        Assert.False(Singleton<CharacterManager>.Instance().GetCharacterInfo(101).IsColdDown());
    }

    [Fact]
    public void HeartItemTakesAHitInsteadOfTheCharacter()
    {
        Start();
        CharacterBase character = BuildCharacter(101);
        LaserRoom room = TestWorld.Room<LaserRoom>(16);
        Play(room, character);
        ItemOneRevive heart = PickUpHeart(character);
        Killer killer = BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE, room.transform);

        Touch(killer, character);
        FrameLoop.Step();

        Assert.False(character.IsDead());
        // A destroyed object compares equal to null: the heart and the killer are both expected to
        // be gone after the hit.
        Assert.True(heart == null);
        Assert.True(killer == null);
    }

    [Fact]
    public void SkillReviveRewindsToTheStartOfTheRoom()
    {
        Start();
        CharacterBase character = BuildCharacter(110);
        Room room = PlayInFirstRoom(character);
        GameController gc = Helper.GetGameController();
        // Six units into the room, so a rewind to the start shows as a move back to the room's x.
        character.transform.position = room.transform.position + new Vector3(6f, 0f, 0f);

        Touch(BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE, room.transform), character);
        Assert.True(character.IsDead());
        FrameLoop.Run(4f);

        // a new character at the start of the same room, loaded again, running on; the revive is spent
        CharacterBase revived = gc.GetCharacter();
        Room rewound = gc.GetActiveRoom();
        Assert.NotSame(character, revived);
        Assert.EndsWith("_Revived", rewound.name);
        Assert.Equal(room.GetRoomID(), rewound.GetRoomID());
        // The rewound room is a fresh copy named with "_Revived", with the same id and the same x
        // as the room the character died in.
        Assert.Equal(room.transform.position.x, rewound.transform.position.x, 3);
        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());
        Assert.Equal(CharacterBase.eCharacterState.STATE_RUNNING, revived.GetState());
        Assert.True(revived.GetComponent<SkillRevive>().IsUsed);
        Assert.False(Singleton<CharacterManager>.Instance().GetCharacterInfo(110).IsColdDown());

        // the next death ends the run
        Touch(BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE, rewound.transform), revived);
        FrameLoop.Run(2.5f);
        Assert.Equal(GameController.eGameState.GAMEOVER, gc.GetGameState());
    }

    [Fact]
    public void BirdNanaRouletteDecidesBetweenGodModeAndTheEnd()
    {
        Start();
        CharacterBase character = BuildCharacter(113);
        SkillBirdNana skill = character.GetComponent<SkillBirdNana>();
        // m_random is set to true on the skill before the run starts.
        TestWorld.SetField(skill, "m_random", true);
        MineCartRoom room = TestWorld.Room<MineCartRoom>(8);
        GameController gc = Play(room, character);

        Touch(BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE, room.transform), character);
        Assert.False(character.IsDead());
        // The outcome is read right after the hit, before time moves on; the branches below check
        // whichever way it went.
        bool won = TestWorld.GetField<bool>(skill, "m_result");
        FrameLoop.Run(3f);

        if (won)
        {
            Assert.True(skill.IsGod());
            Assert.Equal(CharacterBase.eCharacterState.STATE_GOD, character.GetState());
            Touch(BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE, room.transform), character);
            // In god mode a spike does not kill.
            Assert.False(character.IsDead());
        }
        else
        {
            Assert.Equal(GameController.eGameState.GAMEOVER, gc.GetGameState());
            Assert.True(Singleton<CharacterManager>.Instance().GetCharacterInfo(113).IsColdDown());
        }
    }

    [Fact]
    public void EnemyChangeCoinSkillTurnsABeeIntoACoin()
    {
        Start();
        // The user data is initialised so the coin counts start from it.
        Singleton<UserData>.Instance().Init();
        CharacterBase character = BuildCharacter(126);
        BeeHiveRoom room = TestWorld.Room<BeeHiveRoom>(3);
        Play(room, character);
        Killer bee = BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE, room.transform);
        bee.transform.position = new Vector3(4f, 1f, 0f);

        // the bee comes into the skill's reach (the trigger of the skill's child, widened) before it reaches it
        character.GetComponentInChildren<SkillEnemyChangeCoin>().GetComponent<CircleCollider2D>().radius = 5f;
        FrameLoop.Step();
        // After one step the bee is gone, with no contact with the character's body.
        Assert.True(bee == null);
        Coin coin = room.GetComponentInChildren<Coin>();
        Assert.NotNull(coin);
        // The coin takes the bee's place at x 4.
        Assert.Equal(4f, coin.transform.position.x, 3);

        TestWorld.Meet(coin.gameObject, character);
        // Picking up that coin counts one coin in the run, and the character is still alive.
        Assert.Equal(1, Helper.GetCoinInGame());
        Assert.False(character.IsDead());
    }

    // a bee met turns the room's bees friendly, the queen with them, and when the skill ends the
    // queen is a foe again
    [Fact]
    public void BefriendBeeSkillBefriendsTheQueenUntilItEnds()
    {
        Start();
        CharacterBase keeper = BuildCharacter(121);
        BeeHiveRoom room = TestWorld.Room<BeeHiveRoom>(3);
        Play(room, keeper);
        // true includes inactive children, so the queen is found even if it is not active.
        BeeQueen queen = room.GetComponentsInChildren<BeeQueen>(true)[0];

        Touch(BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE, room.transform), keeper);
        // One bee hit is enough to turn the queen friendly.
        Assert.True(TestWorld.GetField<bool>(queen, "m_isFriend"));
        FrameLoop.Run(5f);
        // Five seconds later the skill has ended and the queen is no longer friendly.
        Assert.False(TestWorld.GetField<bool>(queen, "m_isFriend"));
    }

    [Fact]
    public void CactusSavesFromAKillerOnce()
    {
        Start();
        CharacterBase character = BuildCharacter(117);
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        Touch(BuildKiller(), character);
        // The first killer is survived; three seconds pass, and the second one kills, so the save
        // works once.
        Assert.False(character.IsDead());
        FrameLoop.Run(3f);

        Touch(BuildKiller(), character);
        Assert.True(character.IsDead());
    }

    [Fact]
    public void HazardSkillNeutralisesKillersWhileLaunchedAndRunsOut()
    {
        Start();
        CharacterBase character = BuildCharacter(125);
        SkillEatRobot skill = character.GetComponent<SkillEatRobot>();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        Killer first = BuildKiller();
        Touch(first, character);
        Assert.False(character.IsDead());
        Assert.True(skill.IsLaunch);
        // While the skill is launched, the killer's collider is switched off.
        Assert.False(first.GetComponent<Collider2D>().enabled);

        FrameLoop.Run(5f);
        // After five seconds the skill is no longer launched, and the next killer kills.
        Assert.False(skill.IsLaunch);

        Touch(BuildKiller(), character);
        Assert.True(character.IsDead());
    }

    [Fact]
    public void TurbitsFirstSkillLaunchTeachesTheSkill()
    {
        Start();
        CharacterBase character = BuildCharacter(106);
        LaserRoom room = TestWorld.Room<LaserRoom>(16);
        GameController gc = Play(room, character);

        Touch(BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE, room.transform), character);
        FrameLoop.Run(1f);
        Assert.False(character.IsDead());
        // The first launch of the skill starts the lesson: the game pauses and time stops at scale
        // 0.
        Assert.True(TutorialManager.IsTeachSkill);
        Assert.Equal(GameController.eGameState.COMMON_PAUSE, gc.GetGameState());
        Assert.Equal(0f, Time.timeScale);

        // A click on the scientist's message (with no pointer data) ends the lesson; a second
        // later play and normal time are back.
        SingletonBehaviour<UIManager>.Instance().GetComponentInChildren<UIScientistBottomMessage>().OnPointerClick(null);
        FrameLoop.Run(1f);
        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());
        Assert.Equal(1f, Time.timeScale, 3);
    }

    [Fact]
    public void DropGiftLeavesABoxWithTheLevelsShareOfTheRunsCoins()
    {
        Start();
        Singleton<UserData>.Instance().Init();
        CharacterBase character = BuildCharacter(108);
        LaserRoom room = TestWorld.Room<LaserRoom>(16);
        Play(room, character);
        // The run is given 20 coins before the death.
        Helper.AddCopper(20);

        Touch(BuildKiller(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE, room.transform), character);
        FrameLoop.Run(1.5f);

        // level 1 puts in a tenth of the 20 coins picked up, and one more (the box is dropped with its
        // collider off: the room lays it out again in a later run, where a contact opens it)
        Assert.Equal(3, TestWorld.GetField<int>(room.GetComponentInChildren<CoinBox>(), "m_coin"));
    }

    [Fact]
    public void EatKillerSkillEatsTheHazard()
    {
        Start();
        CharacterBase character = BuildCharacter(141);
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        Killer killer = BuildKiller();
        Touch(killer, character);

        Assert.False(character.IsDead());
        // The killer is deactivated rather than destroyed, so the reference still reaches its
        // GameObject.
        Assert.False(killer.gameObject.activeSelf);
    }

    [Fact]
    public void UnlockAndLockAreKeptUnderTheCloudRestoreKeys()
    {
        Start();
        CharacterManager manager = Singleton<CharacterManager>.Instance();

        manager.Unlock(106);
        Assert.True(manager.IsUnlocked(106));
        // Unlocking stores 1 under the character's owned key.
        Assert.Equal(1, PlayerPrefsX.GetInt("CurrentOwnedCharacter_106", 0));

        manager.SetSelectedCharacter(106);
        manager.Lock(106);
        Assert.False(manager.IsUnlocked(106));
        // The default of 1 makes the check fail if the key were missing, so it proves a stored 0.
        Assert.Equal(0, PlayerPrefsX.GetInt("CurrentOwnedCharacter_106", 1));
        // Locking the selected character moves the selection to another one.
        Assert.NotEqual(106, manager.GetSelectedCharacter());

        manager.Lock(101);
        // Locking character 101 has no effect; it stays unlocked.
        Assert.True(manager.IsUnlocked(101));
    }

    [Fact]
    public void LevelUpRaisesTheSkillLevelAndSkin()
    {
        Start();
        CharacterManager manager = Singleton<CharacterManager>.Instance();
        CharacterManager.CharacterInfo info = manager.GetCharacterInfo(128);
        int level = info.m_level;
        // The skill's NumberRange at the current level, to compare against after the level-up.
        float before = manager.GetSkillLevelInfo(128, level).m_skillAttributes["NumberRange"];

        // LevelUp can refuse; the else branch accepts a refusal only when the character is already
        // at its maximum level.
        if (manager.LevelUp(128))
        {
            Assert.Equal(level + 1, info.m_level);
            // The selected skin follows the level, one below it.
            Assert.Equal(info.m_level - 1, info.SelectedSkinIndex);
            Assert.True(manager.GetSkillLevelInfo(128, info.SkillLevel).m_skillAttributes["NumberRange"] > before);
        }
        else
        {
            Assert.True(info.IsMaxLevel());
        }
    }

    [Fact]
    public void FisherEatingAnOctopusSpendsOneUse()
    {
        Start();
        CharacterBase character = BuildCharacter(118);
        FishTank room = TestWorld.Room<FishTank>(2);
        Play(room, character);
        // The character enters the water at its current height.
        character.DropInWater(character.transform.position.y);
        SkillEatFish skill = character.GetComponent<SkillEatFish>();

        TestWorld.Meet(room.transform.Find("Octopus").gameObject, character);
        Assert.False(character.IsDead());
        // After one octopus the test expects 2 left in m_skillNumbers, and the character is still
        // alive.
        Assert.Equal(2f, TestWorld.GetField<float>(skill, "m_skillNumbers"));
    }

    [Fact]
    public void CoinyPicksUpACoinWorthTwoInTheWallet()
    {
        Start();
        Singleton<UserData>.Instance().Init();
        int wallet = Helper.GetCoin();
        CharacterBase character = BuildCharacter(104);
        LaserRoom room = TestWorld.Room<LaserRoom>(16);
        Play(room, character);
        room.GenerateCoins();

        TestWorld.Meet(room.GetComponentInChildren<Coin>().gameObject, character);
        Assert.Equal(1, Helper.GetCoinInGame());
        // One coin picked up counts 2 gold coins in the run.
        Assert.Equal(2, Helper.GetGoldCoinsInGame());
        // The wallet grows by the same 2.
        Assert.Equal(wallet + 2, Helper.GetCoin());
    }

    // a room used again (RoomLoader resets it for its cache) counts its coin row anew: all of it taken
    // is a coin group again
    [Fact]
    public void ACoinRowOfAReusedRoomIsAGroupAgain()
    {
        Start();
        Singleton<UserData>.Instance().Init();
        CharacterBase character = BuildCharacter();
        LaserRoom room = TestWorld.Room<LaserRoom>(16);
        Play(room, character);
        int groups = 0;
        // Counts every coin-group event the player event manager sends.
        Singleton<PlayerEventMgr>.Instance().onSendEvent += p => { if (p.pe == RoDPlayerEvent.PE_COINSEQUENCE) groups++; };
        for (int pass = 0; pass < 2; pass++)
        {
            // Reset comes before each pass, the first one too, so both passes start from the state
            // RoomLoader's reset leaves.
            room.Reset();
            room.GenerateCoins();
            foreach (Coin coin in room.GetComponentInChildren<CoinSequence>().GetComponentsInChildren<Coin>())
            {
                TestWorld.Meet(coin.gameObject, character);
            }
        }
        // One group per pass: the reused room's row counts again after its reset.
        Assert.Equal(2, groups);
    }
}
