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
}
