using System.Reflection;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Rooms on the stand-in's frame loop: the touch dispatch to the active room, entering and leaving
// rooms, the next room's choice, and the room table kept in PlayerPrefsX. Each test builds what a
// scene or a room prefab would hold (the main camera, the character, the room objects).
public class RoomTests
{
    static void SetField(object target, string name, object value)
    {
        FieldInfo field = null;
        for (System.Type t = target.GetType(); t != null && field == null; t = t.BaseType)
        {
            field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
        }
        field.SetValue(target, value);
    }

    static GameObject Vfx(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static void Start()
    {
        FrameLoop.Reset();
        PlayerPrefs.DeleteAll();
        Singleton<RoomManager>.Instance().Init();

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<AudioSource>();

        foreach (string path in new[] { "VFX/againjump", "VFX/vfx_swimdown" })
        {
            Resources.Provide(path, Vfx(path));
        }
        SingletonBehaviour<GameController>.Instance().Init();
    }

    static CharacterBase BuildCharacter(int id = 101)
    {
        GameObject go = new GameObject("Proto");
        go.AddComponent<SkeletonAnimation>();
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 2f;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<AudioSource>();

        GameObject bodyCollider = new GameObject("Body");
        bodyCollider.tag = "Player";
        bodyCollider.transform.SetParent(go.transform);
        bodyCollider.AddComponent<BoxCollider2D>();

        CharacterBase character = go.AddComponent<CharacterBase>();
        character.m_characterIndex = id;
        SingletonBehaviour<GameController>.Instance().SetCharacter(character);
        return character;
    }

    static T BuildRoom<T>(int roomID) where T : RoomBase
    {
        GameObject go = new GameObject(typeof(T).Name);
        T room = go.AddComponent<T>();
        room.SetRoomID(roomID);
        room.SetRoomInfo(Singleton<RoomManager>.Instance().GetRoomInfo(roomID));
        room.SetDifficultyCurveData(new DifficultyCurve.Data());
        return room;
    }

    // the door every room holds as its child "TransformRoom"
    static TransformRoom BuildTransformRoom(Transform parent)
    {
        GameObject go = new GameObject("TransformRoom");
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        TransformRoom door = go.AddComponent<TransformRoom>();
        door.door = new GameObject("door").AddComponent<Animator>();
        door.doorBack = new GameObject("doorBack").AddComponent<Animator>();
        door.markLight = new GameObject("markLight").AddComponent<tk2dSprite>();
        door.lightBottom = new GameObject("lightBottom").AddComponent<tk2dSprite>();
        door.lightSide = new GameObject("lightSide").AddComponent<tk2dSprite>();
        door.reviveAnim = new GameObject("reviveAnim").AddComponent<Animator>();
        go.SetActive(true);
        return door;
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
        LaserRoom room = BuildRoom<LaserRoom>(16);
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
        LaserRoom room = BuildRoom<LaserRoom>(16);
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
    public void UmbrellaRoomFallsFastWhileHeldAndSlowOnRelease()
    {
        Start();
        CharacterBase character = BuildCharacter();
        UmbrellaRoom room = BuildRoom<UmbrellaRoom>(1);
        TriggerToFall trigger = new GameObject("TriggerToFall").AddComponent<TriggerToFall>();
        SetField(room, "m_triggerToFall", trigger);
        SetField(room, "m_ratioSpeedFall", 2f);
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
        KitchenRoom room = BuildRoom<KitchenRoom>(12);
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
        RoomBase room = BuildRoom<BeeHiveRoom>(12);
        BuildTransformRoom(room.transform);
        GameObject trigger = new GameObject("TriggerEnterRoom");
        trigger.transform.SetParent(room.transform);
        trigger.AddComponent<BoxCollider2D>();
        trigger.AddComponent<TriggerEnterRoom>();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        SingletonBehaviour<GameController>.Instance().SetGameState(GameController.eGameState.PLAYING);

        trigger.SendMessage("OnTriggerEnter2D", character.CCollider);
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
}
