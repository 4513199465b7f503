using Spine.Unity;
using UnityEngine;
using Xunit;

// Characters and skills on the stand-in's frame loop. The character is built as its prefab holds
// it: CharacterBase with its Rigidbody2D, SkeletonAnimation, renderer and a child collider tagged
// Player, plus the skill components under test.
public class CharacterTests
{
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
        return character;
    }

    static GameObject BuildFloor()
    {
        GameObject floor = new GameObject("Floor");
        floor.layer = LayerMask.NameToLayer("Floor");
        floor.AddComponent<BoxCollider2D>();
        return floor;
    }

    static Killer BuildKiller(CharacterBase.eCharacterDeathCause cause = CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE)
    {
        GameObject go = new GameObject("Killer");
        go.AddComponent<BoxCollider2D>();
        Killer killer = go.AddComponent<Killer>();
        typeof(Killer).GetField("deathCause", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(killer, cause);
        return killer;
    }

    static void Touch(Killer killer, CharacterBase character)
    {
        killer.gameObject.SendMessage("OnTriggerEnter2D", character.CCollider);
    }

    static void Land(CharacterBase character, GameObject floor)
    {
        character.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(floor.GetComponent<Collider2D>(), character.CCollider));
    }

    // A built effect prefab: the code plays its particles and sorts its renderer.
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
        foreach (string path in new[] { "VFX/againjump", "VFX/vfx_swimdown", "VFX/SwimBubbleTrail", "VFX/jumps_out_of_water" })
        {
            Resources.Provide(path, Vfx(path));
        }
    }

    [Fact]
    public void LandsOnTheFloorAndRuns()
    {
        Start();
        CharacterBase character = BuildCharacter();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_JUMPING);

        Land(character, BuildFloor());
        FrameLoop.Step();

        Assert.Equal(CharacterBase.eCharacterState.STATE_RUNNING, character.GetState());
        Assert.Equal(character.m_InitSpeed, character.CRigidbody.velocity.x, 3);
    }

    [Fact]
    public void JumpsAndDoubleJumps()
    {
        Start();
        CharacterBase character = BuildCharacter();
        FrameLoop.Step();
        Land(character, BuildFloor());
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        character.Jump();
        FrameLoop.Step();
        Assert.True(character.CRigidbody.velocity.y > 0f);
        FrameLoop.Run(0.2f);
        Assert.Equal(CharacterBase.eCharacterState.STATE_JUMPING, character.GetState());

        character.CRigidbody.velocity = new Vector2(character.CRigidbody.velocity.x, -1f);
        character.Jump();
        FrameLoop.Step();
        Assert.True(character.CRigidbody.velocity.y > 0f);
        Assert.Contains(character.GetCurrentAnimation(), new[] { CharacterBase.DOUBLE_JUMP_ANIMATION, CharacterBase.CACHE_JUMP_ANIMATION });
    }

    [Fact]
    public void SwimsAndDives()
    {
        Start();
        CharacterBase character = BuildCharacter();
        character.m_vfxDropInWater = Vfx("Splash");
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        character.DropInWater(0f);
        Assert.Equal(CharacterBase.eCharacterState.STATE_SWIMMING, character.GetState());

        character.SwimDive();
        FrameLoop.Step();
        Assert.Equal(-CharacterBase.SWIM_DIVE_FORCE, character.CRigidbody.velocity.y, 3);
    }

    [Fact]
    public void FlapsWithWingsAndDropsThem()
    {
        Start();
        CharacterBase character = BuildCharacter();
        GameObject wingsObject = new GameObject("Equip_wings");
        wingsObject.AddComponent<Rigidbody2D>();
        FlyWithWings wings = wingsObject.AddComponent<FlyWithWings>();
        FrameLoop.Step();

        wings.Setup(character.transform);
        character.AddFlyBehavior(wings);
        character.Flap();
        FrameLoop.Step();

        Assert.Equal(CharacterBase.eCharacterState.STATE_FLAPPING, character.GetState());
        Assert.True(character.CRigidbody.velocity.y > 0f);
        Assert.Equal(character.transform, wings.transform.parent);

        wings.DropProp();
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
        Assert.Equal(-3f, character.CRigidbody.velocity.y, 3);
        character.SprintFall(2f);
        Assert.Equal(-6f, character.CRigidbody.velocity.y, 3);
        character.SlowFall();
        Assert.Equal(-3f, character.CRigidbody.velocity.y, 3);

        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);
        float gravity = character.CRigidbody.gravityScale;
        character.ReverseGravity();
        Assert.Equal(-gravity, character.CRigidbody.gravityScale, 3);
    }

    [Fact]
    public void DeathByKillerPutsTheCharacterOnCooldown()
    {
        Start();
        CharacterManager manager = Singleton<CharacterManager>.Instance();
        manager.GetCharacterInfo(101).ClearColdDown();
        manager.SetSelectedCharacter(101);
        CharacterBase character = BuildCharacter(101);
        character.m_vfxBloodPrefab = Vfx("Blood");
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        Touch(BuildKiller(), character);
        Assert.True(character.IsDead());

        FrameLoop.Run(2.5f);
        Assert.True(manager.GetCharacterInfo(101).IsColdDown());
        Assert.True(PlayerPrefsX.GetFloat("CharacterIndex_101_ColdDowmRemaining", 0f) > 0f);
        Assert.Equal(0, CharacterManager.LastSelectedCharIndex);
        Assert.False(manager.GetRandomAvailableCharacter().IsColdDown());
    }

    [Fact]
    public void CactusSavesFromAKillerOnce()
    {
        Start();
        CharacterBase character = BuildCharacter();
        character.gameObject.AddComponent<SkillCactus>();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        Touch(BuildKiller(), character);
        Assert.False(character.IsDead());
        FrameLoop.Run(3f);

        Touch(BuildKiller(), character);
        Assert.True(character.IsDead());
    }

    [Fact]
    public void HazardSkillNeutralisesKillersWhileLaunchedAndRunsOut()
    {
        Start();
        CharacterBase character = BuildCharacter();
        SkillEatRobot skill = character.gameObject.AddComponent<SkillEatRobot>();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        Killer first = BuildKiller();
        Touch(first, character);
        Assert.False(character.IsDead());
        Assert.True(skill.IsLaunch);
        Assert.False(first.GetComponent<Collider2D>().enabled);

        FrameLoop.Run(5f);
        Assert.False(skill.IsLaunch);

        Touch(BuildKiller(), character);
        Assert.True(character.IsDead());
    }

    [Fact]
    public void EatKillerSkillEatsTheHazard()
    {
        Start();
        CharacterBase character = BuildCharacter();
        character.gameObject.AddComponent<SkillEatKiller>();
        FrameLoop.Step();
        character.SetState(CharacterBase.eCharacterState.STATE_RUNNING);

        Killer killer = BuildKiller();
        Touch(killer, character);

        Assert.False(character.IsDead());
        Assert.False(killer.gameObject.activeSelf);
    }

    [Fact]
    public void UnlockAndLockAreKeptUnderTheCloudRestoreKeys()
    {
        Start();
        CharacterManager manager = Singleton<CharacterManager>.Instance();

        manager.Unlock(106);
        Assert.True(manager.IsUnlocked(106));
        Assert.Equal(1, PlayerPrefsX.GetInt("CurrentOwnedCharacter_106", 0));

        manager.SetSelectedCharacter(106);
        manager.Lock(106);
        Assert.False(manager.IsUnlocked(106));
        Assert.Equal(0, PlayerPrefsX.GetInt("CurrentOwnedCharacter_106", 1));
        Assert.NotEqual(106, manager.GetSelectedCharacter());

        manager.Lock(101);
        Assert.True(manager.IsUnlocked(101));
    }

    [Fact]
    public void LevelUpRaisesTheSkillLevelAndSkin()
    {
        Start();
        CharacterManager manager = Singleton<CharacterManager>.Instance();
        CharacterManager.CharacterInfo info = manager.GetCharacterInfo(128);
        int level = info.m_level;
        float before = manager.GetSkillLevelInfo(128, level).m_skillAttributes["NumberRange"];

        if (manager.LevelUp(128))
        {
            Assert.Equal(level + 1, info.m_level);
            Assert.Equal(info.m_level - 1, info.SelectedSkinIndex);
            Assert.True(manager.GetSkillLevelInfo(128, info.SkillLevel).m_skillAttributes["NumberRange"] > before);
        }
        else
        {
            Assert.True(info.IsMaxLevel());
        }
    }
}
