using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main room between runs, from the start's scene: the capsule and the wake-up for a resting
// character, the info panel's switch, the TV's progress toward the next room, the place a newly
// unlocked room takes in the run, the swipes of the character carousel and of the room gallery, and
// what the gachas drew: the character in its tube, the rooms' doors in the gallery.
public class MainRoomTests
{
    // the start's scene, past the consent and the tutorial, once the main room is shown
    static MainRoom Boot()
    {
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        SingletonBehaviour<TutorialManager>.Instance().Reset(true);
        Program.BuildScene();
        FrameLoop.Run(3f);
        return SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
    }

    static Color Glass(MainRoom room)
    {
        return room.transform.Find("MainCapsule/cylinder_glass1").GetComponent<SpriteRenderer>().color;
    }

    [Fact]
    public void TheCapsuleTurnsForARestingCharacterUntilItIsWoken()
    {
        TestWorld.Fresh();
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        characters.ColdDown(101);
        MainRoom room = Boot();

        // the carousel turned to the resting character
        room.m_charsScroll.GoToTube(101, true);
        FrameLoop.Run(2.5f);
        Assert.Equal(Color.magenta, Glass(room));

        // a tap on the wake-up button (the main room's buttons are tapped by their place)
        Program.Touch("360 800");
        FrameLoop.Run(0.1f);
        Assert.Equal(Color.white, Glass(room));
    }

    [Fact]
    public void TheWakeUpIsNotOfferedForACharacterThatIsNotResting()
    {
        TestWorld.Fresh();
        Boot();
        int coins = Helper.GetCoin();

        Program.Touch("360 800");
        FrameLoop.Run(0.1f);
        Assert.Equal(coins, Helper.GetCoin());
    }

    [Fact]
    public void TheSelectedCharacterRestingAfterItsRunIsTheOneInTheCapsule()
    {
        TestWorld.Fresh();
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        characters.ColdDown(characters.GetSelectedCharacter());
        MainRoom room = Boot();

        Assert.Equal(characters.GetSelectedCharacter(), room.charStage.CurrentCharacterInfo.m_index);
        Assert.Equal(characters.GetSelectedCharacter(), SingletonBehaviour<GameController>.Instance().GetCharacter().GetCharacterID());
    }

    [Fact]
    public void TheInfoPanelsSwitchShowsTheMissionInfo()
    {
        TestWorld.Fresh();
        MainRoom room = Boot();
        GameObject missionInfo = room.transform.Find("MissionInfo").gameObject;
        Assert.False(missionInfo.activeSelf);

        // a tap on the switch button (the main room's buttons are tapped by their place)
        Program.Touch("640 900");
        FrameLoop.Run(0.1f);
        Assert.True(missionInfo.activeSelf);
    }

    [Fact]
    public void TheTVShowsTheScoreGatheredTowardTheNextRoom()
    {
        TestWorld.Fresh();
        PlayerPrefsX.SetFloat("HistoryScore", 120f);
        // past the first mission, whose progress the TV showed
        PlayerPrefsX.SetBool("FirstMission", true);
        MainRoom room = Boot();

        UITVProgressPanel tv = room.GetComponentInChildren<UITVProgressPanel>();
        Assert.True(tv.listContents[0].activeSelf);
        Assert.False(tv.listContents[1].activeSelf);
        Assert.Equal(120f, tv.progress.value);
        Assert.Equal(Singleton<RoomManager>.Instance().GetScoreUnlockNextRoom(), tv.progress.maxValue);
    }

    [Fact]
    public void ARoomUnlockedInTheRoomSelectionComesNext()
    {
        TestWorld.Fresh();
        Boot();
        RoomManager rooms = Singleton<RoomManager>.Instance();
        RoomManager.RoomInfo locked = rooms.GetRoomList().Find(r => !r.m_isUnlocked && r.m_unlockScore > 0);

        foreach (string button in new[] { "BtnSelectRoom", "Cell" + locked.m_name.Replace(" ", ""), "BtnCheatUnlock", "BtnRoomsBack" })
        {
            Assert.Equal(0f, Program.Touch(button));
            FrameLoop.Run(0.1f);
        }
        FrameLoop.Run(2f);

        Assert.Equal(locked.m_index, SingletonBehaviour<RoomLoader>.Instance().GetNextRoom().GetRoomID());
    }

    [Fact]
    public void ASwipeOnTheCarouselCentresAnotherCharacterAndATapStagesASeenTube()
    {
        TestWorld.Fresh();
        Singleton<CharacterManager>.Instance().Unlock(103);
        MainRoom room = Boot();

        // from the tube right of the stage leftward, as the start plays the line: two tubes along
        Assert.Equal(0f, Program.Touch("swipe 680 740 80 740"));
        FrameLoop.Run(2f);
        Assert.Equal(103, room.charStage.CurrentCharacterInfo.m_index);
        Assert.Equal(103, SingletonBehaviour<GameController>.Instance().GetCharacter().GetCharacterID());

        // the tube now seen right of the stage, tapped where the camera shows it
        Assert.Equal(0f, Program.Touch("660 740"));
        FrameLoop.Run(2f);
        Assert.Equal(104, room.charStage.CurrentCharacterInfo.m_index);
    }

    [Fact]
    public void ASwipeInTheRoomGalleryStagesAnotherRoom()
    {
        TestWorld.Fresh();
        MainRoom room = Boot();
        Assert.Equal(0f, Program.Touch("BtnRoomGallery"));
        FrameLoop.Run(2f);
        Text name = TestWorld.GetField<Text>(room.GetComponentInChildren<csDoorInfo>(), "TextRoomName");
        string staged = name.text;

        Assert.Equal(0f, Program.Touch("swipe 600 640 100 640"));
        FrameLoop.Run(1f);
        Assert.NotEqual(staged, name.text);
        Assert.Contains(Singleton<RoomManager>.Instance().GetRoomList(), r => r.m_name == name.text);
    }

    [Fact]
    public void ACharacterDrawnByTheGachaStandsInItsTube()
    {
        TestWorld.Fresh();
        MainRoom room = Boot();
        foreach (string button in new[] { "BtnGacha", "BtnGachaSpin" })
        {
            Assert.Equal(0f, Program.Touch(button));
            FrameLoop.Run(0.1f);
        }

        int drawn = SingletonBehaviour<GameController>.Instance().GachaCharIndex;
        UICharTube tube = System.Array.Find(room.m_charsScroll.GetComponentsInChildren<UICharTube>(), t => t.GetCharID() == drawn);
        // as in the carousel's build, a launcher's OnDestroy takes its character when the tube strips its scripts
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        Object prefab = Resources.Load(characters.GetCharacterResourcePathPrefix() + characters.GetCharacterInfo(drawn).m_prefabName);
        Assert.True(tube.GetComponentInChildren<CharacterBase>() != null || ((GameObject)prefab).GetComponent<Launcher>() != null);
        Assert.Null(tube.transform.Find("CharacterHead(Clone)"));
    }

    [Fact]
    public void EachDoorOfARoomTheGachaDrewShowsUnlockedInTheGallery()
    {
        TestWorld.Fresh();
        MainRoom room = Boot();
        Helper.AddCoin(2000);
        RoomManager rooms = Singleton<RoomManager>.Instance();
        // the rooms built so far are at the top level: each spin draws a room still locked
        rooms.GetUnlockedRooms().ForEach(r => r.RoomLevel = RoomManager.MAX_ROOM_LEVEL);
        foreach (string button in new[] { "BtnRoomGacha", "BtnRoomGachaSpin", "BtnRoomGachaSpin", "BtnRoomGachaBack" })
        {
            Assert.Equal(0f, Program.Touch(button));
            FrameLoop.Run(0.1f);
        }
        FrameLoop.Run(2f);

        foreach (csScrollDoor door in room.GetComponentsInChildren<csScrollDoor>())
        {
            if (rooms.IsUnlocked(door.RoomID()))
            {
                Assert.Equal(Color.white, TestWorld.GetField<Image>(door, "ImageDoor").color);
            }
        }
    }

    [Fact]
    public void TheCameraEffectOfTheCharacterStagedAtLaunchIsOnInItsFirstRun()
    {
        TestWorld.Fresh();
        // Static, whose skill turns the camera's noise on; its carousel tube copies it at launch
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        characters.Unlock(133);
        characters.SetSelectedCharacter(133);
        Boot();
        Assert.Equal(0f, Program.Touch("BtnPlay"));
        FrameLoop.Run(1f);

        Assert.Equal(133, SingletonBehaviour<GameController>.Instance().GetCharacter().GetCharacterID());
        Assert.True(Camera.main.GetComponent<NoiseEffect>().enabled);
    }

    [Fact]
    public void ACharacterDrawnOnTheStagedTubeRunsAfterTheGachasPlay()
    {
        TestWorld.Fresh();
        MainRoom room = Boot();
        Helper.AddCoin(1000000);
        // the locked Sprinter staged, Proto still selected; spun until Sprinter is drawn
        room.m_charsScroll.GoToTube(102, true);
        FrameLoop.Run(1f);
        Assert.Equal(0f, Program.Touch("BtnGacha"));
        FrameLoop.Run(0.1f);
        for (int i = 0; i < 500 && !Singleton<CharacterManager>.Instance().IsUnlocked(102); i++)
        {
            Program.Touch(i == 0 ? "BtnGachaSpin" : "BtnGachaSpinAgain");
            FrameLoop.Run(0.1f);
        }

        foreach (string button in new[] { "BtnGachaPlay", "BtnPlay" })
        {
            Assert.Equal(0f, Program.Touch(button));
            FrameLoop.Run(1f);
        }
        Assert.Equal(102, SingletonBehaviour<GameController>.Instance().GetCharacter().GetCharacterID());
    }

    // a swipe that leaves two doors in the stage stages the one most in it
    [Fact]
    public void TheGalleryStagesTheDoorMostInTheStage()
    {
        TestWorld.Fresh();
        MainRoom room = Boot();
        Assert.Equal(0f, Program.Touch("BtnRoomGallery"));
        FrameLoop.Run(2f);
        csDoorsScreen doors = room.GetComponentInChildren<csDoorsScreen>();
        var cells = TestWorld.GetField<System.Collections.Generic.List<GameObject>>(doors, "cellsList_");
        GameObject door = cells[cells.Count / 2];

        // the door three quarters in the stage at its left edge, the next one a little in at its right
        Vector3[] stage = new Vector3[4], corners = new Vector3[4];
        TestWorld.GetField<RectTransform>(doors, "StageRect").GetWorldCorners(stage);
        door.GetComponent<RectTransform>().GetWorldCorners(corners);
        doors.GetComponentInChildren<ScrollRect>().content.position += Vector3.right * (stage[0].x - 0.5f - corners[0].x);
        FrameLoop.Step();
        Assert.Same(door.GetComponent<csScrollDoor>(), TestWorld.GetField<csScrollDoor>(doors.GetComponentInChildren<csDoorStage>(), "stagedDoor_"));
    }
}
