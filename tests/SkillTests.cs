using UnityEngine;
using Xunit;

// Skills in a run from the start's scene: the player's character runs from the main room into the
// room just unlocked, which comes next.
public class SkillTests
{
    // the start's scene past the consent and the tutorial, with that character chosen at that level
    // and that room unlocked as the room selection unlocks it; the run has started
    static CharacterBase Run(int charId, int roomId, int level = 1)
    {
        TestWorld.Fresh();
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        SingletonBehaviour<TutorialManager>.Instance().Reset(true);
        SingletonBehaviour<TutorialManager>.Instance().SetActive(false);
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        characters.Unlock(charId);
        while (characters.GetCharacterInfo(charId).m_level < level)
        {
            characters.GetCharacterInfo(charId).LevelUp();
        }
        characters.SetSelectedCharacter(charId);
        Singleton<RoomManager>.Instance().Unlock(roomId);
        Singleton<RoomManager>.Instance().InitCurRooms();
        Program.BuildScene();
        FrameLoop.Run(3f);
        Program.Touch("BtnPlay");
        return SingletonBehaviour<GameController>.Instance().GetCharacter();
    }

    static Room ActiveRoom()
    {
        return SingletonBehaviour<GameController>.Instance().GetActiveRoom();
    }

    // the run goes on until it is in that room
    static void RunTo(int roomId)
    {
        for (int i = 0; i < 200 && ActiveRoom().GetRoomID() != roomId; i++)
        {
            FrameLoop.Run(0.1f);
        }
        Assert.Equal(roomId, ActiveRoom().GetRoomID());
    }

    [Fact]
    public void TheMooseGrowsInTheIceRoom()
    {
        CharacterBase moose = Run(112, 10);
        Vector3 scale = moose.transform.localScale;
        RunTo(10);
        FrameLoop.Run(0.5f);

        Assert.True(moose.GetComponent<SkillMoose>().IsLaunch);
        Assert.Equal(scale.x * 1.5f, moose.transform.localScale.x, 3);
    }

    // the birds aim at the hiding character: their poop uses up a hide instead of killing it, and
    // it comes out when they fly away
    [Fact]
    public void TheHoleUpHidesFromTheBirdsPoop()
    {
        CharacterBase elf = Run(159, 6, 2);
        SkillHoleUp holeUp = elf.GetComponent<SkillHoleUp>();
        RunTo(6);
        FrameLoop.Run(5f);

        Assert.Empty(Object.FindObjectsOfType<BirdPoop>());
        Assert.False(elf.IsDead());
        Assert.Equal(1, TestWorld.GetField<int>(holeUp, "m_count"));
        Assert.Equal(0, TestWorld.GetField<int>(holeUp, "m_lockCount"));
    }

    // the guardian's shield comes up as the run starts and takes the first sting for it
    [Fact]
    public void TheShieldTakesTheFirstHit()
    {
        CharacterBase guardian = Run(105, 3);
        SkillShield shield = guardian.GetComponent<SkillShield>();
        RunTo(3);
        Assert.True(shield.IsEffective(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE));

        for (int i = 0; i < 500 && shield.IsEffective(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE); i++)
        {
            FrameLoop.Step();
        }
        Assert.False(shield.IsEffective(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_BEE));
        Assert.False(guardian.IsDead());
    }

    static float X(CharacterBase character)
    {
        return character.transform.position.x - ActiveRoom().transform.position.x;
    }

    // the run goes on until the character is that far into the room or dead
    static void RunPast(CharacterBase character, float x)
    {
        for (int i = 0; i < 300 && X(character) < x && !character.IsDead(); i++)
        {
            FrameLoop.Run(0.05f);
        }
    }

    // the laser kills, the rewind brings a new character back to the room's start and it runs on
    [Fact]
    public void TheReviveRunsOnAfterTheRewind()
    {
        CharacterBase cutter = Run(110, 16);
        RunTo(16);
        RunPast(cutter, 30f);
        Assert.True(cutter.IsDead());

        GameController gc = SingletonBehaviour<GameController>.Instance();
        for (int i = 0; i < 100 && (gc.GetCharacter() == cutter || gc.GetGameState() != GameController.eGameState.PLAYING); i++)
        {
            FrameLoop.Run(0.1f);
        }
        FrameLoop.Run(1f);
        Assert.Equal(CharacterBase.eCharacterState.STATE_RUNNING, gc.GetCharacter().GetState());
        Assert.True(gc.GetCharacter().CRigidbody.velocity.x > 0f);
    }

    // the boat crosses the tank and the character climbs out onto the floor beyond
    [Fact]
    public void TheBoatEndsOnTheFloorPastTheWater()
    {
        CharacterBase sailor = Run(140, 2);
        RunTo(2);
        RunPast(sailor, 26f);

        Assert.False(sailor.IsDead());
        Assert.True(X(sailor) >= 26f);
        Assert.True(sailor.transform.position.y > -0.1f);
    }

    // the slime pillar in reach sets off the wave, which pushes it down out of the way
    [Fact]
    public void TheWavePushesTheSlimePillarAway()
    {
        CharacterBase slimer = Run(144, 4);
        RunTo(4);
        RunPast(slimer, 14f);

        Assert.False(slimer.IsDead());
        Assert.True(Object.FindObjectOfType<SlimePillar>().IsAlreadyAffectedBySkill);
    }

    // the bee turns to gold as it comes within reach, before it touches
    [Fact]
    public void TheBeeTurnsToGoldInReach()
    {
        CharacterBase midas = Run(126, 3);
        RunTo(3);
        RunPast(midas, 18f);

        Assert.False(midas.IsDead());
    }

    // the sneezed dust is eaten instead of killing, and its mucus goes
    [Fact]
    public void TheDusterEatsTheSneezedDust()
    {
        CharacterBase duster = Run(111, 11);
        RunTo(11);
        RunPast(duster, 18f);

        Assert.False(duster.IsDead());
        Assert.Null(ActiveRoom().transform.Find("Mucus"));
    }

    // a fireball of the shaft's cannons lights the matchstick up instead of burning him
    [Fact]
    public void TheMatchstickEatsTheFireballs()
    {
        CharacterBase matchstick = Run(115, 1);
        RunTo(1);
        for (int i = 0; i < 100 && Object.FindObjectOfType<Projectile>() == null; i++)
        {
            FrameLoop.Run(0.1f);
        }
        TestWorld.Meet(Object.FindObjectOfType<Projectile>().gameObject, matchstick);

        Assert.True(matchstick.GetComponent<SkillEatFire>().IsLaunch);
        Assert.False(matchstick.IsDead());
    }

    // past the vacuum the skill is on, and the ghost coming into its reach sets off a wave that
    // meets it: the ghost turns and is hurt
    [Fact]
    public void TheGhostInReachSetsOffTheWave()
    {
        CharacterBase hunFung = Run(128, 9);
        RunTo(9);
        KillerGhost ghost = Object.FindObjectOfType<KillerGhost>();
        RunPast(hunFung, 12f);

        Assert.Equal(1, TestWorld.GetField<int>(hunFung.GetComponentInChildren<SkillRepelGhost>(), "m_comboCount"));
        Assert.Equal(2, ghost.m_healthPoint);
    }

    // a needless jump on the mine cart's second rail meets the bee, whose sting the bird spits out:
    // the character goes on untouchable
    [Fact]
    public void TheBirdSpitsOutTheMineCartsBee()
    {
        CharacterBase nana = Run(113, 8);
        RunTo(8);
        RunPast(nana, 9f);
        InputFeed.Tap(360f, 640f);
        RunPast(nana, 20f);
        InputFeed.Tap(360f, 640f);
        FrameLoop.Run(0.5f);

        Assert.True(nana.GetComponent<SkillBirdNana>().IsGod());
        Assert.False(nana.IsDead());
    }

    // the Dasher's god mode from the run's first landing carries it through the first room's lasers
    [Fact]
    public void TheDasherFliesThroughTheFirstRoom()
    {
        CharacterBase dasher = Run(142, 16);
        RunTo(16);
        RunPast(dasher, 30f);

        Assert.False(dasher.IsDead());
        Assert.True(dasher.GetComponent<SkillGodMode>().IsGod);
    }

    // the dog catches the character against the crate and its skill lets it off the bite: a tap then
    // jumps it over the crate and it runs on
    static CharacterBase JumpsOnAfterTheDogsBite(int charId)
    {
        CharacterBase character = Run(charId, 5);
        RunTo(5);
        FrameLoop.Run(5f);
        InputFeed.Tap(360f, 640f);
        RunPast(character, 30f);

        Assert.False(character.IsDead());
        Assert.True(X(character) >= 30f);
        return character;
    }

    // the monkey escapes
    [Fact]
    public void TheMonkeyJumpsOnAfterEscapingTheDog()
    {
        CharacterBase monkey = JumpsOnAfterTheDogsBite(127);
        Assert.Equal(1, monkey.GetComponent<SkillEscapeChaser>().m_count);
    }

    // the cactus makes the dog sick instead of being eaten
    [Fact]
    public void TheCactusJumpsOnAfterTheDogsBite()
    {
        JumpsOnAfterTheDogsBite(117);
    }

    // the wallet with that character, run to the room, with a jump at that x there, then to x 26 of the
    // next room it names (the same room, or -1 for the speed-up room after it)
    static int WalletPast(int charId, int roomId, float jumpX, int nextRoomId)
    {
        CharacterBase character = Run(charId, roomId);
        RunTo(roomId);
        RunPast(character, jumpX);
        InputFeed.Tap(360f, 640f);
        RunTo(nextRoomId);
        RunPast(character, 26f);

        Assert.False(character.IsDead());
        return Helper.GetCoin();
    }

    // the bird poop room's bird shoots Minter's coins, which fall on its way: with the same jump as
    // Proto it ends with more in its wallet
    [Fact]
    public void TheBirdsCoinsReachMinter()
    {
        // (a jump at x 20 over the splat)
        Assert.True(WalletPast(122, 6, 20f, 6) > WalletPast(101, 6, 20f, 6));
    }

    // Scatter's coins fly out in view as it enters the speed-up room (a coin out of the view is gone):
    // it picks up some, which Proto does not have
    [Fact]
    public void ScatterPicksUpItsCoinsInTheSpeedUpRoom()
    {
        // (after the kitchen, whose robot a jump at x 11 clears)
        Assert.True(WalletPast(135, 12, 11f, -1) > WalletPast(101, 12, 11f, -1));
    }
}
