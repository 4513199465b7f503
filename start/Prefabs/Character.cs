// The prefabs of the characters: one for each row of the character table, built from the row, with
// the skill components its skill id names.
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;

public static class CharacterPrefabs
{
    const string PATH_PREFIX = "Characters/";
    const int PLAYER_LAYER = 9;

    // the effects the characters share, as prefab references do
    static GameObject s_blood;
    static GameObject s_dropInWater;
    static GameObject s_cut;

    public static void Provide()
    {
        s_blood = SceneObjectPrefabs.Vfx("VFXBlood");
        s_dropInWater = SceneObjectPrefabs.Vfx("VFXDropInWater");
        s_cut = SceneObjectPrefabs.Vfx("VFXCut");
        foreach (CharacterManager.CharacterInfo info in CharacterManager.GetTableCharacters())
        {
            Resources.Provide(PATH_PREFIX + info.m_prefabName, Build(info));
        }
    }

    // the skeleton, its body falling as the run is tuned for (tagged Player, as a collision names the
    // body's object), the collider "Body" tagged Player, the ground shadow, sound, CharacterBase and
    // the row's skill
    static GameObject Build(CharacterManager.CharacterInfo info)
    {
        GameObject go = Prefab.Root(info.m_prefabName);
        go.tag = "Player";
        go.layer = PLAYER_LAYER;
        go.AddComponent<SkeletonAnimation>();
        go.AddComponent<MeshRenderer>();
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 2f;
        body.freezeRotation = true;
        go.AddComponent<AudioSource>();

        GameObject bodyCollider = Prefab.Child(go, "Body");
        bodyCollider.tag = "Player";
        bodyCollider.layer = PLAYER_LAYER;
        BoxCollider2D box = bodyCollider.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1f, 2f);
        box.offset = new Vector2(0f, 1f);
        Prefab.Child<SpriteRenderer>(go, "character_shadow");

        // a skin for each level
        Prefab.Set(go.AddComponent<TransformSkins>(), "m_skinNames", new[] { "skin0", "skin1", "skin2" });

        CharacterBase character = go.AddComponent<CharacterBase>();
        character.m_characterIndex = info.m_index;
        character.m_vfxBloodPrefab = s_blood;
        character.m_vfxDropInWater = s_dropInWater;
        character.m_vfxCut = s_cut;
        // the shadow's tuning with its default values, as the inspector shows them
        Prefab.Set(character, "m_shadowInfo", Activator.CreateInstance(typeof(CharacterBase).GetNestedType("ShadowInfo", BindingFlags.NonPublic), true));
        AddSkill(go, info.m_skillId);
        return go;
    }

    static GameObject Vfx(string name)
    {
        return SceneObjectPrefabs.Vfx(name);
    }

    // the skill components of a skill id (CharacterManager's skill table names them)
    static void AddSkill(GameObject go, int skillId)
    {
        switch (skillId)
        {
            case 1:
                SkillShield shield = go.AddComponent<SkillShield>();
                shield.m_prefabShield = Prefab.Root("Shield");
                shield.m_vfxShieldBurst = Vfx("VFXShieldBurst");
                break;
            case 2: go.AddComponent<SkillAgainJump>(); break;
            case 3: go.AddComponent<SkillEscapeChaser>(); break;
            case 4: go.AddComponent<SkillSpeedUp>(); break;
            case 5:
                go.AddComponent<SkillShell>();
                // Turbit's skill is the one the tutorial teaches
                go.AddComponent<TutorialTeachSkill>();
                break;
            case 6: go.AddComponent<SkillStoneSkin>(); break;
            case 7: go.AddComponent<SkillDoubleCoin>(); break;
            case 8: go.AddComponent<SkillDropGift>(); break;
            case 9: Prefab.Set(go.AddComponent<SkillRevive>(), "m_vfxRevive", Vfx("VFXRevive")); break;
            case 10:
                SkillEatDust dust = go.AddComponent<SkillEatDust>();
                Prefab.Set(dust, "m_vfxPrefab", Vfx("VFXEatDust"));
                Prefab.Set(dust, "m_vfxHandstand", Vfx("VFXHandstand"));
                Prefab.Set(dust, "m_killerTypes", new List<CharacterBase.eCharacterDeathCause> { CharacterBase.eCharacterDeathCause.DEATH_CAUSE_DUST });
                break;
            case 11: RepelVfx(SkillChild(go, "SkillRepelGhost").AddComponent<SkillRepelGhost>()); break;
            case 12:
                GameObject progress = Prefab.Child(go, "CoinProgress", 0f, 3f);
                SkillGhostForm ghost = go.AddComponent<SkillGhostForm>();
                Prefab.Set(ghost, "m_coinProgress", progress);
                Prefab.Set(ghost, "m_coinProgressBar", Prefab.Child(progress, "Bar").transform);
                break;
            case 13: Prefab.Set(go.AddComponent<SkillBirdNana>(), "m_vfxVomit", Vfx("VFXVomit")); break;
            case 14:
                SkillIceQueen queen = go.AddComponent<SkillIceQueen>();
                queen.m_isIceQueen = true;
                Prefab.Set(queen, "m_roulette", Resources.Load("SceneObjects/Skills/Roulette"));
                break;
            case 15:
                SkillMoose moose = go.AddComponent<SkillMoose>();
                moose.m_vfxPowerUp = Vfx("VFXPowerUp");
                moose.m_vfxActivate = Vfx("VFXActivate");
                moose.m_vfxDeactivate = Vfx("VFXDeactivate");
                moose.m_vfxUse = Vfx("VFXUse");
                moose.m_vfxEatFish = Vfx("VFXEatFish");
                break;
            case 16:
                SkillEnemyChangePresent present = SkillChild(go, "SkillEnemyChangePresent").AddComponent<SkillEnemyChangePresent>();
                present.m_vfxTurnToGold = Vfx("VFXTurnToPresent");
                Prefab.Set(present, "m_presentPrefab", PresentPrefab());
                break;
            case 17: go.AddComponent<SkillCNYDog>(); break;
            case 18: go.AddComponent<SkillHoleUp>(); break;
            case 19: RepelVfx(SkillChild(go, "SkillRepelSlime").AddComponent<SkillRepelSlime>()); break;
            case 20:
                // the fire on the matchstick's head
                AttachmentFire fire = go.AddComponent<AttachmentFire>();
                Prefab.Set(fire, "m_normalFire", Vfx("VFXNormalFire"));
                Prefab.Set(fire, "m_specialFire", Vfx("VFXSpecialFire"));
                go.AddComponent<SkillEatFire>();
                break;
            case 21:
                Prefab.Set(go.AddComponent<SkillBirthKid>(), "m_vfxBirth", Vfx("VFXBirth"));
                go.AddComponent<SkillKid>();
                break;
            case 22: Prefab.Set(go.AddComponent<SkillCactus>(), "m_vfxSick", Vfx("VFXSick")); break;
            case 23:
                // the wider trigger that catches the coins around the character
                SkillImproveCoin improve = go.AddComponent<SkillImproveCoin>();
                GameObject region = Prefab.Child(go, "CoinRegion");
                CircleCollider2D regionCollider = region.AddComponent<CircleCollider2D>();
                regionCollider.radius = 3f;
                regionCollider.isTrigger = true;
                region.AddComponent<TriggerCallParent>().m_third = improve;
                Prefab.Set(improve, "m_collider", regionCollider);
                break;
            case 24: go.AddComponent<SkillScoreMultiple>(); break;
            case 25:
                SkillEatFish fish = go.AddComponent<SkillEatFish>();
                Prefab.Set(fish, "m_vfxEatFish", Vfx("VFXEatFish"));
                Mouth(go).m_parent = fish;
                break;
            case 26:
                SkillShroom shroom = go.AddComponent<SkillShroom>();
                shroom.mSkillRoot = Prefab.Child(go, "SkillRoot");
                shroom.skillParticle = Prefab.Child<ParticleSystem>(shroom.mSkillRoot, "SkillParticle");
                break;
            case 27:
                Prefab.Set(go.AddComponent<SkillBefriendBee>(), "m_killerTypes", new List<CharacterBase.eCharacterDeathCause> { CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE });
                break;
            case 28:
                go.AddComponent<Launcher>();
                // the bird poop room's bird shoots at these intervals (CreateCoin copies them): often
                // enough to meet the short while it hovers in the view
                SkillCreateCoin createCoin = go.AddComponent<SkillCreateCoin>();
                createCoin.m_minInterval = 0.5f;
                createCoin.m_maxInterval = 1f;
                break;
            case 29: go.AddComponent<SkillDreamland>().m_dreamland = Prefab.Root("CameraEffectsClouds"); break;
            case 30: go.AddComponent<SkillDropKey>(); break;
            case 31: go.AddComponent<SkillEatRobot>(); break;
            case 32: SkillChild(go, "SkillEnemyChangeCoin").AddComponent<SkillEnemyChangeCoin>().m_vfxTurnToGold = Vfx("VFXTurnToGold"); break;
            case 33: go.AddComponent<SkillFlapBonus>(); break;
            case 34: go.AddComponent<SkillFreeRegen>(); break;
            case 35: go.AddComponent<SkillJumpBonus>(); break;
            case 36: go.AddComponent<SkillNoEasy>(); break;
            case 37: go.AddComponent<SkillNoiseEffect>(); break;
            case 38: go.AddComponent<SkillPlayFireworks>().m_fireworks = Vfx("VFXFireworks"); break;
            // its ten coins fly out in one fan, one a frame
            case 39: go.AddComponent<SkillScatterCoin>().m_interval = 0f; break;
            case 40: go.AddComponent<SkillSepiaToneEffect>().m_prefabShader = Shader.Find("Hidden/Sepiatone Effect"); break;
            case 41: go.AddComponent<SkillSetGray>().m_prefabShader = Shader.Find("Hidden/Grayscale Effect"); break;
            case 42: go.AddComponent<SkillShout>().m_audios = new[] { new AudioClip(), new AudioClip() }; break;
            case 43: Prefab.Set(go.AddComponent<Skill72ChangeFake>(), "m_fakeSignPrefab", Prefab.Root("FakeSign")); break;
            case 44: Prefab.Set(go.AddComponent<SkillBoat>(), "m_boatPrefab", Prefab.Root("Boat")); break;
            case 45:
                SkillEatKiller eater = go.AddComponent<SkillEatKiller>();
                Prefab.Set(eater, "m_vfxEat", Vfx("VFXEat"));
                Mouth(go).m_secondParent = eater;
                break;
            case 46: go.AddComponent<SkillGodMode>(); break;
            case 47: go.AddComponent<SkillScaleEnemy>(); break;
        }
    }

    // a skill that reaches around the character: its own trigger circle and sound, on a child
    static GameObject SkillChild(GameObject go, string name)
    {
        GameObject child = Prefab.Child(go, name);
        CircleCollider2D reach = child.AddComponent<CircleCollider2D>();
        reach.radius = 2f;
        reach.isTrigger = true;
        child.AddComponent<AudioSource>();
        return child;
    }

    static void RepelVfx(SkillCombo skill)
    {
        // the reach in the game's character scale (SkillBirdNana's 0.55): grown by the skill's 1.5 it
        // stays within the wave's radius
        skill.transform.localScale = Vector3.one * 0.55f;
        Prefab.Set(skill, "m_textShow", Prefab.Text(skill.gameObject, "TextShow"));
        foreach (string field in new[] { "m_vfxPowerUp", "m_vfxActivate", "m_vfxBlast", "m_vfxDeactivate", "m_vfxPowerUpUse" })
        {
            Prefab.Set(skill, field, Vfx("VFX" + field.Substring(5)));
        }
    }

    // the mouth that eats what comes near: a trigger tagged Skill that tells the skill
    static TriggerCallParent Mouth(GameObject go)
    {
        GameObject mouth = Prefab.Child(go, "Mouth", 0.8f, 1f);
        mouth.tag = "Skill";
        mouth.AddComponent<CircleCollider2D>().isTrigger = true;
        return mouth.AddComponent<TriggerCallParent>();
    }

    static GameObject PresentPrefab()
    {
        GameObject go = Prefab.Root("Present");
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Present>();
        return go;
    }
}
