// The prefabs of the rooms: the main room, the door between rooms, the transition and reward rooms,
// and a room for each row of RoomManager's table. A room's floor is on the layer Floor with its top at
// y 0 and runs from the room's origin (where RoomLoader puts the door) to its m_nextRoomPosition; the
// run's triggers stand across it, the dead line below it.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class RoomPrefabs
{
    const int kFloorLayer = 8;

    public static void Provide()
    {
        Provide(MainRoom());
        Provide(Door().gameObject);
        Provide(TransitionRoom());
        Provide(RewardRoom());
        Provide(LaserRoom());
        Provide(KitchenRoom());
        Provide(BeeHiveRoom());
        Provide(SlimeRoom());
        Provide(ChaseRoom());
        Provide(BirdPoopRoom());
        Provide(BarrelRoom());
        Provide(GhostRoom());
        Provide(IceRoom());
        Provide(SneezeRoom());
        Provide(GravityRoom());
        Provide(GiantRoom());
        Provide(UmbrellaRoom());
        Provide(SpikeBallRoom());
        Provide(FishTank());
        Provide(UnderwaterCave());
        Provide(BasementArtCollection());
        Provide(BoxingRing());
        Provide(CircusRoom());
        Provide(ZiplineTourRoom());
        Provide(MineCartRoom());
        Provide(HolidayHut());
    }

    // the rooms of the run are kept inactive until RoomLoader places them: their scripts wake with
    // the run's character there
    static void Provide(GameObject room)
    {
        if (room.name != "MainRoom")
        {
            room.SetActive(false);
        }
        Resources.Provide("Rooms/" + room.name, room);
    }

    // ---- shared builders ----

    // a child with a box collider; (x, y) its centre
    static GameObject Box(GameObject parent, string name, float x, float y, float width, float height, bool trigger)
    {
        GameObject go = Prefab.Child(parent, name, x, y);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    // a floor to run on: its top at y, from x to x + length
    static GameObject Floor(GameObject parent, float x, float length, float y = 0f, string name = "Floor")
    {
        GameObject floor = Box(parent, name, x + length / 2f, y - 0.5f, length, 1f, false);
        floor.layer = kFloorLayer;
        return floor;
    }

    // a trigger standing across the room at x
    static T Gate<T>(GameObject room, float x) where T : Component
    {
        return Box(room, typeof(T).Name, x, 5f, 0.5f, 20f, true).AddComponent<T>();
    }

    // a hazard or prop: a trigger box with its component
    static T Part<T>(GameObject parent, string name, float x, float y, float width = 1f, float height = 1f) where T : Component
    {
        return Box(parent, name, x, y, width, height, true).AddComponent<T>();
    }

    static T Killer<T>(GameObject parent, string name, float x, float y, float width, float height, CharacterBase.eCharacterDeathCause cause) where T : Killer
    {
        T killer = Part<T>(parent, name, x, y, width, height);
        Prefab.Set(killer, "deathCause", cause);
        return killer;
    }

    // a part a room copies (a laser, a bird, a fist...), kept out of the scene
    static GameObject Piece(string name)
    {
        return Prefab.Root(name);
    }

    // a part a room copies that kills on contact
    static T Hazard<T>(string name, float width, float height, CharacterBase.eCharacterDeathCause cause) where T : Killer
    {
        GameObject go = Piece(name);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
        T killer = go.AddComponent<T>();
        Prefab.Set(killer, "deathCause", cause);
        return killer;
    }

    static GameObject Vfx(string name)
    {
        GameObject vfx = Piece(name);
        vfx.AddComponent<ParticleSystem>();
        vfx.AddComponent<MeshRenderer>();
        return vfx;
    }

    // a child for each named field: the field's object, transform or component
    static void Children(Component target, params string[] fields)
    {
        foreach (string field in fields)
        {
            System.Type type = null;
            for (System.Type t = target.GetType(); type == null && t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo info = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                type = info != null ? info.FieldType : null;
            }
            GameObject child = Prefab.Child(target.gameObject, field);
            Prefab.Set(target, field, type == typeof(GameObject) ? child : type == typeof(Transform) ? (object)child.transform : child.AddComponent(type));
        }
    }

    // an inspector array of structs, each given as field, value pairs
    static T[] Structs<T>(params object[][] items) where T : struct
    {
        T[] array = new T[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            object boxed = array[i];
            for (int j = 0; j < items[i].Length; j += 2)
            {
                Prefab.Set(boxed, (string)items[i][j], items[i][j + 1]);
            }
            array[i] = (T)boxed;
        }
        return array;
    }

    static T Named<T>(GameObject parent, string name, float x = 0f, float y = 0f) where T : Component
    {
        return Prefab.Child(parent, name, x, y).AddComponent<T>();
    }

    // a room of the run: its script, the floor, the run's triggers, the next room's start, camera
    // bounds and coins on the way; the action zone is between x 6 and length - 6
    static T Room<T>(string name, float length = 30f) where T : Room
    {
        GameObject go = Prefab.Root(name);
        go.AddComponent<AudioSource>();
        T room = go.AddComponent<T>();
        Floor(go, 0f, length);
        Gate<TriggerEnterRoom>(go, 1.5f);
        Transform zoneIn = Gate<TriggerEnterActionZone>(go, 6f).transform;
        Transform zoneEnd = Gate<TriggerExitActionZone>(go, length - 6f).transform;
        Gate<TriggerExitRoom>(go, length - 1f);
        Gate<TriggerToLoadNextRoom>(go, length - 3f);
        Box(go, "DeadLine", length / 2f, -10f, length + 20f, 1f, true).AddComponent<DeadLineTrigger>();
        Layout(room, length);
        Coins(go, 3f, 1f);
        if (room is RoomBase)
        {
            Prefab.Set(room, "m_colliderActionZoneIn", zoneIn);
            Prefab.Set(room, "m_colliderActionZoneEnd", zoneEnd);
        }
        return room;
    }

    static void Layout(Room room, float length)
    {
        Prefab.Set(room, "m_nextRoomPosition", Prefab.Child(room.gameObject, "NextRoomPosition", length, 0f).transform);
        Prefab.Set(room, "m_cameraMinPosition", Prefab.Child(room.gameObject, "CameraMin", 0f, -2f).transform);
        Prefab.Set(room, "m_cameraMaxPosition", Prefab.Child(room.gameObject, "CameraMax", length, 8f).transform);
    }

    // a group of coins in a row
    static CoinSequence Coins(GameObject room, float x, float y, int count = 3)
    {
        GameObject go = Prefab.Child(room, "CoinSequence", x, y);
        CoinSequence sequence = go.AddComponent<CoinSequence>();
        sequence.CoinNumber = count;
        for (int i = 0; i < count; i++)
        {
            Named<CoinInstantiate>(go, "Coin" + i, i, 0f);
        }
        return sequence;
    }

    // ---- the main room, the door, the transition and reward rooms ----

    // the main room: the character waits in the capsule on its bottom (not a floor, so it does not
    // run) until the play button throws it out onto the floor
    static GameObject MainRoom()
    {
        GameObject go = Prefab.Root("MainRoom");
        MainRoom room = go.AddComponent<MainRoom>();
        // the tutorial's wake-up and random-character lessons, which TutorialChecker finds on the room
        go.AddComponent<TutorialWakeUpCharacter>();
        go.AddComponent<TutorialRandomCharacter>();
        Floor(go, -10f, 30f);
        Layout(room, 20f);
        Box(go, "DeadLine", 5f, -10f, 40f, 1f, true).AddComponent<DeadLineTrigger>();
        Prefab.Set(room, "m_characterSpawnPosition", Prefab.Child(go, "SpawnPoint", 0f, 2f).transform);
        Prefab.Set(room, "m_suckPoint", Prefab.Child(go, "SuckPoint", 0f, 0.5f).transform);
        Prefab.Set(room, "m_roomGalleryPosition", Prefab.Child(go, "RoomGalleryPosition", -30f, 3f).transform);
        Prefab.Set(room, "m_scientist", Named<SkeletonAnimation>(go, "Scientist", -4f, 0f));
        Prefab.Set(room, "m_cake", Prefab.Child(go, "Cake", 3f, 0f));
        Prefab.Set(room, "m_missionInfo", Prefab.Child(go, "MissionInfo", -6f, 4f));
        go.transform.Find("Cake").gameObject.SetActive(false);
        go.transform.Find("MissionInfo").gameObject.SetActive(false);

        GameObject capsule = Named<MainCapsule>(go, "MainCapsule").gameObject;
        Named<SpriteRenderer>(capsule, "cylinder_glass1");
        Named<SpriteRenderer>(capsule, "cylinder_glass2");
        Box(capsule, "CapsuleBottom", 0f, 0.8f, 2f, 0.4f, false).AddComponent<SkeletonAnimation>();
        Prefab.Set(room, "m_capsule", capsule.GetComponent<MainCapsule>());

        CharStage stage = Named<CharStage>(go, "CharStage", 0f, 2f);
        GameObject stageTube = Object.Instantiate(Resources.Load(UICharTube.CHAR_TUBE_SRC_PATH), stage.transform) as GameObject;
        stageTube.name = "StageTube";
        Prefab.Set(stage, "m_stageTube", stageTube.GetComponent<UICharTube>());
        // the carousel behind the stage, a canvas seen by the main camera: its tubes are tapped and its
        // strip and tubes swiped through that camera
        CharsScroll scroll = Named<CharsScroll>(go, "CharsScroll", 0f, -0.5f);
        scroll.gameObject.AddComponent<Canvas>();
        scroll.gameObject.AddComponent<RenderOnMainCamera>();
        // the tubes beyond the strip are clipped, as the carousel's mask does
        Prefab.Place(scroll.gameObject, 0f, -0.5f, 6f, 5f).gameObject.AddComponent<RectMask2D>();
        Prefab.Place(Prefab.Child(scroll.gameObject, "Strip"), 0f, 0.5f, 6f, 3f).gameObject.AddComponent<Image>();
        scroll.m_charStage = stage;
        Prefab.Set(scroll, "m_content", Prefab.Child(scroll.gameObject, "Content").transform);
        room.m_charsScroll = scroll;
        room.charStage = stage;

        CharInfo info = Named<CharInfo>(go, "CharInfo");
        info.m_switchButton = Prefab.Button(info.gameObject, "BtnSwitch", 640f, 900f, 100f, 80f, room.OnUnlockMissionInfo).gameObject;
        info.m_spotLight = SpotLight(info.gameObject);
        info.m_missionSpotLight = SpotLight(info.gameObject, "MissionSpotLight");
        GameObject cooldown = Prefab.Child(info.gameObject, "CooldownInfo");
        cooldown.SetActive(false);
        info.m_cooldownInfo = cooldown.AddComponent<CooldownInfo>();
        info.m_cooldownInfo.m_Button = Prefab.Button(cooldown, "BtnWakeup", 360f, 800f, 200f, 80f, null);
        info.m_cooldownInfo.m_spotLight = SpotLight(cooldown);
        room.m_charInfoPanel = info;

        room.RoomGallery = Named<RoomGallery>(go, "RoomGallery", -30f, 3f);

        UITVProgressPanel tv = Named<UITVProgressPanel>(go, "UITVProgressPanel", 6f, 5f);
        tv.listContents = new[] { Prefab.Child(tv.gameObject, "Score"), Prefab.Child(tv.gameObject, "Mission") };
        tv.txtInfo = Prefab.Text(tv.listContents[0], "TxtInfo");
        tv.progress = Bar(tv.listContents[0], "Progress");
        tv.txtMissionInfo = Prefab.Text(tv.listContents[1], "TxtMissionInfo");
        tv.txtMissionGold = Prefab.Text(tv.listContents[1], "TxtMissionGold");
        tv.txtMissionProgress = Bar(tv.listContents[1], "MissionProgress");
        Prefab.Set(room, "m_tvProgress", tv);
        Named<SkeletonAnimation>(go, "HalloweenBlackSpider", -8f, 6f).gameObject.AddComponent<HalloweenBlackSpider>();
        Named<ChangeArtStyle>(go, "ChangeArtStyle");
        return go;
    }

    // the tutorial's spot light, shown when it points at a button
    static SpotLightUIAnim SpotLight(GameObject parent, string name = "SpotLight")
    {
        SpotLightUIAnim light = Named<SpotLightUIAnim>(parent, name);
        light.sprite = light.gameObject.AddComponent<tk2dSlicedSprite>();
        light.gameObject.SetActive(false);
        return light;
    }

    static ProgressBar Bar(GameObject parent, string name)
    {
        ProgressBar bar = Named<ProgressBar>(parent, name);
        Prefab.Set(bar, "m_fill", Prefab.Child(bar.gameObject, "Fill").transform);
        return bar;
    }

    // the door RoomLoader puts at the start of each room: shut while the room loads, open to go on
    static TransformRoom Door(GameObject parent = null)
    {
        GameObject go = parent == null ? Prefab.Root("TransformRoom") : Prefab.Child(parent, "TransformRoom");
        go.SetActive(parent == null);
        TransformRoom door = go.AddComponent<TransformRoom>();
        door.door = Named<Animator>(go, "door");
        door.doorBack = Named<Animator>(go, "doorBack", -1f, 0f);
        door.markLight = Named<tk2dSprite>(go, "markLight", 0f, 3f);
        door.lightBottom = Named<tk2dSprite>(go, "lightBottom");
        door.lightSide = Named<tk2dSprite>(go, "lightSide");
        door.reviveAnim = Named<Animator>(go, "reviveAnim");
        door.reviveVFX = Named<ParticleSystem>(go, "reviveVFX");
        door.blackBG = Named<SpriteRenderer>(go, "blackBG");
        door.textToShow = Prefab.Text(go, "Text");
        // the back door opens as the character comes near
        Gate<TriggerEnterRoom>(go, -3f);
        ReviveFloor floor = Named<ReviveFloor>(go, "ReviveFloor");
        Children(floor, "m_plier", "m_characterPosition");
        go.SetActive(true);
        return door;
    }

    // the speed-up room: a jump onto the treadmill, which holds the character while the TV's
    // pointer climbs, then throws it on into the faster room
    static GameObject TransitionRoom()
    {
        TransitionRoom room = Room<TransitionRoom>("TransitionRoom", 30f);
        GameObject go = room.gameObject;
        // the tutorial's lesson of the speed-up room, which TransitionRoom.OnEnterRoom asks for
        go.AddComponent<TutorialTeachTransitionRoom>();
        Door(go);
        Prefab.Set(Part<RoomAction>(go, "Jump", 9f, 1f, 0.5f, 3f), "m_actionName", "Jump");
        Prefab.Set(Part<RoomAction>(go, "JumpInto", 12f, 2f, 0.5f, 4f), "m_actionName", "JumpInto");
        // where Scatter's coins fly out as the room is entered: before the character at the door, in the view
        room.m_coinSpawn = Prefab.Child(go, "CoinSpawn", 1f, 1f);
        Prefab.Set(room, "m_tvAnimator", Named<Animator>(go, "TV", 14f, 6f));
        Prefab.Set(room, "m_tvBroken", Prefab.Child(go, "TVBroken", 14f, 6f));
        Prefab.Set(room, "m_tvPointerAnimator", Named<Animator>(go, "TVPointer", 14f, 6f));
        Prefab.Set(room, "m_tvVFXAnimator", Named<Animator>(go, "TVVfx", 14f, 6f));
        Prefab.Set(room, "m_tvBannerShadows", new[] { Prefab.Child(go, "Shadow0"), Prefab.Child(go, "Shadow1"), Prefab.Child(go, "Shadow2"), Prefab.Child(go, "Shadow3") });
        Prefab.Set(room, "m_tvText_1", Prefab.Child(go, "TVText1"));
        Prefab.Set(room, "m_tvText_2", Prefab.Child(go, "TVText2"));
        Prefab.Set(room, "m_scientistAnimation", Named<SkeletonAnimation>(go, "Scientist", 18f, 0f));
        Prefab.Set(room, "m_transformDoor", Named<SkeletonAnimation>(go, "TransformDoor", 24f, 0f));
        Prefab.Set(room, "m_treadmillSmokeVFX", Named<ParticleSystem>(go, "TreadmillSmoke", 14f, 0f));
        Prefab.Set(room, "m_treadmillFireVFX", Named<ParticleSystem>(go, "TreadmillFire", 14f, 0f));
        Prefab.Set(room, "m_soundTreadmillPlayer", Named<AudioSource>(go, "TreadmillSound"));
        Prefab.Set(room, "m_soundTreadmillEnd", new AudioClip[3]);
        Prefab.Set(room, "jumpFX", Named<ParticleSystem>(go, "JumpFX"));
        Prefab.Set(room, "explodeFX", Named<ParticleSystem>(go, "ExplodeFX", 14f, 6f));
        Named<MoveBaseCharacter>(go, "Monster", 20f, 0.5f);
        Coins(go, 20f, 1f);
        Part<TriggerToCameraMotionSimple>(go, "TriggerToCameraMotionSimple", 11f, 5f, 0.5f, 20f);
        Prefab.Set(Named<AniPlayerBaseDistance>(go, "AniPlayerBaseDistance", 18f, 0f), "m_animationName", "scientist_crazy_idle");
        Prefab.Set(Part<PlayerEvent>(go, "PlayerEvent", 25f, 5f, 0.5f, 20f), "pe", RoDPlayerEvent.PE_SPEEDUPGAME);
        Named<VFXFireworks>(go, "VFXFireworks", 20f, 6f);
        Named<SpriteRenderer>(go, "Dark", 14f, 4f).gameObject.AddComponent<FadeInOut>();
        return go;
    }

    // after a speed-up: coins and nothing else
    static GameObject RewardRoom()
    {
        GameObject go = Room<RewardRoom>("RewardRoom").gameObject;
        Coins(go, 8f, 0.5f, 5);
        Coins(go, 16f, 2f, 5);
        return go;
    }

    // ---- the rooms of the table ----

    // the tutorial's room: the tap jumps once TriggerStartJump is passed, over lasers at the feet
    static GameObject LaserRoom()
    {
        LaserRoom room = Room<LaserRoom>("LaserRoom");
        GameObject go = room.gameObject;
        Part<TriggerStartJump>(go, "TriggerStartJump", 2f, 5f, 0.5f, 20f);
        GameObject laser = Hazard<KillerLaser>("Laser", 0.3f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_LASER).gameObject;
        laser.AddComponent<Animator>();
        LaserSingleStatic single = Named<LaserSingleStatic>(go, "LaserSingleStatic", 16f, 0f);
        single.m_laser = laser;
        Prefab.Set(single, "m_heightPresetInfo", Structs<LaserSingleStatic.HeightPresetInfo>(new object[] { "m_ratio", 1, "m_height", 0.5f }));
        Coins(go, 15f, 3f);

        // the harder lasers: one of them in the middle of the room
        LaserSingleStatic2 static2 = Laser<LaserSingleStatic2>(laser);
        Prefab.Set(static2, "m_presetInfo", Structs<LaserSingleStatic2.PresetInfo>(new object[] { "m_ratio", 1, "m_height", 0.5f, "m_count", 1, "m_activeOnStart", "y" }));
        LaserSingleMoving moving = Laser<LaserSingleMoving>(laser);
        Prefab.Set(moving, "m_presetInfo", Structs<LaserSingleMoving.MovePresetInfo>(new object[] { "m_ratio", 1, "m_height", 0.5f, "m_distance", 1f, "m_speed", 1f }));
        LaserDualMoving dual = Laser<LaserDualMoving>(laser);
        Prefab.Set(dual, "m_presetInfo", Structs<LaserDualMoving.MovePresetInfo>(new object[] { "m_ratio", 1, "m_offsetY", 0.5f, "m_interval", 3f, "m_distance", 1f, "m_speed", 1f }));
        LaserDualMoving2 dual2 = Laser<LaserDualMoving2>(laser);
        Prefab.Set(dual2, "m_presetInfo", Structs<LaserDualMoving2.PresetInfo>(new object[] { "m_ratio", 1, "m_height", 0.5f, "m_count1", 1, "m_interval", 3f, "m_count2", 1, "m_offsetY2", 4f, "m_distance", 1f, "m_speed", 1f }));
        LaserDualStaticWide wide = Laser<LaserDualStaticWide>(laser);
        Prefab.Set(wide, "m_gapPresetInfo", Structs<LaserDualStaticWide.GapPresetInfo>(new object[] { "m_ratio", 1, "m_height", 0.5f, "m_interval", 4f }));
        LaserRowOfStatic row = Laser<LaserRowOfStatic>(laser);
        Prefab.Set(row, "m_presetInfo", Structs<LaserRowOfStatic.PresetInfo>(new object[] { "m_ratio", 1, "m_height", 0.5f, "m_count1", 1, "m_interval", 3f, "m_count2", 0 }));
        GameObject vehicle = Piece("LaserVehicle");
        vehicle.AddComponent<BoxCollider2D>().size = new Vector2(2f, 0.4f);
        vehicle.AddComponent<Rigidbody2D>().isKinematic = true;
        Prefab.Set(vehicle.AddComponent<LaserVehicle>(), "m_laser", Prefab.Child(vehicle, "Laser", 0f, 3f).transform);
        Prefab.Set(room, "m_mediumDifficulty", Hazards<HazardCreaterSingle>(go, 16f, static2.gameObject, moving.gameObject, dual.gameObject));
        Prefab.Set(room, "m_hardDifficulty", Hazards<HazardCreaterAll>(go, 16f, dual2.gameObject, wide.gameObject, row.gameObject, vehicle));
        return go;
    }

    // a laser fixture the room copies, firing the given beam
    static T Laser<T>(GameObject beam) where T : Component
    {
        T fixture = Piece(typeof(T).Name).AddComponent<T>();
        Prefab.Set(fixture, "m_laser", beam);
        return fixture;
    }

    // tap to jump over the robots the hazard creator puts in the kitchen
    static GameObject KitchenRoom()
    {
        KitchenRoom room = Room<KitchenRoom>("KitchenRoom");
        GameObject go = room.gameObject;
        GameObject robot = Hazard<Killer>("Robot", 1f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DEFAULT).gameObject;
        Prefab.Set(room, "m_easyDifficulty", Hazards<HazardCreaterSingle>(go, 16f, robot));
        Prefab.Set(room, "m_mediumDifficulty", Hazards<HazardCreaterMultiReproducible>(go, 14f, robot));
        Prefab.Set(room, "m_hardDifficulty", Hazards<HazardCreaterSingleNest>(go, 14f, robot));
        TriggerToPlayAniCommon signboard = Part<TriggerToPlayAniCommon>(go, "Signboard", 10f, 3f);
        Prefab.Set(signboard, "m_animator", Named<Animator>(go, "SignboardArt", 10f, 3f));
        Prefab.Set(signboard, "m_tagAndAnimationName", Pairs(Pair("Player", "SignBoardDrop")));
        Coins(go, 13f, 3f);
        go.AddComponent<DefaultRatioParameters>();
        Prefab.Set(go.AddComponent<PolicyCreateHazardRepeatCount>(), "m_targetDifficulties", new eDifficulty[0]);
        Prefab.Set(go.AddComponent<PolicyCreateHazardIndexNoHazard>(), "m_targetDifficulties", new eDifficulty[0]);
        Named<RandomCreateCoinBetweenHazard>(go, "RandomCreateCoinBetweenHazard");
        Prefab.Set(Named<DynamicGenerator>(go, "DynamicGenerator", 20f, 3f), "m_prefab", Piece("Steam"));
        Prefab.Set(Named<DelayInstantiatePrefab>(go, "DelayInstantiatePrefab", 22f, 3f), "m_prefabs", new[] { Piece("Pan") });
        InstantiateInterval interval = Named<InstantiateInterval>(go, "InstantiateInterval", 24f, 4f);
        Prefab.Set(interval, "m_thingsPrefab", new[] { Piece("Plate") });
        Prefab.Set(interval, "m_intervalTime", new MinMax(2f, 3f));
        RandomDeactivate deactivate = Named<RandomDeactivate>(go, "RandomDeactivate", 18f, 4f);
        deactivate.obj1 = Prefab.Child(deactivate.gameObject, "Cup");
        deactivate.obj2 = Prefab.Child(deactivate.gameObject, "Bowl");
        Animator oven = Named<Animator>(go, "Oven", 20f, 1f);
        Prefab.Set(Part<TriggerToPlayAnimationDelayTime>(go, "TriggerToPlayAnimationDelayTime", 18f, 5f, 0.5f, 20f), "m_animator", oven);
        Prefab.Set(go.transform.Find("TriggerToPlayAnimationDelayTime").GetComponent<TriggerToPlayAnimationDelayTime>(), "m_timeDelay", new MinMax(0.1f, 0.5f));
        // the oven and the cook play their animation for the character that passes
        TriggerToPlayAni ovenTrigger = Part<TriggerToPlayAni>(oven.gameObject, "TriggerToPlayAni", 0f, 0f);
        ovenTrigger.gameObject.AddComponent<Animator>();
        Prefab.Set(ovenTrigger, "m_tagAndAnimationName", Pairs(Pair("Player", "Open")));
        TriggerToPlaySkeletonAni cook = Part<TriggerToPlaySkeletonAni>(go, "TriggerToPlaySkeletonAni", 22f, 1f);
        cook.gameObject.AddComponent<SkeletonAnimation>();
        object items = new SkeletonAnimationsTags();
        Prefab.Set(items, "m_items", new[] { new SkeletonAnimationsTags.Item { m_tag = "Player", m_animationName = "Surprise" } });
        Prefab.Set(cook, "m_tagAndAnimationName", items);
        TriggerToToggleActive toggle = Part<TriggerToToggleActive>(go, "TriggerToToggleActive", 24f, 5f, 0.5f, 20f);
        Prefab.Set(toggle, "m_target", Prefab.Child(go, "Light", 24f, 6f));
        Prefab.Set(toggle, "m_animator", oven);
        Prefab.Set(toggle, "m_headOutsideSprite", Named<tk2dSprite>(toggle.gameObject, "HeadOutside"));
        Prefab.Set(toggle, "m_headInsideSprite", Named<tk2dSprite>(toggle.gameObject, "HeadInside"));
        AudioSource radio = Named<AudioSource>(go, "Radio", 16f, 3f);
        Part<TriggerToPlayAudio>(radio.gameObject, "TriggerToPlayAudio", 0f, 0f);
        Prefab.Set(Part<TriggerToStopAudio>(go, "TriggerToStopAudio", 23f, 5f, 0.5f, 20f), "m_stopAudioTarget", radio);
        return go;
    }

    // a tag and what it names, as the inspector sets them
    static ValuePair Pair(string key, string value)
    {
        object pair = new ValuePair();
        Prefab.Set(pair, "m_key", key);
        Prefab.Set(pair, "m_value", value);
        return (ValuePair)pair;
    }

    static ValuePairs Pairs(params ValuePair[] items)
    {
        object pairs = new ValuePairs();
        Prefab.Set(pairs, "pairs", items);
        return (ValuePairs)pairs;
    }

    // a difficulty whose hazard creator (a copy the room makes) picks among the given parts
    static Difficulty Hazards<T>(GameObject room, float x, params GameObject[] parts) where T : HazardCreater
    {
        GameObject creater = Prefab.Child(room, "HazardCreater", x, 0f);
        creater.SetActive(false);
        creater.AddComponent<T>();
        RatioGameObject[] ratios = new RatioGameObject[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            object ratio = ratios[i];
            Prefab.Set(ratio, "m_ratio", 1);
            Prefab.Set(ratio, "m_target", parts[i]);
            ratios[i] = (RatioGameObject)ratio;
        }
        creater.AddComponent<RatioGameObjects>().Ratios = ratios;
        Difficulty difficulty = new Difficulty();
        difficulty.HazardCreater = creater;
        difficulty.m_distance = new MinMax(4f, 6f);
        return difficulty;
    }

    // tap to jump over the bees
    static GameObject BeeHiveRoom()
    {
        GameObject go = Room<BeeHiveRoom>("BeeHiveRoom").gameObject;
        Bee bee = Killer<Killer>(go, "Bee", 16f, 0.5f, 0.8f, 0.8f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE).gameObject.AddComponent<Bee>();
        Prefab.Set(bee, "m_left", Named<SkeletonAnimation>(bee.gameObject, "Left"));
        Prefab.Set(bee, "m_right", Named<SkeletonAnimation>(bee.gameObject, "Right"));
        Prefab.Set(bee, "m_warning", Prefab.Child(bee.gameObject, "Warning"));
        BeeSettings settings = Named<BeeSettings>(go, "BeeSettings", 22f, 0.5f);
        Moving2D moving = Killer<Killer>(settings.gameObject, "Bee", 0f, 0f, 0.8f, 0.8f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE).gameObject.AddComponent<Moving2D>();
        Prefab.Set(settings, "m_moving", moving);
        Coins(go, 11f, 3f);
        BeeQueen queen = Killer<Killer>(settings.gameObject, "BeeQueen", 0f, 1f, 1f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE).gameObject.AddComponent<BeeQueen>();
        Children(queen, "m_artLeft", "m_artRight", "m_warning");
        // a bee too, which hands the befriend skill's effects on to the queen
        queen.gameObject.AddComponent<Bee>();
        Named<UpdateFaceDirection>(settings.gameObject, "FaceDirection");
        DeathEffectBee burst = Named<DeathEffectBee>(go, "DeathEffectBee", 18f, 0.5f);
        Prefab.Set(burst, "m_vfxPrefab", Vfx("BeeBurst"));
        Prefab.Set(Named<VerticalVehicle>(go, "VerticalVehicle", 22f, 0f), "m_room", go.GetComponent<BeeHiveRoom>());
        TweenPositionArc arc = Named<TweenPositionArc>(go, "TweenPositionArc", 18f, 3f);
        Prefab.Set(arc, "m_source", settings.transform);
        Prefab.Set(arc, "m_target", Prefab.Child(go, "ArcTarget", 24f, 3f).transform);
        Prefab.Set(Part<TriggerToAddVFX>(go, "TriggerToAddVFX", 8f, 5f, 0.5f, 20f), "m_vfxPathAndName", "VFX/againjump");
        Prefab.Set(Part<TriggerToAddVFXR>(go, "TriggerToAddVFXR", 9f, 5f, 0.5f, 20f), "m_vfxPathAndName", "VFX/againjump");
        // the VFX each adds for the character, by its tag
        foreach (Component vfx in new Component[] { Part<TriggerToAddVFXToPosition>(go, "TriggerToAddVFXToPosition", 10f, 5f, 0.5f, 20f), Part<TriggerToAddVFXToTarget>(go, "TriggerToAddVFXToTarget", 11f, 5f, 0.5f, 20f) })
        {
            Prefab.Set(vfx.GetComponent<TriggerTargetTagsAndVFXs>(), "m_targetTagsAndVFXs", new[] { Pair("Player", "VFX/againjump") });
        }
        Prefab.Set(Part<TriggerToPlayVFX>(go, "TriggerToPlayVFX", 20f, 5f, 0.5f, 20f), "m_vfx", Vfx("Pollen"));
        return go;
    }

    // a flying room: TriggerToFly gives the wings, a tap flaps between the slime pillars
    static GameObject SlimeRoom()
    {
        GameObject go = Room<RoomBase>("SlimeRoom").gameObject;
        Part<TriggerToFly>(go, "TriggerToFly", 4f, 5f, 0.5f, 20f);
        Part<TriggerToStopFly>(go, "TriggerToStopFly", 24f, 5f, 0.5f, 20f);
        Floor(go, 0f, 30f, 9f, "Ceiling");
        // the pillar growing from the bottom, its killer under it (the slime skill looks two levels up)
        SlimePillar low = Named<SlimePillar>(go, "SlimePillar", 12f, 0f);
        Children(low, "m_down");
        Killer<Killer>(low.transform.Find("m_down").gameObject, "Killer", 0f, 0.5f, 1f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SLIME).gameObject.layer = 19;
        SlimePillarDripper dripper = Killer<Killer>(go, "SlimePillarDripper", 18f, 7.5f, 1f, 3f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SLIME).gameObject.AddComponent<SlimePillarDripper>();
        GameObject drip = Hazard<Killer>("SlimeDrip", 0.4f, 0.4f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SLIME).gameObject;
        drip.AddComponent<SlimeDrip>();
        Prefab.Set(dripper, "m_dripPrefab", drip);
        Prefab.Set(dripper, "m_dripPosition", Prefab.Child(dripper.gameObject, "DripPosition", 0f, -1.5f).transform);
        SlimeEye eye = Named<SlimeEye>(go, "SlimeEye", 15f, 6f);
        Children(eye, "m_retina");
        Prefab.Set(eye, "m_boundaries", eye.gameObject.AddComponent<BoxCollider2D>());
        Coins(go, 14f, 4f);
        // the bubbles' killer, like the pillar's, two levels under it on the layer the slime skill looks on
        SlimePillarBubbles bubbles = Named<SlimePillarBubbles>(go, "SlimePillarBubbles", 21f, 0f);
        GameObject bubble = Prefab.Child(bubbles.gameObject, "Bubble");
        Killer<Killer>(bubble, "Killer", 0f, 0.5f, 1f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SLIME).gameObject.layer = 19;
        Prefab.Set(bubbles, "m_bubbles", new[] { bubble });
        SlimePillarMove pillarMove = Named<SlimePillarMove>(go, "SlimePillarMove", 9f, 0f);
        Children(pillarMove, "m_topObject", "m_bottomObject", "m_up", "m_down");
        SlimePillarMoveByTrigger byTrigger = Part<SlimePillarMoveByTrigger>(go, "SlimePillarMoveByTrigger", 24f, 8f, 1f, 1f);
        Children(byTrigger, "m_topEye", "m_bottomEye");
        SlimeSpit spit = Killer<Killer>(go, "SlimeSpit", 26f, 4f, 0.4f, 0.4f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SLIME).gameObject.AddComponent<SlimeSpit>();
        spit.enabled = false;
        Named<SpriteRenderer>(go, "Parallax", 15f, 4f).gameObject.AddComponent<SetRoomParallaxSortingLayer>();
        Named<SpriteRenderer>(go, "Goo", 12f, 2f).gameObject.AddComponent<SetSortingLayer>();
        Named<SpriteRenderer>(go, "Drops", 18f, 6f).gameObject.AddComponent<SortingLayer>();
        Prefab.Set(Named<SpriteRenderer>(go, "Puddle", 20f, 0f).gameObject.AddComponent<SortingLayerUpdateAccordingToCharacterPos>(), "m_refPos", go.transform.Find("Puddle"));
        Prefab.Set(Named<SpriteRenderer>(go, "Glow", 22f, 4f).gameObject.AddComponent<SetTargetShader>(), "m_targetShader", "Sprites/Default");
        return go;
    }

    // tap to jump; the robot dog wakes behind the character and runs after it to its food
    static GameObject ChaseRoom()
    {
        ChaseRoom room = Room<ChaseRoom>("ChaseRoom", 40f);
        GameObject go = room.gameObject;
        GameObject food = Named<DogFood>(go, "DogFood", 36f, 0.5f).gameObject;
        GameObject icon = Prefab.Child(go, "DogFoodIcon", 36f, 3f);
        Prefab.Set(room, "m_dogFoodIcon", icon);
        GameObject dog = Prefab.Child(go, "Chaser", 13.34f, 0.3f);
        dog.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
        dog.AddComponent<Rigidbody2D>().gravityScale = 0f;
        dog.AddComponent<SkeletonAnimation>();
        Chaser chaser = dog.AddComponent<Chaser>();
        Prefab.Set(chaser, "deathCause", CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CHASER);
        chaser.m_degreeList = new System.Collections.Generic.List<Chaser.ChaserDegree>();
        for (int i = 0; i < 3; i++)
        {
            Chaser.ChaserDegree degree = new Chaser.ChaserDegree();
            degree.speed = 9 + i;
            degree.m_minInterval = 2f;
            degree.m_maxInterval = 4f;
            degree.m_acceleration = 1f;
            degree.m_maxSpeed = 12f + i;
            degree.m_holdTime = 1f;
            chaser.m_degreeList.Add(degree);
        }
        Prefab.Set(chaser, "m_dogFood", food);
        Prefab.Set(chaser, "m_mediumBooster", Named<MeshRenderer>(dog, "MediumBooster").gameObject);
        Prefab.Set(chaser, "m_hardBooster", Named<MeshRenderer>(dog, "HardBooster").gameObject);
        foreach (string vfx in new[] { "m_mediumVFXSmoke", "m_hardVFXSmoke", "m_mediumVFXBoost", "m_hardVFXBoost", "m_appearSmoke" })
        {
            Prefab.Set(chaser, vfx, Named<ParticleSystem>(dog, vfx));
        }
        // a crate to jump while the dog closes in
        Box(go, "Crate", 24f, 0.5f, 1f, 1f, false);
        ChaseRoomBox box = Part<ChaseRoomBox>(go, "ChaseRoomBox", 37f, 1f, 1f, 2f);
        box.dogFoodIcon = icon;
        box.vfxSmash = Named<ParticleSystem>(box.gameObject, "VfxSmash");
        FoundCharacter found = Named<FoundCharacter>(go, "FoundCharacter", 30f, 1f);
        found.m_eye = Prefab.Child(found.gameObject, "Eye");
        found.m_eye.SetActive(false);
        Coins(go, 20f, 3f);
        DogRoomCoinContainer container = Named<DogRoomCoinContainer>(go, "DogRoomCoinContainer", 26f, 1f);
        GameObject leg = Piece("CoinLeg");
        leg.AddComponent<DogRoomCoinMovement>();
        Prefab.Set(container, "m_coinLegPrefab", leg);
        Prefab.Set(container, "m_coinGroupInhabitants", Coins(container.gameObject, 0f, 1f).gameObject);
        Prefab.Set(container, "m_room", room);
        Children(container, "m_vfxCoinOut");
        Named<MoveWhenPlayerNear>(go, "MoveWhenPlayerNear", 30f, 6f);
        Prefab.Set(Named<MovingPlayerBaseDistance>(go, "MovingPlayerBaseDistance", 32f, 6f), "m_move", go.transform.Find("MovingPlayerBaseDistance").gameObject.AddComponent<ActionRotation>());
        Prefab.Set(Named<MovingWhenInView>(go, "MovingWhenInView", 34f, 6f), "m_move", go.transform.Find("MovingWhenInView").gameObject.AddComponent<ActionRotation>());
        Named<MoveToPointThenStop>(go, "MoveToPointThenStop", 28f, 6f);
        Named<MovePingPongLRSin>(go, "MovePingPongLRSin", 24f, 6f);
        return go;
    }

    // tap to jump over the splat of the bird's poop ahead
    static GameObject BirdPoopRoom()
    {
        BirdPoopRoom room = Room<BirdPoopRoom>("BirdPoopRoom");
        GameObject go = room.gameObject;
        // aimed and dropped soon enough that the splat lies in the room
        Prefab.Set(room, "m_timeSeeking", 0.5f);
        Prefab.Set(room, "m_timeAcquired", 0.5f);
        GameObject poop = Hazard<Killer>("Poop", 0.4f, 0.4f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_POO).gameObject;
        poop.tag = "Poop";
        // its body meets the floor, where it leaves the splat that a jump clears
        poop.AddComponent<Rigidbody2D>().isKinematic = true;
        GameObject splat = Hazard<Killer>("PoopSplat", 0.8f, 0.4f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_POO).gameObject;
        splat.tag = "Poop";
        Prefab.Set(poop.AddComponent<Poop>(), "m_splatPrefab", splat);
        GameObject bird = Piece("BirdPoop");
        BirdPoop birdPoop = bird.AddComponent<BirdPoop>();
        Prefab.Set(birdPoop, "m_bird", Named<SkeletonAnimation>(bird, "Bird"));
        Prefab.Set(birdPoop, "m_poopSpawn", Prefab.Child(bird, "PoopSpawn", 0f, -0.5f).transform);
        Prefab.Set(birdPoop, "m_poopPrefab", poop.transform);
        Prefab.Set(birdPoop, "m_warning", Prefab.Child(bird, "Warning"));
        Prefab.Set(birdPoop, "m_sight", Named<Animator>(bird, "Sight").transform);
        Prefab.Set(birdPoop, "m_sightVFX", Prefab.Child(bird, "SightVFX").transform);
        Prefab.Set(birdPoop, "m_speedMoving", 6f);
        // it hovers ahead of the character, inside the view (which trails a running character and
        // reaches about 1.6 before it): the poop falls before it, and the coins it shoots for Minter
        // live only in the view
        Prefab.Set(birdPoop, "m_offsetHover", new Vector2(1.2f, 6f));
        // it waits for the room's enter
        birdPoop.enabled = false;
        Prefab.Set(Named<BirdPoopSettings>(go, "BirdPoopSettings", 14f, 6f), "m_birdPoopPrefab", bird.transform);
        Coins(go, 11f, 3f);
        Prefab.Set(Named<BirdPoopRoomCoinMovement>(go, "BirdPoopRoomCoinMovement", 20f, 6f), "finalDest", Prefab.Child(go, "CoinDest", 20f, 1f).transform);
        // Minter's coins: shot ahead at the character's running speed, they fall on its way
        bird.AddComponent<CreateCoin>();
        bird.GetComponent<Launcher>().m_speed = 8f;
        return go;
    }

    // the character drops into the barrel, which turns: a tap while it points on blasts it over the
    // crocodile's pit
    static GameObject BarrelRoom()
    {
        BarrelRoom room = Room<BarrelRoom>("BarrelRoom");
        GameObject go = room.gameObject;
        Object.DestroyImmediate(go.transform.Find("Floor").gameObject);
        Floor(go, 0f, 12f);
        Floor(go, 20f, 10f);
        Prefab.Set(room, "m_crocodile", Killer<Killer>(go, "Crocodile", 16f, -3f, 8f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE).gameObject);
        Barrel<RotateWhenEnterBarrel>(Box(go, "Barrel", 10f, 1f, 1f, 2f, true));
        go.AddComponent<BarrelTuningParameters>();
        Prefab.Set(room, "m_mediumDifficulty", Hazards<HazardCreaterSingle>(go, 24f, Barrel<RotateWhenEnterBarrel>(Piece("RotateWhenEnterBarrel")), Barrel<MoveWhenEnterBarrel>(Piece("MoveWhenEnterBarrel"))));
        Prefab.Set(room, "m_hardDifficulty", Hazards<HazardCreaterSingle>(go, 24f, Barrel<RotateMoveWhenEnterBarrel>(Piece("RotateMoveWhenEnterBarrel")), Barrel<BrokenBarrel>(Piece("BrokenBarrel"))));
        Coins(go, 15f, 5f);
        return go;
    }

    // a barrel pointing up and on: the character that drops in waits for the tap that blasts it out
    static GameObject Barrel<T>(GameObject go) where T : Barrel
    {
        if (go.GetComponent<BoxCollider2D>() == null)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1f, 2f);
            box.isTrigger = true;
        }
        go.transform.localEulerAngles = new Vector3(0f, 0f, -45f);
        Prefab.Child(go, "Sprite");
        T barrel = go.AddComponent<T>();
        Prefab.Set(barrel, "m_launchPositin", Prefab.Child(go, "LaunchPosition", 0f, 1.5f));
        Prefab.Set(barrel, "m_stayPosition", Prefab.Child(go, "StayPosition"));
        Prefab.Set(barrel, "m_enterPosition", Prefab.Child(go, "EnterPosition", 0f, 1f));
        Prefab.Set(barrel, "prefabLaunchVFX", Vfx("BarrelLaunchVFX"));
        Prefab.Set(barrel, "prefabJumpVFX", Vfx("BarrelJumpVFX"));
        Prefab.Set(barrel, "enterVFX", Vfx("BarrelEnterVFX"));
        Prefab.Set(barrel, "m_warning", Prefab.Child(go, "Warning"));
        return go;
    }

    // a flying room: the ghosts chase the character, the vacuum sucks them in
    static GameObject GhostRoom()
    {
        GameObject go = Room<RoomBase>("GhostRoom").gameObject;
        Part<TriggerToFly>(go, "TriggerToFly", 4f, 5f, 0.5f, 20f);
        Part<TriggerToStopFly>(go, "TriggerToStopFly", 24f, 5f, 0.5f, 20f);
        Floor(go, 0f, 30f, 9f, "Ceiling");
        Part<AttachVacuum>(go, "AttachVacuum", 3f, 5f, 0.5f, 20f);
        KillerGhost ghost = Killer<KillerGhost>(go, "KillerGhost", 15f, 2f, 1f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GHOST);
        // on the trap layer, where the ghost-repelling skill looks for it
        ghost.gameObject.layer = (int)LAYER.TRAP;
        // the ghost is a character's body
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        Object.Instantiate(Resources.Load(characters.GetCharacterResourcePathPrefix() + characters.GetCharacterList()[0].m_prefabName), ghost.transform);
        Coins(go, 14f, 4f);
        go.AddComponent<GhostRoomRatioParameters>();
        GameObject flag = Part<Flag>(go, "Flag", 22f, 1f, 0.5f, 2f).gameObject;
        flag.AddComponent<SpriteRenderer>();
        flag.AddComponent<AudioSource>();
        Named<MovePingPongUD>(ghost.gameObject, "PingPong");
        Prefab.Set(Named<ForwardDetection>(go, "ForwardDetection", 12f, 4f), "m_currentTarget", ghost.transform);
        Named<SetTargetImageProcess>(ghost.gameObject, "ImageProcess");
        Prefab.Set(Part<TriggerToDestroy>(go, "TriggerToDestroy", 26f, 5f, 0.5f, 20f), "m_targetTags", new[] { "Enemy" });
        Part<TriggerToDestroyOther>(go, "TriggerToDestroyOther", 27f, 5f, 0.5f, 20f);
        Prefab.Set(Part<TriggerToDestroySelf>(go, "TriggerToDestroySelf", 28f, 5f, 0.5f, 20f), "m_targetTags", new[] { "Player" });
        Prefab.Set(Part<TriggerTargetTags>(go, "TriggerTargetTags", 25f, 5f, 0.5f, 20f), "m_targetTags", new[] { "Player" });
        Prefab.Set(Part<TriggerTargetTagsAndVFXs>(go, "TriggerTargetTagsAndVFXs", 25.5f, 5f, 0.5f, 20f), "m_targetTagsAndVFXs", new ValuePair[0]);
        Prefab.Set(Part<TriggerToDestroyExceptMrMatchstick>(go, "TriggerToDestroyExceptMrMatchstick", 29f, 5f, 0.5f, 20f), "m_targetTags", new[] { "Enemy" });
        TriggerToStopParticleSystem stopFire = Named<ParticleSystem>(go, "GhostFire", 20f, 4f).gameObject.AddComponent<TriggerToStopParticleSystem>();
        Prefab.Set(stopFire, "m_targetTags", new[] { "Player" });
        TriggerToCallTargetCallee callee = Part<TriggerToCallTargetCallee>(go, "TriggerToCallTargetCallee", 23f, 5f, 0.5f, 20f);
        Prefab.Set(callee, "m_targetTags", new[] { "Player" });
        Prefab.Set(callee, "m_targetCallee", ghost.gameObject);
        TriggerToDoAlls all = Part<TriggerToDoAlls>(go, "TriggerToDoAlls", 24f, 5f, 0.5f, 20f);
        Prefab.Set(all, "m_targetTags", new[] { "Player" });
        Prefab.Set(all, "m_allTargets", new TriggerToDo[] { stopFire });
        Named<SceneObject>(ghost.gameObject, "SceneObject");
        return go;
    }

    // tap to jump over the cracked ice: the hole opens under a character that steps on it
    static GameObject IceRoom()
    {
        GameObject go = Room<JumpRoom>("IceRoom").gameObject;
        Part<TriggerStartJump>(go, "TriggerStartJump", 2f, 5f, 0.5f, 20f);
        IceHole hole = Killer<Killer>(go, "IceHole", 16f, 0.1f, 1.5f, 0.2f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ICE_CRACK).gameObject.AddComponent<IceHole>();
        hole.gameObject.AddComponent<AudioSource>();
        Prefab.Set(hole, "m_hole", Prefab.Child(hole.gameObject, "Hole").transform);
        Prefab.Set(hole, "m_posCharacter", Prefab.Child(hole.gameObject, "PosCharacter", 0f, -0.5f).transform);
        Prefab.Set(hole, "m_skipThroughFeedback", Prefab.Child(hole.gameObject, "SkipThroughFeedback"));
        Named<JellyFloor>(go, "JellyFloor", 20f, 0f);
        Coins(go, 11f, 3f);
        JellyCubeStatic cube = Killer<Killer>(go, "JellyCubeStatic", 17f, 0.4f, 0.8f, 0.8f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ICE_CRACK).gameObject.AddComponent<JellyCubeStatic>();
        Children(cube, "m_up", "m_down");
        GalssBroken glass = Part<GalssBroken>(go, "GalssBroken", 23f, 2f, 0.5f, 4f);
        Children(glass, "m_vfx", "m_audioSource");
        Part<SpeedBoostTile>(go, "SpeedBoostTile", 8f, 0.1f, 2f, 0.2f).gameObject.AddComponent<tk2dSprite>();
        TriggerToOpenTheDoor openDoor = Part<TriggerToOpenTheDoor>(go, "TriggerToOpenTheDoor", 26f, 5f, 0.5f, 20f);
        openDoor.gameObject.AddComponent<MeshRenderer>();
        openDoor.gameObject.AddComponent<SkeletonAnimation>();
        Prefab.Set(openDoor, "m_animationName", "break");
        Prefab.Set(openDoor, "m_vfx", Vfx("DoorBreak"));
        Named<ActionRotation>(Part<TriggerActionsBaseDistance>(go, "TriggerActionsBaseDistance", 9f, 5f, 0.5f, 20f).gameObject, "Snowflake");
        TriggerActionsBasePositionY byY = Part<TriggerActionsBasePositionY>(go, "TriggerActionsBasePositionY", 10f, 5f, 0.5f, 20f);
        Named<VMoving>(byY.gameObject, "Icicle");
        Prefab.Set(byY, "m_target", byY.transform);
        Named<VMoving>(Part<TriggerActionsBasePositionX>(go, "TriggerActionsBasePositionX", 11f, 5f, 0.5f, 20f).gameObject, "Icicle");
        return go;
    }

    // tap to jump over the sneezed mucus, its dust a killer under it (the dust eater takes away its parent)
    static GameObject SneezeRoom()
    {
        GameObject go = Room<JumpRoom>("SneezeRoom").gameObject;
        GameObject mucus = Prefab.Child(go, "Mucus", 16f, 0.4f);
        Killer<Killer>(mucus, "Dust", 0f, 0f, 0.8f, 0.8f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DUST);
        mucus.AddComponent<Rigidbody2D>().isKinematic = true;
        Prefab.Set(mucus.AddComponent<Mucus>(), "m_mainArt", Named<ParticleSystem>(mucus, "Art"));
        Coins(go, 13f, 3f);
        Part<PlayerEventBumpHead>(go, "PlayerEventBumpHead", 16f, 4f, 2f, 0.5f);
        Meteor meteor = Named<Meteor>(go, "Meteor", 20f, 8f);
        Children(meteor, "m_head", "m_tail", "m_vfx", "m_sprite", "m_warning");
        meteor.enabled = false;
        GameObject disc = Named<LineRenderer>(go, "Trondisc", 24f, 8f).gameObject;
        disc.AddComponent<SpriteRenderer>();
        disc.AddComponent<Rigidbody2D>().isKinematic = true;
        Trondisc trondisc = disc.AddComponent<Trondisc>();
        Children(trondisc, "m_head", "m_tail", "m_vfx");
        trondisc.enabled = false;
        return go;
    }

    // the prop drops past TriggerToDropProp; from then on a tap flips gravity between the floor
    // and the ceiling, past the spikes on each
    static GameObject GravityRoom()
    {
        GravityRoom room = Room<GravityRoom>("GravityRoom");
        GameObject go = room.gameObject;
        Floor(go, 0f, 30f, 9f, "Ceiling");
        Part<TriggerToDropProp>(go, "TriggerToDropProp", 5f, 5f, 0.5f, 20f);
        Rigidbody2D prop = Named<Rigidbody2D>(go, "Prop", 5f, 7f);
        prop.isKinematic = true;
        Prefab.Set(room, "m_prop", prop);
        Killer<KillerSpikes>(go, "SpikesFloor", 12f, 0.3f, 2f, 0.6f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE);
        Killer<KillerSpikes>(go, "SpikesCeiling", 18f, 7.7f, 2f, 0.6f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE);
        Coins(go, 15f, 4f);
        Prefab.Set(Part<TriggerToCameraFixedEulerAngleZ>(go, "TriggerToCameraFixedEulerAngleZ", 7f, 5f, 0.5f, 20f), "m_ratioX", new CameraFixedRatio(0.125f));
        Part<TriggerToZoomout>(go, "TriggerToZoomout", 6.5f, 5f, 0.5f, 20f);
        Part<TriggerToZoomin>(go, "TriggerToZoomin", 25f, 5f, 0.5f, 20f);
        Part<TriggerZoomSetting>(go, "TriggerZoomSetting", 27f, 5f, 0.5f, 20f);
        Prefab.Set(Part<TriggerToCameraOffset>(go, "TriggerToCameraOffset", 26f, 5f, 0.5f, 20f), "m_fixedY", true);
        return go;
    }

    // tap to jump; the giant head sucks in a character that touches it
    static GameObject GiantRoom()
    {
        GameObject go = Room<JumpRoom>("GiantRoom").gameObject;
        // the head floats just above the floor, lower than a jump: a character that runs into it is
        // sucked in under it
        GameObject head = Prefab.Child(go, "Giant", 16f, 1.5f);
        head.transform.localScale = new Vector3(1.5f, 2f, 1f);
        head.AddComponent<PolygonCollider2D>();
        head.AddComponent<AudioSource>();
        head.AddComponent<SkeletonAnimation>();
        Prefab.Set(head.AddComponent<Giant>(), "m_giantSounds", new AudioClip[0]);
        Part<GiantMouth>(head, "mouth", 0.2f, 0f, 0.2f, 0.2f);
        Coins(go, 15f, 4f);
        Prefab.Set(Named<PupilPosition>(head, "Pupil", 0.3f, 0.3f), "m_lookAtTarget", head.transform);
        return go;
    }

    // a falling room: the floor ends at x 8 over a shaft whose bottom, depth below, runs on to the
    // room's end; the action zone is the shaft
    static void Shaft(Room room, float depth)
    {
        GameObject go = room.gameObject;
        Object.DestroyImmediate(go.transform.Find("Floor").gameObject);
        Floor(go, 0f, 8f);
        Floor(go, 8f, 22f, -depth);
        Across(go, "TriggerEnterActionZone", -8f);
        Across(go, "TriggerExitActionZone", 4f - depth);
        go.transform.Find("TriggerExitRoom").localPosition = new Vector3(28f, 5f - depth, 0f);
        go.transform.Find("TriggerToLoadNextRoom").localPosition = new Vector3(26f, 5f - depth, 0f);
        go.transform.Find("DeadLine").localPosition = new Vector3(15f, -10f - depth, 0f);
        go.transform.Find("NextRoomPosition").localPosition = new Vector3(30f, -depth, 0f);
        go.transform.Find("CameraMin").localPosition = new Vector3(0f, -4f - depth, 0f);
        Prefab.Set(room, "m_scrollY", true);
    }

    // a room's trigger laid across the shaft at y
    static GameObject Across(GameObject room, string name, float y)
    {
        Transform gate = room.transform.Find(name);
        gate.localPosition = new Vector3(11f, y, 0f);
        gate.GetComponent<BoxCollider2D>().size = new Vector2(6f, 0.5f);
        return gate.gameObject;
    }

    static Difficulty With(Difficulty difficulty, params string[] attributes)
    {
        for (int i = 0; i < attributes.Length; i += 2)
        {
            Difficulty.Attribute attribute = new Difficulty.Attribute();
            attribute.m_key = attributes[i];
            attribute.m_value = attributes[i + 1];
            difficulty.m_attributes.Add(attribute);
        }
        return difficulty;
    }

    // coins and hazards are laid out by the room with this policy
    static void Policy(GameObject room)
    {
        PolicyCreateHazardsWithCoins policy = room.AddComponent<PolicyCreateHazardsWithCoins>();
        Prefab.Set(policy, "m_coinCountRange", new MinMax(0f, 0f));
        Prefab.Set(policy, "m_coinGenerateRandom", new MinMax(100f, 100f));
    }

    // the umbrella opens over the shaft; hold to fall fast past the flower before it spits its fire
    // ball (it readies long after the room loads), release to float
    static GameObject UmbrellaRoom()
    {
        UmbrellaRoom room = Room<UmbrellaRoom>("UmbrellaRoom");
        GameObject go = room.gameObject;
        Shaft(room, 30f);
        Part<TriggerToAttackUmbrella>(go, "TriggerToAttackUmbrella", 6f, 5f, 0.5f, 20f);
        TriggerToFall fall = Part<TriggerToFall>(go, "TriggerToFall", 11f, -1f, 6f, 0.5f);
        Prefab.Set(room, "m_triggerToFall", fall);
        Prefab.Set(Part<TriggerToStopFall>(go, "TriggerToStopFall", 11f, 2f - 30f, 6f, 0.5f), "m_triggerToFall", fall);
        Prefab.Set(room, "m_laneLeft", new MinMax(9f, 10f));
        Prefab.Set(room, "m_laneMidd", new MinMax(10f, 12f));
        Prefab.Set(room, "m_laneRigh", new MinMax(12f, 13f));
        Prefab.Set(room, "m_ratioSpeedFall", 3f);
        GameObject ball = Hazard<Killer>("CannonBall", 0.4f, 0.4f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_FIRE).gameObject;
        Projectile projectile = ball.AddComponent<Projectile>();
        Prefab.Set(projectile, "m_vfxPathAndName", "VFX/FireBall_boom");
        Prefab.Set(projectile, "m_vfxPostion", Prefab.Child(ball, "Vfx").transform);
        GameObject flower = Piece("Cannon");
        flower.AddComponent<AudioSource>();
        Cannon cannon = flower.AddComponent<Cannon>();
        Prefab.Set(cannon, "m_cannonBallSpawn", Prefab.Child(flower, "Spawn", 0.5f, 0f).transform);
        Prefab.Set(cannon, "m_cannonBall", ball.transform);
        Prefab.Set(cannon, "m_flower", Named<SkeletonAnimation>(flower, "Flower"));
        Prefab.Set(cannon, "m_directionFire", Direction.RIGHT);
        Prefab.Set(cannon, "m_amountContinuous", 1);
        Prefab.Set(cannon, "m_warningAnim", Prefab.Child(flower, "Warning"));
        Prefab.Set(cannon, "m_aniTimeReady", 5.3f);
        Difficulty easy = Hazards<HazardCreaterSingle>(go, 11f, flower);
        // one flower in the shaft
        easy.m_distance = new MinMax(20f, 22f);
        Prefab.Set(room, "m_easyDifficulty", With(easy, "FallSpeed", "2", "CannonFierIntervalTime", "0.5", "CannonBallSpeedX", "4"));
        Policy(go);
        Coins(go, 11f, -12f, 1);
        Named<CharacterPositionMinY>(go, "CharacterPositionMinY", 11f, -29f);
        Named<SpriteRenderer>(go, "Backdrop", 11f, -15f).gameObject.AddComponent<FixedToCameraSize>();
        Named<SpriteRenderer>(go, "Cloud", 9f, -10f).gameObject.AddComponent<SortingLayerYStart>();
        Named<SpriteRenderer>(go, "Bird", 13f, -20f).gameObject.AddComponent<SortingLayerYUpdate>();
        return go;
    }

    // the web room: the character swings down the web; a tap switches it to the other side of the
    // falling spike balls
    static GameObject SpikeBallRoom()
    {
        SpikeBallRoom room = Room<SpikeBallRoom>("SpikeBallRoom");
        GameObject go = room.gameObject;
        Shaft(room, 30f);
        TriggerToFall fall = Part<TriggerToFall>(go, "TriggerToFall", 11f, -1f, 6f, 0.5f);
        Prefab.Set(room, "m_triggerToFall", fall);
        Prefab.Set(Part<TriggerToStopFall>(go, "TriggerToStopFall", 11f, 2f - 30f, 6f, 0.5f), "m_triggerToFall", fall);
        Prefab.Set(Part<RoomAction>(go, "CharacterFall", 11f, -2f, 6f, 0.5f), "m_actionName", "CharacterFall");
        Prefab.Set(Part<RoomAction>(go, "LineEnd", 11f, 3f - 30f, 6f, 0.5f), "m_actionName", "LineEnd");
        Prefab.Set(room, "m_cameraTarget", Prefab.Child(go, "CameraTarget", 11f, -2f).transform);
        Prefab.Set(room, "m_spiderWebAni", Named<Animator>(go, "SpiderWeb", 11f, 0f));
        Prefab.Set(room, "m_web", Named<Follower>(go, "Web", 11f, 0f));
        Prefab.Set(room, "m_vfx", Named<ParticleSystem>(go, "Vfx"));
        Prefab.Set(room, "m_cocoon", Prefab.Child(go, "Cocoon", 11f, -28f).transform);
        SpikeBallRoom.CharacterParameters parameters = new SpikeBallRoom.CharacterParameters();
        parameters.m_angleZ = 30f;
        parameters.m_offsetX = 1.5f;
        Prefab.Set(room, "m_characterParameters", new[] { parameters });
        GameObject ball = Hazard<Killer>("SpikeBall", 0.8f, 0.8f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE).gameObject;
        SpikeBall spikeBall = ball.AddComponent<SpikeBall>();
        Prefab.Set(spikeBall, "m_skeletonAnimation", ball.AddComponent<SkeletonAnimation>());
        Children(spikeBall, "m_crawlSound");
        // on the web's left, where a tap takes the character
        Prefab.Set(spikeBall, "m_left", -1.5f);
        Prefab.Set(spikeBall, "m_right", 1.5f);
        Difficulty easy = Hazards<HazardCreaterSingle>(go, 11f, ball);
        easy.m_distance = new MinMax(8f, 10f);
        Prefab.Set(room, "m_easyDifficulty", With(easy, "FallSpeed", "3", "SpikeBallFallSpeed", "2"));
        Named<SpiderMoveToCharacter>(go, "Spider", 11f, -29f);
        Coins(go, 11f, -14f, 1);
        return go;
    }

    // the tank of water: the character swims at the surface, holds to dive under the fish
    static GameObject FishTank()
    {
        FishTank room = Room<FishTank>("FishTank");
        Water(room, 6f, 24f);
        GameObject go = room.gameObject;
        GameObject piranha = Hazard<Killer>("Piranha", 1f, 0.6f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE).gameObject;
        GameObject jelly = Hazard<Killer>("JellyFish", 0.6f, 0.8f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DEFAULT).gameObject;
        jelly.AddComponent<JellyFish>();
        Prefab.Set(room, "m_easyDifficulty", Hazards<HazardCreaterSingle>(go, 8f, piranha));
        Prefab.Set(room, "m_mediumDifficulty", Hazards<HazardCreaterSingle>(go, 8f, piranha, jelly));
        Prefab.Set(room, "m_waterHeight", Prefab.Child(go, "WaterHeight", 6f, -1f).transform);
        Prefab.Set(room, "m_posLaneTop", Prefab.Child(go, "LaneTop", 6f, -2f).transform);
        // the bottom lane's piranhas keep to the tank's floor, under a diver passing the surface piranha
        Prefab.Set(room, "m_posLaneMedium", Prefab.Child(go, "LaneMedium", 6f, -5.5f).transform);
        Prefab.Set(room, "m_posLaneBottom", Prefab.Child(go, "LaneBottom", 6f, -6f).transform);
        Prefab.Set(room, "m_offsetX", new MinMax(0f, 1f));
        Prefab.Set(room, "m_ratioLanes", new Ratio());
        Policy(go);
        Coins(go, 12f, -1f);
        Octopus octopus = Killer<Killer>(go, "Octopus", 20f, -5f, 1.5f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_OCTOPUS).gameObject.AddComponent<Octopus>();
        Children(octopus, "m_octopusSkeletonAnimation", "m_posTarget", "m_attackUp");
        Prefab.Set(octopus, "m_occluders", new[] { Prefab.Child(octopus.gameObject, "Occluder").transform });
        SkeletonAnimation octopusArt = octopus.transform.Find("m_octopusSkeletonAnimation").GetComponent<SkeletonAnimation>();
        octopusArt.loop = true;
        Prefab.Set(octopusArt, "_animationName", "idle");
        Prefab.Set(octopus, "m_animationNameKill", "kill");
        Prefab.Set(octopus, "m_animationNameReady", "ready");
        Prefab.Set(octopus, "m_animationNameGrab", "grab");
        Prefab.Set(octopus, "m_radiusToReady", 3f);
        octopus.gameObject.AddComponent<OctopusSettings>();
        return go;
    }

    // a tank from x to end: the floor drops to y -6 under water whose surface is at y -1; the swim
    // trigger fills it, the way out at the surface lifts the character back onto the floor (a diver
    // passes under it to the wall, which stops its dive, and comes up into it)
    static void Water(Room room, float x, float end)
    {
        GameObject go = room.gameObject;
        Object.DestroyImmediate(go.transform.Find("Floor").gameObject);
        Floor(go, 0f, x);
        // the tank's bottom is no floor to land on: a diver that touches it swims on
        Box(go, "TankFloor", (x + end) / 2f, -6.5f, end - x, 1f, false);
        Floor(go, end, 30f - end);
        TriggerToSwim swim = Part<TriggerToSwim>(go, "TriggerToSwim", (x + end) / 2f, -1f, end - x, 5f);
        swim.GetComponent<BoxCollider2D>().offset = new Vector2(0f, -2.5f);
        Part<TriggerToRun>(go, "TriggerToRun", end - 1f, -1f, 1.5f, 2f);
        Part<TriggerToExitTank>(go, "TriggerToExitTank", end - 0.5f, -3f, 0.5f, 6f);
        // the tank's end wall, thick enough that a swimmer pressed on it comes up clear of the floor's edge
        Box(go, "ColliderNoSwim", end, -3f, 0.5f, 6f, false).AddComponent<ColliderNoSwim>();
        // a piranha that leaps above the surface: a short dive passes under it
        Killer<Killer>(go, "Piranha", 16f, 0.6f, 1f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE);
    }

    // the sea cave: swim and dive past the piranhas, the jellyfish and the whale
    static GameObject UnderwaterCave()
    {
        UnderwaterCave room = Room<UnderwaterCave>("UnderwaterCave");
        Water(room, 6f, 24f);
        GameObject go = room.gameObject;
        GameObject piranha = Hazard<Killer>("Piranha", 1f, 0.6f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE).gameObject;
        piranha.AddComponent<SceneObjectInfo>();
        Prefab.Set(room, "m_easyDifficulty", With(Hazards<HazardCreaterSingle>(go, 8f, piranha), "AllowedSameHazardTypeAmount", "2", "ScaleHazrd", "1"));
        Prefab.Set(room, "m_positionHazardUpRef", Prefab.Child(go, "HazardUpRef", 6f, -4.5f).transform);
        Policy(go);
        Whale whale = Killer<Killer>(go, "Whale", 2f, -4f, 2f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DEFAULT).gameObject.AddComponent<Whale>();
        Prefab.Set(whale, "m_animator", whale.gameObject.AddComponent<Animator>());
        Part<WhaleTrigger>(go, "WhaleTrigger", 8f, -3f, 0.5f, 6f).Whale = whale.transform;
        Named<WhaleColliderPosFixed>(whale.gameObject, "ColliderPosFixed");
        // the jellyfish keeps to the deep past the surface piranha, where a diver has come up again
        JellyFish jelly = Killer<Killer>(go, "JellyFish", 21f, -4f, 0.6f, 0.8f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DEFAULT).gameObject.AddComponent<JellyFish>();
        Prefab.Set(jelly, "m_moveMin", -5f);
        Prefab.Set(jelly, "m_moveMax", -3f);
        Part<JellyFishMissionTrigger>(jelly.gameObject, "MissionTrigger", 0f, 0f, 0.5f, 6f);
        Part<Eel>(go, "Eel", 14f, -5f, 1f, 0.5f);
        Part<PlayerEventBetweenEels>(go, "BetweenEels", 14f, -3f, 0.5f, 4f);
        Coins(go, 12f, -1f);
        Prefab.Set(go.AddComponent<PolicyCreateHazardRepeatCountBaseLocationType>(), "m_targetDifficulties", new eDifficulty[0]);
        return go;
    }

    // the art collection: past TriggerStartJump a tap jumps away from the flying painting
    static GameObject BasementArtCollection()
    {
        BasementArtCollection room = Room<BasementArtCollection>("BasementArtCollection");
        GameObject go = room.gameObject;
        Part<TriggerStartJump>(go, "TriggerStartJump", 2f, 5f, 0.5f, 20f);
        GameObject painting = Hazard<Killer>("FlyPainting", 1.5f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_PAINTING).gameObject;
        FlyPainting fly = painting.AddComponent<FlyPainting>();
        Prefab.Set(fly, "m_arts", new[] { Named<ActionRotation>(fly.gameObject, "Art") });
        Prefab.Set(fly, "m_follower", fly.gameObject.AddComponent<Follower>());
        Prefab.Set(room, "m_easyDifficulty", With(Hazards<HazardCreaterSingle>(go, 10f, painting), "MinIntervalCycleToChangeSpeed", "1", "MaxIntervalCycleToChangeSpeed", "2", "Cycles", "3"));
        foreach (string speeds in new[] { "m_easySpeeds", "m_mediumSpeeds", "m_hardSpeeds" })
        {
            Prefab.Set(room, speeds, new System.Collections.Generic.List<Vector3> { new Vector3(0f, 0f, 90f) });
        }
        Prefab.Set(Part<RoomAction>(go, "PaintingRevive", 20f, 5f, 0.5f, 20f), "m_actionName", "PaintingRevive");
        Named<Painting>(go, "Painting", 16f, 4f);
        Coins(go, 12f, 3f);
        ActionCycleZ cycle = Named<ActionCycleZ>(go, "ActionCycleZ", 16f, 4f);
        Prefab.Set(Named<ShadowEllipsePath>(go, "ShadowEllipsePath", 16f, 0f), "m_shadows", new System.Collections.Generic.List<GameObject> { Prefab.Child(go, "Shadow", 16f, 0f) });
        Prefab.Set(Named<ActionMovingViaTarget>(go, "ActionMovingViaTarget", 14f, 5f), "m_target", cycle.transform);
        Named<PupilPosition>(go, "PupilPosition", 16f, 4f);
        Prefab.Set(Named<StarBlink>(go, "StarBlink", 8f, 6f), "m_animator", go.transform.Find("StarBlink").gameObject.AddComponent<Animator>());
        Prefab.Set(Named<StarShimmer>(go, "StarShimmer", 10f, 6f), "m_sprite", go.transform.Find("StarShimmer").gameObject.AddComponent<tk2dTiledSprite>());
        ColorChange colors = Named<ParticleSystem>(go, "ColorChange", 12f, 6f).gameObject.AddComponent<ColorChange>();
        Prefab.Set(colors, "m_colorList", new System.Collections.Generic.List<Color> { Color.white, Color.yellow });
        Follower follower = Named<Follower>(go, "Spotlight", 12f, 5f);
        Prefab.Set(Named<SetFollowerTarget>(go, "SetFollowerTarget", 12f, 5f), "m_follower", follower);
        Named<SetFollowerTargetCamera>(follower.gameObject, "SetFollowerTargetCamera");
        return go;
    }

    // the boxing ring: the fists move between the ropes and come down in turn; taps sprint under them
    static GameObject BoxingRing()
    {
        BoxingRing room = Room<BoxingRing>("BoxingRing");
        GameObject go = room.gameObject;
        GameObject fist = Hazard<Killer>("BoxingFist", 2f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SMASH).gameObject;
        BoxingFist boxingFist = fist.AddComponent<BoxingFist>();
        // it comes down while the character crosses the ring
        boxingFist.m_movingPeriodMin = 0.3f;
        boxingFist.m_movingPeriodMax = 1f;
        boxingFist.m_movingWarningPeriod = 0.5f;
        Prefab.Set(boxingFist, "m_posBottom", Prefab.Child(boxingFist.gameObject, "PosBottom", 0f, -0.5f).transform);
        Prefab.Set(boxingFist, "m_animator", boxingFist.gameObject.AddComponent<Animator>());
        GameObject piano = Hazard<Killer>("BoxingPianoFist", 2f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SMASH).gameObject;
        BoxingFist pianoFist = piano.AddComponent<BoxingFist>();
        Prefab.Set(pianoFist, "m_posBottom", Prefab.Child(pianoFist.gameObject, "PosBottom", 0f, -0.5f).transform);
        Prefab.Set(pianoFist, "m_fistType", Smasher.eFistType.NOWARNING);
        Prefab.Set(pianoFist.gameObject.AddComponent<BoxingPianoFist>(), "m_animator", pianoFist.gameObject.AddComponent<Animator>());
        Prefab.Set(room, "m_fistPrefabsEasy", new[] { fist });
        Prefab.Set(room, "m_fistPrefabsMedium", new[] { fist, piano });
        Prefab.Set(room, "m_easyDifficulty", new Difficulty());
        // the ring's ropes, between which the smashers move
        GameObject left = Prefab.Child(go, "LeftWall", 8f, 0f), right = Prefab.Child(go, "RightWall", 22f, 0f);
        Smash(room, 12f, left, right);
        Smash(room, 18f, left, right);
        Coins(go, 14f, 0.5f);
        return go;
    }

    static void Smash(BoxingRing room, float x, GameObject leftWall, GameObject rightWall)
    {
        GameObject go = Box(room.gameObject, "Smasher", x, 8f, 2f, 1f, true);
        Smasher smasher = go.AddComponent<Smasher>();
        Prefab.Set(smasher, "m_room", room);
        Prefab.Set(smasher, "m_smash", Prefab.Child(go, "Smash").transform);
        Prefab.Set(smasher, "m_smashScale", Prefab.Child(go, "SmashScale").transform);
        // the fist hangs from the arm's end, which the smash lowers
        GameObject down = Prefab.Child(go, "SmashDown");
        Prefab.Set(smasher, "m_smashDown", down.transform);
        Prefab.Set(smasher, "m_posBottom", Prefab.Child(go, "PosBottom", 0f, -7f).transform);
        Prefab.Set(smasher, "m_targetPosBottom", Prefab.Child(go, "TargetPosBottom", 0f, -7.5f).transform);
        Prefab.Set(smasher, "m_fistParent", Prefab.Child(down, "FistParent"));
        Prefab.Set(smasher, "m_periodMove", new MinMax(1f, 2f));
        Prefab.Set(smasher, "m_speedSmash", 20f);
        Prefab.Set(smasher, "m_speedRetract", 6f);
        Prefab.Set(smasher, "m_leftWall", leftWall);
        Prefab.Set(smasher, "m_rightWall", rightWall);
        foreach (string part in new[] { "m_warning", "m_shadow", "m_eyeCry", "m_hardVFXDown", "m_hardVFXUp", "m_fistL1" })
        {
            Prefab.Set(smasher, part, Prefab.Child(go, part));
        }
        foreach (string part in new[] { "m_shaking", "m_shakingArm", "m_jaw", "m_eyeAngry" })
        {
            Prefab.Set(smasher, part, Named<Animator>(go, part));
        }
        Prefab.Set(smasher, "m_leftSmasher", new GameObject[0]);
        Prefab.Set(smasher, "m_rightSmasher", new GameObject[0]);
        Prefab.Set(smasher, "m_scientist", Named<SkeletonAnimation>(go, "Scientist"));
    }

    // the circus: from the start the character drops onto the ball in the ring below, which rides
    // the path on the rope; a tap winds the ball back; the ring's ground kills a character that falls
    // from high or lingers
    static GameObject CircusRoom()
    {
        GameObject go = Room<CircusRoom>("CircusRoom").gameObject;
        Object.DestroyImmediate(go.transform.Find("Floor").gameObject);
        Floor(go, 0f, 6f);
        Floor(go, 24f, 6f);
        Box(go, "CircusRoomGround", 15f, -2.5f, 18f, 1f, false).AddComponent<CircusRoomGround>();
        GameObject ballObject = Prefab.Child(go, "CircusBall", 9.5f, -1.5f);
        ballObject.AddComponent<CircleCollider2D>();
        ballObject.AddComponent<SkeletonAnimation>();
        CircusBall ball = ballObject.AddComponent<CircusBall>();
        Children(ball, "m_innerCircle");
        // the rider rolls forward off the top unless taps roll it back
        Prefab.Set(ball, "m_rotateSpeed", 60f);
        Prefab.Set(ball, "m_recoverySpeed", 100f);
        GameObject path = Prefab.Child(go, "Path");
        for (int i = 0; i < 4; i++)
        {
            Named<CircusBallPathNode>(path, "Node" + i, 9f + 4f * i, -1.5f);
        }
        CircusTrampoline trampoline = Box(go, "CircusTrampoline", 21f, -1.8f, 2f, 0.4f, false).AddComponent<CircusTrampoline>();
        trampoline.gameObject.AddComponent<SkeletonAnimation>();
        Children(trampoline, "m_cover");
        Prefab.Set(trampoline, "m_bouncinessForce", new Vector2(4f, 12f));
        Named<CircusAudience>(go, "CircusAudience", 15f, -2f);
        // the rope the ball rolls on, which a rider rolled down beside the ball meets
        Killer<Killer>(go, "CircusRope", 15f, -1.9f, 12f, 0.2f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ROPE).gameObject.AddComponent<CircusRope>();
        Coins(go, 12f, 2.5f);
        SpineAniViaDifficulty clown = Named<SkeletonAnimation>(go, "Clown", 26f, 2f).gameObject.AddComponent<SpineAniViaDifficulty>();
        Prefab.Set(clown, "m_aniNameEasy", "easy");
        Prefab.Set(clown, "m_aniNameMedium", "medium");
        Prefab.Set(clown, "m_aniNameHard", "hard");
        Children(Named<ShowDifficultyGameObject>(go, "Banners", 15f, 6f), "m_easy", "m_medium", "m_hard");
        return go;
    }

    // the zipline tour: TriggerToJump throws the character up so the hook ZiplineHookTrigger gives
    // it catches the upper line; a tap drops it to the line below, away from the hooks ahead
    static GameObject ZiplineTourRoom()
    {
        ZiplineTourRoom room = Room<ZiplineTourRoom>("ZiplineTourRoom", 40f);
        GameObject go = room.gameObject;
        GameObject hook = Hazard<ZiplineHook>("ZiplineHook", 0.5f, 0.5f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ZIPLINE).gameObject;
        // its body (the hook requires one) moves with the character
        hook.GetComponent<Rigidbody2D>().isKinematic = true;
        hook.AddComponent<SpriteRenderer>();
        ZiplineHook zipHook = hook.GetComponent<ZiplineHook>();
        Children(zipHook, "m_head", "m_tail", "m_soundOnZipLinePlayer", "m_indicatorAnim");
        zipHook.m_vfx = Named<ParticleSystem>(hook, "Vfx");
        zipHook.m_boostVfx = Named<ParticleSystem>(hook, "BoostVfx");
        Prefab.Set(Part<ZiplineHookTrigger>(go, "ZiplineHookTrigger", 3f, 5f, 0.5f, 20f), "prefabHook", hook);
        Prefab.Set(room, "prefabHook", hook);
        TriggerToJump jump = Part<TriggerToJump>(go, "TriggerToJump", 5f, 5f, 0.5f, 20f);
        Prefab.Set(room, "m_triggerToJump", jump);
        Difficulty easy = With(new Difficulty(), "CameraOffset", "0.125");
        easy.HazardCreater = Prefab.Child(go, "HazardCreater");
        easy.HazardCreater.AddComponent<HazardCreater>();
        easy.HazardCreater.SetActive(false);
        easy.m_distance = new MinMax(6f, 8f);
        Prefab.Set(room, "m_easyDifficulty", easy);
        Prefab.Set(room, "m_tutorialDifficulty", easy.HazardCreater);
        Prefab.Set(room, "m_cloudAnimators", new Animator[0]);
        GameObject bird = Piece("ZiplineBird");
        Prefab.Set(bird.AddComponent<ZiplineBird>(), "m_skeletonAnim", bird.AddComponent<SkeletonAnimation>());
        Prefab.Set(room, "m_ziplineBirdPrefab", bird);
        Prefab.Set(room, "m_ziplineBirdPotentialPositions", new System.Collections.Generic.List<Transform> { Prefab.Child(go, "Perch", 20f, 8f).transform });
        // the lines run over a drop from the start's floor to the end's, 4 lower
        Object.DestroyImmediate(go.transform.Find("Floor").gameObject);
        Floor(go, 0f, 6f);
        Floor(go, 34f, 6f, -4f);
        go.transform.Find("NextRoomPosition").localPosition = new Vector3(40f, -4f, 0f);
        Line(go, 1.2f);
        Line(go, -0.8f);
        // a robot on the upper line, in the way of a character that rides it
        Killer<Killer>(go, "Robot", 30f, 2.5f, 0.5f, 0.5f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ZIPLINE);
        Part<ZiplineBoost>(go, "ZiplineBoost", 14f, -2f).gameObject.AddComponent<Animator>();
        Coins(go, 14f, -3f);
        go.AddComponent<ZiplineTuningParameters>();
        ZiplineEnemySwitchLane switchLane = Named<ZiplineEnemySwitchLane>(go, "ZiplineEnemySwitchLane", 30f, 7f);
        Children(switchLane, "m_skelAnim", "m_soundChangeDirection");
        switchLane.enabled = false;
        VFXBySpineEvent spineVfx = Named<SkeletonAnimation>(go, "Bell", 36f, 6f).gameObject.AddComponent<VFXBySpineEvent>();
        Prefab.Set(spineVfx, "m_presetInfo", Structs<VFXBySpineEvent.PresetInfo>(new object[] { "m_vfxPrefab", Vfx("Ring"), "m_animationName", "ring", "m_eventName", "ring", "m_duration", 1f }));
        Prefab.Set(Named<VFXInstantiate>(go, "VFXInstantiate", 36f, 6f), "m_target", Vfx("Sparkle"));
        Line line = Named<LineRenderer>(go, "Line", 20f, 5.5f).gameObject.AddComponent<Line>();
        Prefab.Set(line, "m_from", go.transform.Find("Head"));
        Prefab.Set(line, "m_to", go.transform.Find("Tail"));
        return go;
    }

    static void Line(GameObject room, float y)
    {
        Zipline zipline = Box(room, "Zipline", 20f, y, 30f, 0.2f, true).AddComponent<Zipline>();
        Prefab.Set(zipline, "m_head", Prefab.Child(room, "Head", 5f, y).transform);
        Prefab.Set(zipline, "m_tail", Prefab.Child(room, "Tail", 35f, y).transform);
        Prefab.Set(zipline, "m_speedX", 8f);
    }

    // the mine: the character boards the cart, which rides the rails; a tap jumps the cart over the
    // lava between them
    static GameObject MineCartRoom()
    {
        GameObject go = Room<MineCartRoom>("MineCartRoom").gameObject;
        Object.DestroyImmediate(go.transform.Find("Floor").gameObject);
        Floor(go, 0f, 7.5f);
        Floor(go, 20f, 10f);
        GameObject cartObject = Box(go, "MineCart", 8.5f, 0.8f, 1.5f, 1f, true);
        Rigidbody2D cartBody = cartObject.AddComponent<Rigidbody2D>();
        cartBody.isKinematic = true;
        // heavy, as the cart's jump and path-end impulses are tuned for
        cartBody.mass = 60f;
        cartObject.AddComponent<SkeletonAnimation>();
        MineCart cart = cartObject.AddComponent<MineCart>();
        Prefab.Set(cart, "m_coverSkeletonAnimation", Named<SkeletonAnimation>(cartObject, "Cover"));
        Children(cart, "kBackWheelOnFlatVFXTransform", "kFrontWheelOnFlatVFXTransform", "kBackWheelOnUpSlopeVFXTransform", "kFrontWheelOnUpSlopeVFXTransform", "kBackWheelOnDownSlopeVFXTransform", "kFrontWheelOnDownSlopeVFXTransform");
        Prefab.Set(cart, "kPrefabWheelVFX", Vfx("WheelVFX"));
        Prefab.Set(cart, "kPrefabCrashVFX", Vfx("CrashVFX"));
        Prefab.Set(cart, "kPrefabShadowNormal", Piece("ShadowNormal"));
        Prefab.Set(cart, "kPrefabShadowOnDownSlope", Piece("ShadowOnDownSlope"));
        // the tap's jump (about 8 long) from before the hazard lands on the second rail
        Rail(go, 8f, 6f);
        Rail(go, 16.5f, 9.5f);
        Named<MineTrack>(go, "MineTrack", 8f, 0f);
        MineCartLava lava = Killer<MineCartLava>(go, "MineCartLava", 15.5f, -3f, 3f, 1f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_LAVA);
        Prefab.Set(lava, "m_lavaBGCoverRoot", new GameObject[0]);
        Part<MineCartHazard>(go, "MineCartHazard", 12f, 0.5f);
        // the buffer at the second rail's end, higher than a jump, throws the character out onto the floor
        Part<MineCartHazard>(go, "MineCartHazard", 24f, 4f, 1f, 8f);
        Part<TriggerForMineCartToMoveEnd>(go, "TriggerForMineCartToMoveEnd", 25.5f, 1f, 0.5f, 3f);
        Coins(go, 16f, 3f);
        // a bee over the second rail, above the riding character: a needless jump there meets it
        Killer<Killer>(go, "Bee", 22f, 3.5f, 0.8f, 0.8f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE);
        go.AddComponent<MineCartTuningParameters>();
        TriggerToSetCameraClampY clamp = Part<TriggerToSetCameraClampY>(go, "TriggerToSetCameraClampY", 8f, 5f, 0.5f, 20f);
        Prefab.Set(clamp, "minTransform", Prefab.Child(go, "ClampMin", 8f, -4f).transform);
        Prefab.Set(clamp, "maxTransform", Prefab.Child(go, "ClampMax", 8f, 8f).transform);
        return go;
    }

    // a rail the cart follows: an edge from x, length long, at the floor's height
    static void Rail(GameObject room, float x, float length)
    {
        GameObject rail = Prefab.Child(room, "MinePath", x, 0f);
        rail.layer = kFloorLayer;
        EdgeCollider2D edge = rail.AddComponent<EdgeCollider2D>();
        edge.points = new[] { Vector2.zero, new Vector2(length, 0f) };
        edge.isTrigger = true;
        rail.AddComponent<MinePath>();
    }

    // the holiday hut (an activity room): Santa sends presents and bubbles down the chimney onto the
    // belt; a tap turns the belt
    static GameObject HolidayHut()
    {
        HolidayHut room = Room<HolidayHut>("HolidayHut");
        GameObject go = room.gameObject;
        Children(room, "m_cameraTarget", "m_platform", "m_ceiling", "m_floorRight", "m_directionTag", "m_conveyorBelt", "m_chimneyAudioSource", "m_clockNeedle", "m_posReleaseLoot", "m_vfxChimneySuckBack", "m_gameplayCameraMinPos", "m_gameplayCameraMaxPos", "m_roomCharacter", "m_roomCharacterLeftMostPos", "m_roomCharacterRightMostPos");
        // the hut between its doors, walls that shut the character in on the belt until the clock ends
        Prefab.Set(room, "m_doorLeft", Box(go, "DoorLeft", 5.75f, 3f, 0.5f, 6f, false));
        Prefab.Set(room, "m_doorRight", Box(go, "DoorRight", 24.25f, 3f, 0.5f, 6f, false));
        room.transform.Find("m_cameraTarget").localPosition = new Vector3(15f, 4f, 0f);
        room.transform.Find("m_posReleaseLoot").localPosition = new Vector3(15f, 6f, 0f);
        room.transform.Find("m_gameplayCameraMinPos").localPosition = new Vector3(15f, -2f, 0f);
        room.transform.Find("m_gameplayCameraMaxPos").localPosition = new Vector3(15f, 12f, 0f);
        Prefab.Set(room, "m_ratioY", new CameraFixedRatio(0f));
        Prefab.Set(room, "m_cloudAnimators", new Animator[0]);
        Prefab.Set(room, "m_speedCharacter", 1f);
        // the belt stays level: the clock ends the game
        Prefab.Set(room, "m_platformRiseSpeed", 0f);
        Prefab.Set(room, "m_prefabLoot", Loot<Present>("Present"));
        Prefab.Set(room, "m_prefabPremiumLoot", Loot<GoldPresent>("GoldPresent"));
        // the hazard bubble lands on the belt, where the character runs into it
        GameObject bubble = Hazard<Killer>("BouncyBubble", 0.8f, 0.8f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DEFAULT).gameObject;
        bubble.GetComponent<BoxCollider2D>().isTrigger = false;
        Bubble(bubble);
        Prefab.Set(room, "m_prefabHazard", bubble);
        // one present, then one bubble, and the game's end 4 seconds later
        Prefab.Set(room, "m_easyDifficulty", With(Hazards<HazardCreaterSingle>(go, 15f, bubble), "TotalNumConfigs", "1", "ConfigPresentMinMaxDelayIntervalSuckback1", "1,1,1,1,0", "ConfigHazardMinMaxDelayIntervalSuckback1", "1,1,4,1,0", "PresentFirst1", "1"));
        Chimney chimney = Named<Chimney>(go, "Chimney", 15f, 8f);
        Prefab.Set(chimney, "m_room", room);
        // its clips' events drop what the room releases
        Animator chimneyAnimator = chimney.gameObject.AddComponent<Animator>();
        chimneyAnimator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { ChimneyClip("chimney_idle", null), ChimneyClip("chimney_release", "NotifyDropItemThroughChimney"), ChimneyClip("chimney_bubble", "NotifyDropHazardThroughChimney") } };
        Prefab.Set(room, "m_chimneyAnimator", chimneyAnimator);
        // entering shuts the doors; past the middle a tap turns the belt; at a wall it turns by itself
        string[] actions = { "ChangeDirectionL", "RisePlatform", "CanChangeDirection", "ChangeDirectionR", "ResetRun" };
        float[] places = { 6.8f, 7.5f, 15f, 23.8f, 27f };
        for (int i = 0; i < actions.Length; i++)
        {
            Prefab.Set(Part<RoomAction>(go, actions[i], places[i], 1f, 0.5f, 2f), "m_actionName", actions[i]);
        }
        Coins(go, 10f, 3f);
        GameObject poop = Hazard<Killer>("Poop", 0.4f, 0.4f, CharacterBase.eCharacterDeathCause.DEATH_CAUSE_POO).gameObject;
        poop.AddComponent<Poop>();
        // the bird stays by the left door, where its poop falls beside the belt's turn
        PoopingBirdHolidayHut bird = Named<PoopingBirdHolidayHut>(go, "PoopingBird", 6.5f, 7f);
        Children(bird, "m_bird", "m_poopSpawn", "m_warning", "m_sight", "m_sightVFX", "leftEdge", "rightEdge");
        Prefab.Set(bird, "m_poopPrefab", poop.transform);
        Prefab.Set(bird, "m_room", room);
        Prefab.Set(Part<RoomActionExit>(go, "RoomActionExit", 8.5f, 1f, 0.5f, 2f), "m_actionName", "ChangeDirection");
        return go;
    }

    // a present or bubble the chimney pushes out: a body that falls onto the belt and goes back up the
    // chimney at the end
    static void Bubble(GameObject go)
    {
        go.AddComponent<Rigidbody2D>();
        BouncyBubble bubble = go.AddComponent<BouncyBubble>();
        // no effect where it hits the floor
        Prefab.Set(bubble, "m_vfxHitFloorLocation", "");
        Prefab.Set(bubble, "m_speedBack", 10f);
        Prefab.Set(bubble, "m_speedScale", 2f);
    }

    // a present: its child, a trigger wider than the bubble, is picked up and hides the bubble
    static GameObject Loot<T>(string name) where T : Component
    {
        GameObject go = Piece(name);
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        Bubble(go);
        T present = Part<T>(go, "Pickup", 0f, 0f, 1.2f, 1.2f);
        foreach (string field in new[] { "m_vfxPrefab", "m_vfx1CoinPrefab", "m_vfx2CoinPrefab", "m_vfx3CoinPrefab" })
        {
            Prefab.Set(present, field, Vfx(name + "Vfx"));
        }
        return go;
    }

    static AnimationClip ChimneyClip(string name, string functionName)
    {
        AnimationClip clip = new AnimationClip { name = name, length = 0.5f };
        if (functionName != null)
        {
            clip.AddEvent(new AnimationEvent { functionName = functionName, time = 0.5f });
        }
        return clip;
    }
}
