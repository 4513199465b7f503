// The prefabs of the scene objects, VFX and coins, and the game camera.
using System.Collections.Generic;
using UnityEngine;

public static class SceneObjectPrefabs
{
    /// <summary>
    /// Each path names one effect; the part after the first slash becomes the effect's object name,
    /// and the whole path, with its case kept (two entries start with lowercase "vfx/"), becomes
    /// the key it is provided under.
    /// </summary>
    static readonly string[] VFX_PATHS =
    {
        "VFX/againjump", "VFX/vfx_swimdown", "VFX/jumps_out_of_water", "VFX/SwimBubbleTrail", "VFX/SwimmingDeath_mian",
        "VFX/ChaserSprint_small", "VFX/Dinosaur_firework", "VFX/FireBall_boom", "VFX/fireball_ashes", "VFX/ghost_vfx",
        "VFX/VfxCharacterDeathElectricity", "VFX/bighead_suck", "VFX/VFXCoin", "VFX/VFXCoinSequenceCollected",
        "VFX/VFXBarrelTrail", "VFX/mine_lava_smoke", "VFX/mine_lava_smoke_front", "VFX/VFXLavaSplash",
        "VFX/VFXSpeedTrailCircus", "VFX/VFXTentacleStrangle", "vfx/GhostRoom_ghostfire", "vfx/VFXSneeze",
    };

    /// <summary>
    /// Builds every scene prefab in code and hands each one to Resources.Provide under a string
    /// key, grouped by key prefix: effects, coins and banner, skills, equipment, mission tags and
    /// triggers, then the camera.
    /// </summary>
    public static void Provide()
    {
        foreach (string path in VFX_PATHS)
        {
            // For "VFX/FireBall_boom" the first slash is at index 3, so Substring(4) gives
            // "FireBall_boom"; a path without a slash would give IndexOf -1, start 0, and use the
            // whole path as the name.
            Resources.Provide(path, Vfx(path.Substring(path.IndexOf('/') + 1)));
        }
        // The key and the coin's root name both come from the enum's ToString, so
        // "SceneObjects/GoldCoin" holds a root named "GoldCoin".
        foreach (Coin.Type type in new[] { Coin.Type.CopperCoin, Coin.Type.SliverCoin, Coin.Type.GoldCoin })
        {
            Resources.Provide("SceneObjects/" + type, CoinPrefab(type));
        }
        Resources.Provide("SceneObjects/RoomInfoBanner", BannerPrefab());
        // what every launcher of the code shoots: a coin that flies, bounces on the floor and is picked up
        GameObject bullet = Trigger(Prefab.Root("Bullet"), 0.3f);
        // A dynamic body with default gravity lets the coin fall and bounce, unlike the scene
        // coins, which get no body.
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<CoinFollow>();
        bullet.AddComponent<BulletCoin>();
        Resources.Provide("SceneObjects/Bullet", bullet);

        // Fader returns the FadeInOut it added, so .gameObject is needed to register the object
        // itself.
        Resources.Provide("SceneObjects/Skills/SkillBg", Fader(Prefab.Root("SkillBg")).gameObject);
        Resources.Provide("SceneObjects/Skills/CharacterEmotion", Emotion("CharacterEmotion"));
        Resources.Provide("SceneObjects/Skills/CharacterEmotionNum", Emotion("CharacterEmotionNum"));
        Resources.Provide("SceneObjects/Skills/Roulette", RoulettePrefab());
        // AddComponent returns the CoinBox, and .gameObject takes it back to the trigger object
        // that gets registered.
        Resources.Provide("SceneObjects/Skills/DropCoinBox", Trigger(Prefab.Root("DropCoinBox"), 0.5f).AddComponent<CoinBox>().gameObject);
        Resources.Provide("SceneObjects/Skills/OneRevive", HeartPrefab());
        Rebirth flower = Trigger(Prefab.Root("RebirthFlower"), 0.5f).AddComponent<Rebirth>();
        // This effect, like the other effects built for a component field, is a separate root
        // referenced by the field and not provided under any key.
        flower.m_vfxDisappear = Vfx("VFXRebirthDisappear");
        Resources.Provide("SceneObjects/Skills/RebirthFlower", flower.gameObject);
        Resources.Provide("SceneObjects/Skills/ItemPortal", Trigger(Prefab.Root("ItemPortal"), 0.5f));

        Resources.Provide("SceneObjects/Equipment/Umbrella", UmbrellaPrefab());
        Resources.Provide("SceneObjects/Equipment/FlyWings", WingsPrefab("FlyWings"));
        Resources.Provide("SceneObjects/Equipment/HorseWings", WingsPrefab("HorseWings"));
        Resources.Provide("SceneObjects/Equipment/Vacuum", VacuumPrefab());

        // The tag's icon and particle children are found by the names "Icon" and "Vfx" under the
        // new root.
        MissionTagInPlayer tag = Prefab.Root("MissionIconTag").AddComponent<MissionTagInPlayer>();
        tag.iconTag = Prefab.Child<SpriteRenderer>(tag.gameObject, "Icon");
        tag.vfx = Prefab.Child<ParticleSystem>(tag.gameObject, "Vfx");
        // one icon for each icon index of the mission table
        tag.missionSprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        Resources.Provide("SceneObjects/Mission/MissionIconTag", tag.gameObject);
        Resources.Provide("SceneObjects/Mission/MissionTimeTag", TimeTagPrefab("MissionTimeTag"));
        Resources.Provide("SceneObjects/Mission/MissionTimeTagWhite", TimeTagPrefab("MissionTimeTagWhite"));
        // triggers the character carries, which the rooms' mission hazards look for by their tag
        Resources.Provide("SceneObjects/Mission/MissionTrigger", MissionTriggerPrefab("MissionTrigger", 1f));
        Resources.Provide("SceneObjects/Mission/MissionTriggerLarge", MissionTriggerPrefab("MissionTriggerLarge", 3f));
        // The rectangle variant uses a box collider at its default size instead of a circle, but
        // carries the same "Mission" tag and MissionTrigger as the round ones.
        GameObject rect = Prefab.Root("MissionRectTrigger");
        rect.tag = "Mission";
        rect.AddComponent<BoxCollider2D>().isTrigger = true;
        rect.AddComponent<MissionTrigger>();
        Resources.Provide("SceneObjects/Mission/MissionRectTrigger", rect);

        Resources.Provide("Prefabs/GameCamera", CameraPrefab());
    }

    // a one-second effect: the code plays its particles and sorts its renderer
    public static GameObject Vfx(string name)
    {
        GameObject go = Prefab.Root(name);
        // The particle system's duration is set by its field name "m_duration", which is what
        // makes the effect last one second.
        Prefab.Set(go.AddComponent<ParticleSystem>(), "m_duration", 1f);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// Returns the same object it was given, so calls can nest, as in Trigger(Prefab.Root(...), r);
    /// the radius is in the object's local units.
    /// </summary>
    static GameObject Trigger(GameObject go, float radius)
    {
        CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = true;
        return go;
    }

    /// <summary>
    /// Coins get a 0.4 trigger, a bit smaller than the 0.5 of the skill items, plus a sprite,
    /// follow behaviour and their type written into "m_coinType".
    /// </summary>
    static GameObject CoinPrefab(Coin.Type type)
    {
        GameObject go = Trigger(Prefab.Root(type.ToString()), 0.4f);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CoinFollow>();
        Prefab.Set(go.AddComponent<Coin>(), "m_coinType", type);
        return go;
    }

    static GameObject BannerPrefab()
    {
        GameObject go = Prefab.Root("RoomInfoBanner");
        RoomInfoBanner banner = go.AddComponent<RoomInfoBanner>();
        Prefab.Set(banner, "m_textName", Prefab.Child<tk2dTextMesh>(go, "Name"));
        Prefab.Set(banner, "m_textLevel", Prefab.Child<tk2dTextMesh>(go, "Level"));
        // The marks are stored in the order Easy, Medium, Hard, so a difficulty used as an index
        // picks its mark by that position.
        Prefab.Set(banner, "m_difficultyMarks", new[] { Prefab.Child(go, "Easy"), Prefab.Child(go, "Medium"), Prefab.Child(go, "Hard") });
        return go;
    }

    static FadeInOut Fader(GameObject go)
    {
        go.AddComponent<SpriteRenderer>();
        return go.AddComponent<FadeInOut>();
    }

    static GameObject Emotion(string name)
    {
        GameObject go = Prefab.Root(name);
        CharacterEmotion emotion = go.AddComponent<CharacterEmotion>();
        // The fade works on the "Icon" child, which gets its own SpriteRenderer and FadeInOut, not
        // on the emotion's root.
        emotion.m_fadeInOut = Fader(Prefab.Child(go, "Icon"));
        emotion.m_textSkillNum = Prefab.Child<TextMesh>(go, "SkillNum");
        return go;
    }

    static GameObject RoulettePrefab()
    {
        GameObject go = Prefab.Root("Roulette");
        Roulette roulette = go.AddComponent<Roulette>();
        Prefab.Set(roulette, "m_pointer", Prefab.Child(go, "Pointer").transform);
        Prefab.Set(roulette, "m_winArea", Prefab.Child(go, "WinArea").transform);
        return go;
    }

    static GameObject HeartPrefab()
    {
        // The heart is a 0.5 trigger with two particle children, "VfxInit" and "VfxAttach", and a
        // separate disappear effect.
        GameObject go = Trigger(Prefab.Root("OneRevive"), 0.5f);
        ItemOneRevive heart = go.AddComponent<ItemOneRevive>();
        heart.m_vfxDisappear = Vfx("VFXHeartDisappear");
        heart.m_vfxInit = Prefab.Child<ParticleSystem>(go, "VfxInit");
        heart.m_vfxAttach = Prefab.Child<ParticleSystem>(go, "VfxAttach");
        return go;
    }

    // what an equipment plays as it is put on and taken off
    static void EquipmentVfx(GameObject go)
    {
        go.AddComponent<AudioSource>();
        EquipmentAddVfx vfx = go.AddComponent<EquipmentAddVfx>();
        vfx.m_vfxAttachPrefab = Vfx("VFXEquipmentAttach");
        vfx.m_vfxDetachPrefab = Vfx("VFXEquipmentDetach");
    }

    static GameObject UmbrellaPrefab()
    {
        GameObject go = Prefab.Root("Umbrella");
        go.AddComponent<Spine.Unity.SkeletonAnimation>();
        // it swings on the character's hat by its torque
        go.AddComponent<Rigidbody2D>().gravityScale = 0f;
        EquipmentVfx(go);
        go.AddComponent<Umbrella>();
        return go;
    }

    static GameObject WingsPrefab(string name)
    {
        GameObject go = Prefab.Root(name);
        // Kinematic, so the wings are moved by their code and animator and are not pushed by
        // physics.
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<Animator>();
        EquipmentVfx(go);
        go.AddComponent<FlyWithWings>();
        return go;
    }

    static GameObject VacuumPrefab()
    {
        // its suction, which the ghosts know by the tag
        GameObject go = Prefab.Root("Vacuum");
        go.tag = "Vacuum";
        // The box is a trigger only, so the suction overlaps things without blocking them.
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        EquipmentVfx(go);
        Vacuum vacuum = go.AddComponent<Vacuum>();
        // The skeleton, the active effect object and the eat effect are all written into Vacuum's
        // fields by name.
        Prefab.Set(vacuum, "m_vacuumSkeleton", Prefab.Child<Spine.Unity.SkeletonAnimation>(go, "Skeleton"));
        GameObject active = Prefab.Child(go, "VfxActive");
        Prefab.Child<ParticleSystem>(active, "Suction");
        Prefab.Set(vacuum, "m_vfxActive", active);
        Prefab.Set(vacuum, "m_vfxEatPrefab", Vfx("VFXVacuumEat"));
        // the body it lies on the floor with once dropped
        GameObject self = Prefab.Child(go, "ColliderSelf");
        self.AddComponent<BoxCollider2D>();
        // The solid collider starts switched off in the prefab, so it only blocks things once it
        // is turned on.
        self.SetActive(false);
        Prefab.Set(vacuum, "m_colliderSelf", self);
        return go;
    }

    static GameObject TimeTagPrefab(string name)
    {
        GameObject go = Prefab.Root(name);
        go.AddComponent<MissionTimeTagInPlayer>().timeMesh = Prefab.Child<tk2dTextMesh>(go, "Time");
        return go;
    }

    /// <summary>
    /// Shared by the normal trigger (radius 1) and the large one (radius 3); both differ only in
    /// name and circle size.
    /// </summary>
    static GameObject MissionTriggerPrefab(string name, float radius)
    {
        GameObject go = Trigger(Prefab.Root(name), radius);
        go.tag = "Mission";
        go.AddComponent<MissionTrigger>();
        return go;
    }

    // the camera as the first scene holds it (the start copies it into the scene)
    static GameObject CameraPrefab()
    {
        GameObject go = Prefab.Root("GameCamera");
        go.tag = "MainCamera";
        // Orthographic, as the 2D scenes need, with an audio listener on the same object.
        go.AddComponent<Camera>().orthographic = true;
        go.AddComponent<AudioListener>();
        go.AddComponent<AudioSource>();
        go.AddComponent<CameraFollow>();
        go.AddComponent<CameraZoom>();
        go.AddComponent<CameraMove>();
        // off until SkillNoiseEffect turns it on
        go.AddComponent<NoiseEffect>().enabled = false;
        // GameCamera links the "ScreenCam" child camera and the "BlackBG" child, found by name
        // under the root.
        GameCamera camera = go.AddComponent<GameCamera>();
        camera.m_screenCam = Prefab.Child<Camera>(go, "ScreenCam");
        camera.m_blackBG = Prefab.Child(go, "BlackBG");
        return go;
    }
}
