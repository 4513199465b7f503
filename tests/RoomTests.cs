using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rooms on the stand-in's frame loop: the touch dispatch to the active room and what the room kinds
// do with it, entering and leaving rooms, the next room's choice, killers, coins, and the room table
// kept in PlayerPrefsX. Each test builds what a scene or a room prefab would hold (the main camera,
// the character, the room objects); prefabs handed to Resources sit under an inactive holder.
public class RoomTests
{
    static void Start()
    {
        TestWorld.Fresh();

        TestWorld.BuildCamera();
        SingletonBehaviour<GameController>.Instance().Init();
    }

    // the character of the run
    static CharacterBase BuildCharacter(int id = 101)
    {
        CharacterBase character = TestWorld.Character(id);
        SingletonBehaviour<GameController>.Instance().SetCharacter(character);
        return character;
    }

    // what Begin hands RoomLoader: the prefabs of the rooms first unlocked, the door,
    // the main room and the loading screen (shown while loading); the room assets are loaded and the main room is active
    static RoomLoader LoadMainRoom()
    {
        Transform prefabs = TestWorld.PrefabParent();
        Resources.Provide("Rooms/LaserRoom", TestWorld.Child("LaserRoom", prefabs).AddComponent<LaserRoom>().gameObject);
        Resources.Provide("Rooms/KitchenRoom", TestWorld.Child("KitchenRoom", prefabs).AddComponent<KitchenRoom>().gameObject);
        Resources.Provide("Rooms/FishTank", TestWorld.Child("FishTank", prefabs).AddComponent<FishTank>().gameObject);
        Resources.Provide("Rooms/TransformRoom", TestWorld.BuildTransformRoom(prefabs).gameObject);
        Resources.Provide("Rooms/MainRoom", TestWorld.Child("MainRoom", prefabs).AddComponent<MainRoom>().gameObject);

        // the scene's difficulty curve: one step
        GameObject curve = new GameObject("DifficultyCurve");
        curve.SetActive(false);
        TestWorld.SetField(curve.AddComponent<DifficultyCurve>(), "m_data", new[] { new DifficultyCurve.Data() });
        curve.SetActive(true);

        RoomLoader loader = SingletonBehaviour<RoomLoader>.Instance();
        loader.Init();
        loader.LoadRoomAssets(null);
        FrameLoop.Run(0.5f);
        loader.LoadMainRoomAsync(null);
        FrameLoop.Run(0.5f);
        return loader;
    }

    // the in-run HUD the room kinds show and hide the letter box of
    static void LoadInfoScreen()
    {
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIInfo");
    }

    // a room's trigger: ahead of the character until a test brings it there
    static GameObject AddTrigger(GameObject go)
    {
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.transform.position = new Vector3(50f, 0f, 0f);
        return go;
    }

    static T AddNamed<T>(Component target, string field, string name) where T : Component
    {
        T part = TestWorld.Child(name, target.transform).AddComponent<T>();
        TestWorld.SetField(target, field, part);
        return part;
    }

    // the spider-web room: its fall trigger, the camera target the character swings around, the
    // web animator, one character setting, and the room action that starts the swing
    static SpikeBallRoom BuildSpikeBallRoom()
    {
        SpikeBallRoom room = TestWorld.BuildRoom<SpikeBallRoom>(18);
        AddTrigger(AddNamed<TriggerToFall>(room, "m_triggerToFall", "TriggerToFall").gameObject);
        AddNamed<Transform>(room, "m_cameraTarget", "CameraTarget").position = new Vector3(10f, 0f, 0f);
        AddNamed<Animator>(room, "m_spiderWebAni", "SpiderWeb");
        SpikeBallRoom.CharacterParameters parameters = new SpikeBallRoom.CharacterParameters();
        parameters.m_characterName = "Proto";
        parameters.m_angleZ = 30f;
        parameters.m_offsetX = 1.5f;
        TestWorld.SetField(room, "m_characterParameters", new[] { parameters });
        GameObject fall = AddTrigger(TestWorld.Child("CharacterFall", room.transform));
        TestWorld.SetField(fall.AddComponent<RoomAction>(), "m_actionName", "CharacterFall");
        return room;
    }

    // the character falls into the web and the swing starts, as the room's triggers do it
    static void SwingInTheWeb(SpikeBallRoom room, CharacterBase character)
    {
        room.OnEnterRoomLoad();
        TestWorld.Meet(room.transform.Find("TriggerToFall").gameObject, character);
        TestWorld.Meet(room.transform.Find("CharacterFall").gameObject, character);
    }

    static Zipline BuildZipline(Transform room, float y)
    {
        GameObject go = TestWorld.Child("Zipline", room);
        go.transform.position = new Vector3(0f, y, 0f);
        go.AddComponent<BoxCollider2D>();
        Zipline zipline = go.AddComponent<Zipline>();
        AddNamed<Transform>(zipline, "m_head", "Head").position = new Vector3(0f, y, 0f);
        AddNamed<Transform>(zipline, "m_tail", "Tail").position = new Vector3(40f, y, 0f);
        return zipline;
    }

    // the zipline room: two lines, its easy setting (a hazard creator that makes nothing, as
    // between two close action-zone ends), the birds' perch, and the jump trigger
    static ZiplineTourRoom BuildZiplineTourRoom()
    {
        ZiplineTourRoom room = TestWorld.BuildRoom<ZiplineTourRoom>(14);
        Difficulty easy = new Difficulty();
        easy.HazardCreater = TestWorld.Child("HazardCreater", room.transform);
        easy.HazardCreater.SetActive(false);
        easy.HazardCreater.AddComponent<HazardCreater>();
        Difficulty.Attribute cameraOffset = new Difficulty.Attribute();
        cameraOffset.m_key = "CameraOffset";
        cameraOffset.m_value = "0.125";
        easy.m_attributes.Add(cameraOffset);
        TestWorld.SetField(room, "m_easyDifficulty", easy);
        TestWorld.SetField(room, "m_tutorialDifficulty", easy.HazardCreater);
        room.SetDifficultyCurveData(new DifficultyCurve.Data());
        AddNamed<Transform>(room, "m_colliderActionZoneIn", "ActionZoneIn");
        AddNamed<Transform>(room, "m_colliderActionZoneEnd", "ActionZoneEnd").position = new Vector3(5f, 0f, 0f);
        AddNamed<TriggerToJump>(room, "m_triggerToJump", "TriggerToJump");
        TestWorld.SetField(room, "m_ziplineBirdPrefab", TestWorld.Child("ZiplineBird", TestWorld.PrefabParent()));
        TestWorld.SetField(room, "m_ziplineBirdPotentialPositions", new System.Collections.Generic.List<Transform> { TestWorld.Child("Perch", room.transform).transform });
        BuildZipline(room.transform, 4f);
        BuildZipline(room.transform, 0f);
        return room;
    }

    // the hook the character carries into the zipline room
    static ZiplineHook BuildHook(CharacterBase character)
    {
        GameObject go = TestWorld.Child("ZiplineHook", character.transform);
        go.SetActive(false);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<BoxCollider2D>();
        ZiplineHook hook = go.AddComponent<ZiplineHook>();
        TestWorld.SetField(hook, "m_head", TestWorld.Child("Head", go.transform));
        TestWorld.SetField(hook, "m_tail", TestWorld.Child("Tail", go.transform));
        hook.m_vfx = TestWorld.Child("Vfx", go.transform).AddComponent<ParticleSystem>();
        hook.m_boostVfx = TestWorld.Child("BoostVfx", go.transform).AddComponent<ParticleSystem>();
        AddNamed<AudioSource>(hook, "m_soundOnZipLinePlayer", "Sound");
        go.SetActive(true);
        return hook;
    }

    // a group of coins as a room holds it: the spots the room fills with coins of its level
    static CoinSequence BuildCoinSequence(Transform room, int count)
    {
        GameObject go = TestWorld.Child("CoinSequence", room);
        go.transform.position = new Vector3(50f, 0f, 0f);
        go.SetActive(false);
        CoinSequence sequence = go.AddComponent<CoinSequence>();
        sequence.CoinNumber = count;
        for (int i = 0; i < count; i++)
        {
            TestWorld.Child("Coin" + i, go.transform).AddComponent<CoinInstantiate>().transform.localPosition = new Vector3(i, 0f, 0f);
        }
        go.SetActive(true);
        return sequence;
    }

    static void Play(Room room)
    {
        GameController gc = SingletonBehaviour<GameController>.Instance();
        SingletonBehaviour<RoomLoader>.Instance().SetActiveRoom(room);
        gc.SetGameState(GameController.eGameState.PLAYING);
    }

    [Fact]
    public void TapReachesTheActiveRoomAndTheCharacterJumps()
    {
        Start();
        CharacterBase character = BuildCharacter();
        LaserRoom room = TestWorld.BuildRoom<LaserRoom>(16);
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        room.m_isTouchAvailable = true;
        Play(room);

        InputFeed.Tap(480f, 320f);
        FrameLoop.Step();

        Assert.True(character.CRigidbody.velocity.y > 0f);
    }

    [Fact]
    public void TapIsIgnoredWhileTheGameIsNotPlaying()
    {
        Start();
        CharacterBase character = BuildCharacter();
        LaserRoom room = TestWorld.BuildRoom<LaserRoom>(16);
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        room.m_isTouchAvailable = true;
        SingletonBehaviour<RoomLoader>.Instance().SetActiveRoom(room);
        SingletonBehaviour<GameController>.Instance().SetGameState(GameController.eGameState.INIT);

        InputFeed.Tap(480f, 320f);
        FrameLoop.Step();

        Assert.False(character.CRigidbody.velocity.y > 0f);
    }

    [Fact]
    public void FlyingRoomTapFlapsAgainAfterTheWingsFirstFlap()
    {
        Start();
        LoadInfoScreen();
        CharacterBase character = BuildCharacter();
        RoomBase room = TestWorld.BuildRoom<RoomBase>(4);
        GameObject trigger = AddTrigger(TestWorld.Child("TriggerToFly", room.transform));
        trigger.AddComponent<TriggerToFly>();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        Play(room);

        TestWorld.Meet(trigger, character);
        FrameLoop.Run(1f);
        Assert.True(character.CRigidbody.velocity.y < 0f);

        InputFeed.Tap(480f, 320f);
        FrameLoop.Step();
        FrameLoop.Step();

        Assert.Equal(CharacterBase.eCharacterState.STATE_FLAPPING, character.GetState());
        Assert.True(character.CRigidbody.velocity.y > 0f);
    }

    [Fact]
    public void UmbrellaRoomFallsFastWhileHeldAndSlowOnRelease()
    {
        Start();
        CharacterBase character = BuildCharacter();
        UmbrellaRoom room = TestWorld.BuildRoom<UmbrellaRoom>(1);
        TriggerToFall trigger = new GameObject("TriggerToFall").AddComponent<TriggerToFall>();
        TestWorld.SetField(room, "m_triggerToFall", trigger);
        TestWorld.SetField(room, "m_ratioSpeedFall", 2f);
        FrameLoop.Step();
        trigger.CanSlowFall = true;
        character.StartFall(3f);
        Play(room);
        float slow = character.CRigidbody.velocity.y;

        InputFeed.Press(480f, 320f);
        FrameLoop.Step();
        Assert.True(character.CRigidbody.velocity.y < slow);

        InputFeed.Release();
        FrameLoop.Step();
        FrameLoop.Step();
        Assert.Equal(slow, character.CRigidbody.velocity.y, 2);
    }

    [Fact]
    public void LeavingARoomMarksItPassedAndKeepsIt()
    {
        Start();
        BuildCharacter();
        SingletonBehaviour<RoomOrderLogic>.Instance().Init();
        KitchenRoom room = TestWorld.BuildRoom<KitchenRoom>(12);
        FrameLoop.Step();
        Play(room);

        room.OnExitRoom();

        Assert.True(Singleton<RoomManager>.Instance().GetRoomInfo(12).IsPassed);
        Assert.Equal(1, PlayerPrefsX.GetInt("_RoomInfo_12_IsPlayed_", 0));
    }

    [Fact]
    public void EnteringARoomReachesGameControllerAndRoomOrder()
    {
        Start();
        CharacterBase character = BuildCharacter();
        SingletonBehaviour<RoomOrderLogic>.Instance().Init();
        RoomBase room = TestWorld.BuildRoom<BeeHiveRoom>(12);
        TestWorld.BuildTransformRoom(room.transform);
        GameObject trigger = AddTrigger(TestWorld.Child("TriggerEnterRoom", room.transform));
        trigger.AddComponent<TriggerEnterRoom>();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        SingletonBehaviour<GameController>.Instance().SetGameState(GameController.eGameState.PLAYING);

        TestWorld.Meet(trigger, character);
        FrameLoop.Run(1f);

        Assert.Same(room, SingletonBehaviour<GameController>.Instance().GetActiveRoom());
        Assert.Equal(1, SingletonBehaviour<GameController>.Instance().GetEnteredRoom());
        Assert.Equal(1, PlayerPrefsX.GetInt("_RoomOrder_12_SpawnedCount_", 0));
        Assert.Equal(1, Singleton<RoomManager>.Instance().GetRoomInfo(12).PlayedCount);
    }

    [Fact]
    public void UnlockedRoomsComeFromTheCloudRestoreKeys()
    {
        Start();
        Assert.False(Singleton<RoomManager>.Instance().IsUnlocked(5));

        PlayerPrefsX.SetInt("UnlockedRoom_5", 1);
        PlayerPrefsX.SetLong("LevelRoom_5", 3);
        Singleton<RoomManager>.Instance().Init();

        Assert.True(Singleton<RoomManager>.Instance().IsUnlocked(5));
        Assert.Equal(3, Singleton<RoomManager>.Instance().GetRoomInfo(5).RoomLevel);
        Assert.Contains(Singleton<RoomManager>.Instance().GetRoomInfo(5), Singleton<RoomManager>.Instance().GetCurRoomList());
    }

    [Fact]
    public void InitialRoomsPauseTheTutorialOnceAllArePassed()
    {
        Start();
        RoomManager rm = Singleton<RoomManager>.Instance();
        Assert.False(rm.IsPausedInitRooms());

        foreach (RoomManager.RoomInfo info in rm.GetRoomList())
        {
            if (rm.IsInitUnlocked(info.m_index))
            {
                info.IsPassed = true;
            }
        }

        Assert.True(rm.IsPausedInitRooms());
    }

    [Fact]
    public void NextRoomIsTheOneRoomOrderLogicPicks()
    {
        Start();
        // a room just unlocked is RoomOrderLogic's next pick
        SingletonBehaviour<RoomOrderLogic>.Instance().PushFrontNewUnlockedRoom(12);
        RoomLoader loader = LoadMainRoom();

        loader.LoadNextRoom();
        FrameLoop.Run(0.5f);

        Assert.Equal(12, loader.GetNextRoom().GetRoomID());
        Assert.Equal("KitchenRoom", ((RoomBase)loader.GetNextRoom()).GetRoomInfo().m_prefabName);
    }

    [Fact]
    public void TutorialRoomComesFirstWhileTheTutorialAsksForIt()
    {
        Start();
        TutorialManager tutorial = SingletonBehaviour<TutorialManager>.Instance();
        tutorial.SetTutorialFinished(TutorialManager.eEventSequence.MAKE_A_MINION, true);
        SingletonBehaviour<RoomOrderLogic>.Instance().PushFrontNewUnlockedRoom(12);
        RoomLoader loader = LoadMainRoom();

        loader.LoadNextRoom();
        FrameLoop.Run(0.5f);
        Assert.Equal(RoomManager.TUTORIAL_ROOM_ID, loader.GetNextRoom().GetRoomID());

        // once the tutorial has unlocked a new room, RoomOrderLogic picks again
        tutorial.SetTutorialFinished(TutorialManager.eEventSequence.UNLOCK_NEW_ROOM, true);
        loader.Reload();
        FrameLoop.Run(0.5f);
        Assert.Equal(12, loader.GetNextRoom().GetRoomID());
    }

    [Fact]
    public void KillerInTheRoomKillsTheCharacterAndTheRoomTakesItsBody()
    {
        Start();
        LoadInfoScreen();
        CharacterBase character = BuildCharacter();
        SpikeBallRoom room = BuildSpikeBallRoom();
        GameObject spikeBall = AddTrigger(TestWorld.Child("SpikeBall", room.transform));
        spikeBall.AddComponent<Killer>();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        Play(room);
        SwingInTheWeb(room, character);

        TestWorld.Meet(spikeBall, character);

        Assert.True(character.IsDead());
        // the web room turns the body over (its KilledTheCharacter)
        Assert.Equal(270f, character.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void SpikeBallRoomTapSwitchesTheCharacterToTheOtherSide()
    {
        Start();
        LoadInfoScreen();
        CharacterBase character = BuildCharacter();
        SpikeBallRoom room = BuildSpikeBallRoom();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        Play(room);
        SwingInTheWeb(room, character);
        Assert.Equal(11.5f, character.transform.position.x, 3);

        InputFeed.Tap(480f, 320f);
        FrameLoop.Step();

        Assert.Equal(8.5f, character.transform.position.x, 3);
        Assert.True(character.transform.localScale.x < 0f);
    }

    [Fact]
    public void ZiplineTourRoomTapSwitchesTheCharacterToTheNextLane()
    {
        Start();
        CharacterBase character = BuildCharacter();
        ZiplineHook hook = BuildHook(character);
        ZiplineTourRoom room = BuildZiplineTourRoom();
        FrameLoop.Step();
        Play(room);
        room.OnEnterRoomLoad();
        FrameLoop.Step();
        Zipline top = room.GetComponentsInChildren<Zipline>()[0];
        top.AttachHook(hook, 5f);
        FrameLoop.Step();
        Assert.True(hook.IsLockedToZipline());

        InputFeed.Tap(480f, 320f);
        FrameLoop.Step();

        Assert.False(hook.IsLockedToZipline());
        Assert.Null(character.transform.parent);
        Assert.Same(character.transform, hook.transform.parent);
        Assert.Equal(CharacterBase.eCharacterState.STATE_FALL, character.GetState());
    }

    [Fact]
    public void CoinPickupsCountAndTheLastOfAGroupCompletesIt()
    {
        Start();
        Singleton<UserData>.Instance().Init();
        CharacterBase character = BuildCharacter();
        KitchenRoom room = TestWorld.BuildRoom<KitchenRoom>(12);
        CoinSequence group = BuildCoinSequence(room.transform, 2);
        FrameLoop.Step();
        Play(room);
        room.OnEnterRoomLoad();
        int completed = 0;
        Singleton<PlayerEventMgr>.Instance().onSendEvent += e => completed += e.pe == RoDPlayerEvent.PE_COINSEQUENCE ? 1 : 0;
        Coin[] coins = group.GetComponentsInChildren<Coin>();
        Assert.Equal(2, coins.Length);

        TestWorld.Meet(coins[0].gameObject, character);
        Assert.Equal(1, Helper.GetCoinInGame());
        Assert.Equal(0, completed);
        Assert.False(coins[0].gameObject.activeSelf);

        TestWorld.Meet(coins[1].gameObject, character);
        Assert.Equal(2, Helper.GetCoinInGame());
        Assert.Equal(2, Helper.GetGoldCoinsInGame());
        Assert.Equal(1, completed);
    }
}
