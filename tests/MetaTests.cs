/*
 * Drives the game's meta layer end to end. It covers missions staged from saved prefs and advanced
 * by MissionManager.OnEvent, tutorial steps kept across a session reset, purchases that come back
 * unpaid, the reward-video revive, and the room and character gachas and screens. Each test builds
 * its world through Start, or through BootIntoTheMainRoom for the full scene. It then acts on
 * components directly or taps named buttons with Tap, letting FrameLoop run so handlers and timed
 * transitions finish. Open reaches a screen through the main screen, and DieInTheFirstRoom plays a
 * character to its death and back to the main room.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Missions, tutorial steps, the reward video, purchases and achievements on the stand-in's frame
// loop, through the first commit's screens and the Yodo1 stand-in.
public class MetaTests
{
    /// <summary>
    /// Rebuilds the world and repeats the boot's setup. The EventSystem is created so that UI
    /// buttons can receive the taps made by Tap.
    /// </summary>
    static void Start()
    {
        TestWorld.Fresh();
        // as the boot does
        Singleton<UserData>.Instance().Init();
        Singleton<GachaPoolManager>.Instance().Init();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    // a player's tap on the shown button of that name, as the start taps it
    static void Tap(string button)
    {
        // Every tap must give 0 from Program.Touch. The short run after it lets the handler and
        // anything it leaves for the next frame happen.
        Assert.Equal(0f, Program.Touch(button));
        FrameLoop.Run(0.06f);
    }

    // the screen that a button of the main screen opens, for a player past the scientist's greeting
    static GameObject Open(string mainButton, string screen)
    {
        TutorialManager.SetTutorial(TutorialManager.eEventSequence.INTRODUCE_SCIENTIST, true);
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIMain");
        FrameLoop.Step();
        Tap(mainButton);
        // The screen is looked up by name only after the tap's frames have run, so the lookup
        // finds the instance the button opened.
        return SingletonBehaviour<UIManager>.Instance().FindUI(screen);
    }

    // A player from an earlier session: missions active, and on stage the mission that the saved
    // line "id,goal,reward,count,state" describes.
    static MissionManager LoadMissions(string savedMission)
    {
        // Both keys must be written before MissionManager.Instance is read, so the manager finds
        // the saved stage when it loads.
        PlayerPrefsX.SetBool("Mission_Active", true);
        PlayerPrefsX.SetString("Mission_Stage", savedMission);
        return MissionManager.Instance;
    }

    static RoDMission OnStage(MissionManager missions, int missionId)
    {
        // Find gives null when no staged mission has that id, and the completion test relies on
        // this to show a mission has left the stage.
        return missions.GetStageMissions().Find(m => m._missionID == missionId);
    }

    [Fact]
    public void MissionEventAdvancesAndCompletesAMission()
    {
        Start();
        // mission 4: collect coins, here 3 for 150 gold
        MissionManager missions = LoadMissions("4,3,150,0,0");
        RoDMission mission = OnStage(missions, 4);
        // The stage holds three missions although only one was saved, so the rest are filled in
        // around it.
        Assert.Equal(3, missions.GetStageMissions().Count);

        MissionManager.OnEvent(MissionEvent.GetCoin, 1);
        MissionManager.OnEvent(MissionEvent.GetCoin, 1);
        // After two of the three coins the counter reads 2 and the mission is still running. The
        // TV shows this same counter.
        Assert.Equal(2f, mission.m_counter.CountNum);
        Assert.Equal(MISSION_STATE.MISSION_STATE_START, mission.GetState());
        Assert.Same(mission.m_counter, missions.GetShowTVCounter());

        MissionManager.OnEvent(MissionEvent.GetCoin, 1);
        // The third event reaches the goal of 3, so the mission completes and waits in the
        // completed queue, where Peek leaves it.
        Assert.Equal(MISSION_STATE.MISSION_STATE_COMPLETE, mission.GetState());
        Assert.Same(mission, missions.PeekCompeleteMission());

        // the end of the run rewards it, and the next stage brings another mission in its place
        int coins = Helper.GetCoin();
        Assert.Same(mission, missions.PopCompeleteMission());
        // Popping the mission pays its reward, adding 150 coins to the wallet.
        Assert.Equal(coins + 150, Helper.GetCoin());
        // Restaging drops the completed mission and refills the stage to three.
        missions.StageMissions();
        Assert.Null(OnStage(missions, 4));
        Assert.Equal(3, missions.GetStageMissions().Count);
    }

    [Fact]
    public void RoomMissionCountsOnlyInItsRoom()
    {
        Start();
        // mission 13: enter the kitchen (room 12)
        MissionManager missions = LoadMissions("13,2,150,0,0");
        RoDMission mission = OnStage(missions, 13);
        Room fishTank = new GameObject("FishTank").AddComponent<Room>();
        fishTank.SetRoomID(2);
        Room kitchen = new GameObject("KitchenRoom").AddComponent<Room>();
        // The mission's room is id 12, and id 2 is another room that must not count.
        kitchen.SetRoomID(12);

        // For EnterRoom, OnEvent takes the Room itself, and the mission checks its id. The first
        // room leaves the count at 0, and the kitchen raises it to 1.
        MissionManager.OnEvent(MissionEvent.EnterRoom, fishTank);
        Assert.Equal(0f, mission.m_counter.CountNum);
        MissionManager.OnEvent(MissionEvent.EnterRoom, kitchen);
        Assert.Equal(1f, mission.m_counter.CountNum);
    }

    [Fact]
    public void MissionLessonStagesPlayableMissions()
    {
        Start();
        MissionManager missions = MissionManager.Instance;
        // A fresh world stages nothing until ActiveMissions is called.
        Assert.Empty(missions.GetStageMissions());

        MissionManager.ActiveMissions();
        List<RoDMission> stage = missions.GetStageMissions();
        Assert.Equal(3, stage.Count);
        // Three staged missions with three distinct ids, so no mission is staged twice.
        Assert.Equal(3, stage.ConvertAll(m => m._missionID).Distinct().Count());
        // a new player has only the first rooms: no mission on stage asks for another one
        Assert.All(stage, m => Assert.False(m.m_info.IsLocked));
        Assert.All(stage, m => Assert.Equal(MISSION_STATE.MISSION_STATE_START, m.GetState()));
    }

    [Fact]
    public void FinishedTutorialStepIsKeptAndTheNextCheckSeesIt()
    {
        Start();
        // the tutorial's first spin: no way back, the play button in the middle
        GameObject gacha = SingletonBehaviour<UIManager>.Instance().LoadUI("UIGachaCharacter");
        Assert.False(gacha.transform.Find("BtnGachaBack").gameObject.activeSelf);
        // Before the step is done, the back button is hidden and the play button sits at x 0.
        Assert.Equal(0f, gacha.GetComponentInChildren<UIPopupGachaChar>(true).btnPlay.transform.localPosition.x);

        List<TutorialManager.eEventSequence> reported = new List<TutorialManager.eEventSequence>();
        // The finish callback is given the step once for the single SetTutorial call.
        SingletonBehaviour<TutorialManager>.Instance().onTutorialFinished = (step, isFinished) => reported.Add(step);
        TutorialManager.SetTutorial(TutorialManager.eEventSequence.MAKE_A_MINION, true);
        Assert.Equal(new[] { TutorialManager.eEventSequence.MAKE_A_MINION }, reported);

        // the next session
        FrameLoop.Reset();
        // After the reset the prefabs must be provided again before any screen loads. The finished
        // step survives the reset, so the reloaded screen shows the back button and moves play to
        // x 150.
        Prefabs.ProvideAll();
        gacha = SingletonBehaviour<UIManager>.Instance().LoadUI("UIGachaCharacter");
        Assert.True(TutorialManager.IsMakeMinion);
        Assert.True(gacha.transform.Find("BtnGachaBack").gameObject.activeSelf);
        Assert.Equal(150f, gacha.GetComponentInChildren<UIPopupGachaChar>(true).btnPlay.transform.localPosition.x);
        // Only the step that was set is marked, and the next one is still open.
        Assert.False(TutorialManager.IsSelectCharacter);
    }

    [Fact]
    public void CoinPackPurchaseFailsUnpaidAndLeavesTheCoins()
    {
        Start();
        int coins = Helper.GetCoin();
        GameObject go = new GameObject("UIProductItem");
        UIProductItem item = go.AddComponent<UIProductItem>();
        // goCoinEvent and onBuyProduct are set by hand because the item is built from a bare
        // GameObject. bought would become true only if the product were delivered.
        item.goCoinEvent = new GameObject("CoinEvent");
        bool bought = false;
        item.onBuyProduct = product => bought = true;
        item.SetProductInfo("coins_pack_2", ProductData.FindProduct("coins_pack_2").formattedPrice);

        item.Buy();
        // 31 s of frames are run so the purchase request can end before the checks.
        FrameLoop.Run(31f);

        Assert.False(bought);
        Assert.Equal(coins, Helper.GetCoin());
        // ROD_VIP stays 0, so an unpaid purchase sets no flag.
        Assert.Equal(0, PlayerPrefs.GetInt("ROD_VIP", 0));

        // the purchase lock is released: the next try asks the service again and fails the same way
        item.Buy();
        FrameLoop.Run(31f);
        Assert.Equal(coins, Helper.GetCoin());
    }

    [Fact]
    public void TrialCharacterPurchaseFailsUnpaidAndNextShowsTheGameOver()
    {
        Start();
        int coins = Helper.GetCoin();
        // the trial of Santa (158) has run out: its purchase offer
        Global.TRIAL_CHARID = 158;
        try
        {
            UIManager ui = SingletonBehaviour<UIManager>.Instance();
            ui.LoadUI("UIInfo");
            GameObject screen = ui.LoadUI("UITrialPurchaseScreen");
            FrameLoop.Step();
            // The price shown comes from the "character158" product, whose suffix is the trial
            // character's id.
            Assert.Equal(ProductData.FindProductCharacter("character158").formattedPrice, screen.GetComponent<UITrialPurchaseScreen>().textPrice.text);

            Tap("BtnTrialBuy");
            FrameLoop.Run(31f);
            // After the unpaid purchase the character stays locked and no coins move.
            Assert.False(Singleton<CharacterManager>.Instance().IsUnlocked(158));
            Assert.Equal(coins, Helper.GetCoin());

            Tap("BtnTrialNext");
            // Next destroys the trial screen and brings up the game-over screen.
            Assert.True(screen == null);
            Assert.NotNull(ui.FindUI("UIGameOver"));
        }
        finally
        {
            Global.TRIAL_CHARID = 0;
        }
    }

    [Fact]
    public void RewardVideoOnTheReviveScreenRevivesTheCharacter()
    {
        Start();
        GameObject cameraObject = TestWorld.BuildCamera().gameObject;
        cameraObject.AddComponent<CameraFollow>();
        cameraObject.AddComponent<CameraZoom>();

        // the run: the character died in the active room, the next room is loaded ahead of it
        Room tail = new GameObject("TailRoom").AddComponent<Room>();
        Room active = new GameObject("ActiveRoom").AddComponent<Room>();
        // The rooms sit 20 units apart, with tail at 0, active at 20 and next at 40. The dead
        // character at x 25 lies past the active room's origin and short of the next room's.
        active.transform.position = new Vector3(20f, 0f, 0f);
        Room next = new GameObject("NextRoom").AddComponent<Room>();
        next.transform.position = new Vector3(40f, 0f, 0f);
        RoomLoader loader = SingletonBehaviour<RoomLoader>.Instance();
        loader.SetActiveRoom(active);
        loader.SetNextRoom(next);
        // The tail room is written into the loader's field by name, as it is set here without a
        // setter.
        TestWorld.SetField(loader, "m_tailRoom", tail);
        CharacterBase dead = TestWorld.Character(101);
        dead.transform.position = new Vector3(25f, 0f, 0f);
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.Init();
        gc.SetCharacter(dead);
        UIManager ui = SingletonBehaviour<UIManager>.Instance();
        ui.LoadUI("UIInfo");
        GameObject screenObject = ui.LoadUI("UIReviveScreen");
        FrameLoop.Step();
        // The ad banner is shown, and it offers the video.
        Assert.True(screenObject.GetComponent<UIReviveScreen>().adBanner.activeSelf);

        Tap("BtnWatchAD");
        FrameLoop.Run(0.2f);

        // The revive is flagged as paid by coin or ad, and the controller holds a new character
        // object. The screen is gone, and the first revive achievement is written.
        Assert.True(gc.revivedUseCoinOrAD);
        Assert.NotSame(dead, gc.GetCharacter());
        Assert.True(screenObject == null);
        // the revive counts toward the achievements
        Assert.True(PlayerPrefsX.GetBool("Achievement_Revive_1", false));

        // the new character comes out of the next room and runs on
        FrameLoop.Run(3f);
        // Three more seconds bring the run back to PLAYING, with the new character running.
        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());
        Assert.Equal(CharacterBase.eCharacterState.STATE_RUNNING, gc.GetCharacter().GetState());
    }

    [Fact]
    public void RoomSelectionUnlocksTheTappedRoomAndTakesItIntoTheRuns()
    {
        Start();
        RoomManager rooms = Singleton<RoomManager>.Instance();
        // Takes the first locked room in list order. Its cell's button name is "Cell" plus the
        // room name with the spaces removed.
        RoomManager.RoomInfo locked = rooms.GetRoomList().First(r => !r.m_isUnlocked);
        GameObject screen = Open("BtnSelectRoom", "UIRooms");

        Tap("Cell" + locked.m_name.Replace(" ", ""));
        Assert.Contains(locked.m_name, screen.GetComponentsInChildren<Text>().Select(t => t.text));
        Tap("BtnCheatUnlock");
        Assert.True(rooms.IsUnlocked(locked.m_index));

        Tap("BtnRoomsBack");
        Assert.True(screen == null);
        // Back closes the screen, and the newly unlocked room is now in the current room list used
        // by the runs.
        Assert.Contains(locked, rooms.GetCurRoomList());
    }

    [Fact]
    public void RoomGachaSpinSpendsCoinsOnALockedRoom()
    {
        Start();
        Helper.AddCoin(1000);
        int coins = Helper.GetCoin();
        RoomManager rooms = Singleton<RoomManager>.Instance();
        int unlocked = rooms.GetUnlockedCount();
        // the rooms built so far are at the top level: a spin draws a room still locked
        rooms.GetUnlockedRooms().ForEach(r => r.RoomLevel = RoomManager.MAX_ROOM_LEVEL);
        // the room gacha's button shows once the tutorial's regular steps are done
        TutorialManager.SetTutorial(TutorialManager.eEventSequence.REGULAR_STEP_END, true);
        GameObject screen = Open("BtnRoomGacha", "UIRoomGacha");

        Tap("BtnRoomGachaSpin");

        GameController gc = SingletonBehaviour<GameController>.Instance();
        // The spin takes exactly the 1000 added, unlocks the drawn room, raises the unlocked count
        // by one and flags the room as new. The screen then shows the drop-door.
        Assert.Equal(coins - 1000, Helper.GetCoin());
        Assert.True(rooms.IsUnlocked(gc.GachaRoomIndex));
        Assert.Equal(unlocked + 1, rooms.GetUnlockedCount());
        Assert.True(gc.IsNewGachaRoom);
        Assert.True(screen.GetComponentInChildren<UIDropDoor>() != null);

        Tap("BtnRoomGachaBack");
        Assert.True(screen == null);
    }

    [Fact]
    public void GoldGachaSpinUnlocksACharacterAndPlaysIt()
    {
        Start();
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        int unlocked = characters.GetUnlockedCount();
        int coins = Helper.GetCoin();
        GameObject screen = Open("BtnGacha", "UIGachaCharacter");

        Tap("BtnGachaSpin");
        // the tutorial's first spin makes the monkey
        Assert.True(characters.IsUnlocked(TutorialChecker.CHAR_ID_MONKEY));
        Assert.Equal(unlocked + 1, characters.GetUnlockedCount());
        // The first spin charges CHARACTER_GACHA_COST and marks the minion-making tutorial step as
        // done.
        Assert.Equal(coins - Global.CHARACTER_GACHA_COST, Helper.GetCoin());
        Assert.True(TutorialManager.IsMakeMinion);

        // the popup's play button comes after the photo, and plays the drawn character
        FrameLoop.Run(1f);
        Tap("BtnGachaPlay");
        Assert.True(screen == null);
        // Play closes the screen and leaves the monkey as the selected character.
        Assert.Equal(TutorialChecker.CHAR_ID_MONKEY, characters.GetSelectedCharacter());
    }

    [Fact]
    public void GoldGachaWithoutEnoughCoinsDoesNotSpin()
    {
        Start();
        // AddCoin with the difference sets the wallet to one below the cost. For example, with 500
        // coins and a cost of 300 it adds -201 and leaves 299.
        Helper.AddCoin(Global.CHARACTER_GACHA_COST - 1 - Helper.GetCoin());
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        int unlocked = characters.GetUnlockedCount();
        GameObject screen = Open("BtnGacha", "UIGachaCharacter");

        Tap("BtnGachaSpin");

        // Short of the cost, the spin unlocks nothing, takes no coins and leaves the tutorial step
        // unmarked.
        Assert.Equal(unlocked, characters.GetUnlockedCount());
        Assert.Equal(Global.CHARACTER_GACHA_COST - 1, Helper.GetCoin());
        Assert.False(TutorialManager.IsMakeMinion);
    }

    [Fact]
    public void CharacterScreensShowTheCharacterAndClose()
    {
        Start();
        UIManager ui = SingletonBehaviour<UIManager>.Instance();
        string name = Singleton<CharacterManager>.Instance().GetCharacterInfo(101).m_name;
        GameObject info = ui.LoadUI("UICharacterInfo");
        info.GetComponent<UICharactersInfo>().SetChaID(101);
        GameObject unlocked = ui.LoadUI("UINewCharacterScreen");
        unlocked.GetComponent<NewCharacterScreen>().SetChaid(101);
        // One frame lets both screens fill their texts from the ids that were set.
        FrameLoop.Step();
        Assert.Contains(name, info.GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Contains(name, unlocked.GetComponentsInChildren<Text>().Select(t => t.text));

        // OK is tapped first and closes the new-character screen, then Back closes the info
        // screen.
        Tap("BtnNewCharacterOK");
        Tap("BtnInfoBack");
        Assert.True(unlocked == null);
        Assert.True(info == null);
    }

    // the start's scene for a player past the tutorial, booted into the main room
    static CharsScroll BootIntoTheMainRoom()
    {
        TestWorld.Fresh();
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        SingletonBehaviour<TutorialManager>.Instance().Reset(true);
        Program.BuildScene();
        // Three seconds of frames are run so that BuildScene reaches the main room before its
        // carousel is returned.
        FrameLoop.Run(3f);
        return SingletonBehaviour<RoomLoader>.Instance().GetMainRoom().m_charsScroll;
    }

    static UICharTube Tube(CharsScroll scroll, int charId)
    {
        // First throws when no tube carries the id, so a test fails here if the carousel lacks
        // that character.
        return scroll.GetComponentsInChildren<UICharTube>().First(t => t.GetCharID() == charId);
    }

    [Fact]
    public void SelectingACharacterInTheCarouselLoadsItInTheMainRoom()
    {
        CharsScroll scroll = BootIntoTheMainRoom();
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        GameController gc = SingletonBehaviour<GameController>.Instance();
        // Any unlocked character other than the one currently loaded.
        int other = characters.GetUnlockCharacterList().First(c => c.m_index != gc.GetCharacter().GetCharacterID()).m_index;
        // Every tube must be loaded before its button is used.
        Assert.True(scroll.IsAllCharLoaded);

        // the tube's button (in the world, under the main camera)
        Tube(scroll, other).GetComponentInChildren<Button>().onClick.Invoke();
        FrameLoop.Run(2f);

        // Two seconds after the click, the controller's character, the saved selection and the
        // stage all show the clicked character.
        Assert.Equal(other, gc.GetCharacter().GetCharacterID());
        Assert.Equal(other, characters.GetSelectedCharacter());
        Assert.Equal(other, scroll.m_charStage.CurrentCharacterInfo.m_index);
    }

    [Fact]
    public void ALockedCharacterInTheCarouselIsShownButNotPlayed()
    {
        CharsScroll scroll = BootIntoTheMainRoom();
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        GameController gc = SingletonBehaviour<GameController>.Instance();
        int first = gc.GetCharacter().GetCharacterID();
        int locked = characters.GetCharacterList().First(c => !c.m_isUnlocked).m_index;

        Tube(scroll, locked).GetComponentInChildren<Button>().onClick.Invoke();
        FrameLoop.Run(2f);

        Assert.Equal(locked, scroll.m_charStage.CurrentCharacterInfo.m_index);
        // A locked character is only staged, and the controller's character and the selection stay
        // with the first one.
        Assert.Equal(first, gc.GetCharacter().GetCharacterID());
        Assert.Equal(first, characters.GetSelectedCharacter());
    }

    [Fact]
    public void ACharacterDrawnByTheGachaLosesItsLockedLookInTheCarousel()
    {
        CharsScroll scroll = BootIntoTheMainRoom();
        Tap("BtnGacha");
        Tap("BtnGachaSpin");

        int drawn = SingletonBehaviour<GameController>.Instance().GachaCharIndex;
        Assert.True(Singleton<CharacterManager>.Instance().IsUnlocked(drawn));
        // The tube's cooldown text no longer shows the "?" it shows while locked.
        Assert.NotEqual("?", TestWorld.GetField<Text>(Tube(scroll, drawn), "m_cooldownText").text);
    }

    [Fact]
    public void TheRoomGalleryStagesTheDoorOfTheRoomTheGachaDrew()
    {
        BootIntoTheMainRoom();
        Helper.AddCoin(1000);
        RoomManager rooms = Singleton<RoomManager>.Instance();
        rooms.GetUnlockedRooms().ForEach(r => r.RoomLevel = RoomManager.MAX_ROOM_LEVEL);
        Tap("BtnRoomGacha");
        Tap("BtnRoomGachaSpin");
        RoomManager.RoomInfo drawn = rooms.GetRoomInfo(SingletonBehaviour<GameController>.Instance().GachaRoomIndex);
        Tap("BtnRoomGachaBack");
        FrameLoop.Run(3f);
        // Three seconds after Back, the camera is at the room gallery.
        Assert.True(GameCamera.Instance.Mover.IsAtRoomGallery());

        // the rooms are loaded again: the drawn room comes next, and the gallery scrolls to its door
        Assert.Equal(drawn.m_index, SingletonBehaviour<RoomLoader>.Instance().GetNextRoom().GetRoomID());
        csDoorInfo info = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom().GetComponentInChildren<csDoorInfo>();
        // The door info names the drawn room, which is the door the gallery scrolled to.
        Assert.Equal(drawn.m_name, TestWorld.GetField<Text>(info, "TextRoomName").text);
    }

    // the character staged and played, killed a few steps into the first room with 20 coins picked up in
    // the run, and back in the main room
    static RoomBase DieInTheFirstRoom(int charId)
    {
        GameController gc = SingletonBehaviour<GameController>.Instance();
        Singleton<RoomManager>.Instance().GetRoomList().ForEach(r => r.IsPassed = true);
        Singleton<CharacterManager>.Instance().Unlock(charId);
        Singleton<CharacterManager>.Instance().SetSelectedCharacter(charId);
        // The selected character is loaded into the main room. The next room is read once loading
        // is done and kept as the room to die in.
        gc.LoadCharacterInMainRoom();
        FrameLoop.Run(1f);
        RoomBase room = (RoomBase)gc.GetNextRoom();
        Tap("BtnPlay");
        // Runs at most 300 frames, until the character is in that room and 4 units past its
        // origin. The assertion after the loop fails the test if that never happens.
        for (int i = 0; i < 300 && (gc.GetActiveRoom() != room || gc.GetCharacter().transform.position.x < room.transform.position.x + 4f); i++)
        {
            FrameLoop.Step();
        }
        Assert.Same(room, gc.GetActiveRoom());
        // 20 coins are picked up in the run, and the Flower test's payout is based on them.
        Helper.AddCopper(20);
        GameObject killer = new GameObject("Killer");
        killer.AddComponent<BoxCollider2D>().isTrigger = true;
        killer.AddComponent<Killer>();
        // A trigger collider carrying Killer is met by the character through TestWorld.Meet and
        // causes the death, and then the killer is destroyed.
        TestWorld.Meet(killer, gc.GetCharacter());
        Object.Destroy(killer);
        // Four seconds let the death play out, then Play Again and three more seconds lead back to
        // the main room.
        FrameLoop.Run(4f);
        Tap("BtnPlayAgain");
        FrameLoop.Run(3f);
        return room;
    }

    // Phoenix's death makes the main room's next wake-up free; Proto's wake-up after it costs again
    [Fact]
    public void PhoenixsDeathMakesTheNextWakeUpFree()
    {
        BootIntoTheMainRoom();
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        // Phoenix (130) goes first, then Proto (101), so the second pass checks that the free
        // wake-up was used up.
        foreach (int id in new[] { 130, 101 })
        {
            DieInTheFirstRoom(id);
            int wallet = Helper.GetCoin();
            Assert.True(characters.GetCharacterInfo(id).IsColdDown());
            // The wake-up button is tapped by its place.
            Assert.Equal(0f, Program.Touch("360 800"));
            FrameLoop.Run(0.1f);
            Assert.False(characters.GetCharacterInfo(id).IsColdDown());
            // Phoenix's wake-up costs nothing and Proto's costs its m_reviveCost. FreeRegen is
            // cleared after each wake-up.
            Assert.Equal(id == 130 ? wallet : wallet - characters.GetCharacterInfo(id).m_reviveCost, Helper.GetCoin());
            Assert.False(characters.FreeRegen);
        }
    }

    // Flower's box, dropped on its death in a run with coins, lies in that room in a later run and pays
    [Fact]
    public void FlowersDroppedBoxLiesInItsRoomInALaterRunAndPays()
    {
        BootIntoTheMainRoom();
        GameController gc = SingletonBehaviour<GameController>.Instance();
        RoomManager rooms = Singleton<RoomManager>.Instance();
        RoomBase room = DieInTheFirstRoom(108);
        // Single requires exactly one drop item saved for that room.
        DropItem item = rooms.GetDropItems(room.GetRoomID()).Single();

        // a later run, with Proto, through that room
        Singleton<CharacterManager>.Instance().SetSelectedCharacter(101);
        gc.LoadCharacterInMainRoom();
        // The next room is reloaded as the death room, so the later run goes through it first.
        gc.ReloadNextRoomInMainRoom(room.GetRoomInfo());
        FrameLoop.Run(1f);
        Tap("BtnPlay");
        FrameLoop.Run(3f);
        Assert.Equal(room.GetRoomID(), gc.GetActiveRoom().GetRoomID());
        CoinBox box = gc.GetActiveRoom().GetComponentsInChildren<CoinBox>().Single();
        // The box lies at the room's position plus the offset saved in the drop item.
        Assert.Equal(gc.GetActiveRoom().transform.position + item.m_pos, box.transform.position);
        int wallet = Helper.GetCoin();
        // a tenth of the run's 20 coins, and one more
        TestWorld.Meet(box.gameObject, gc.GetCharacter());
        // 20 coins / 10 = 2, plus 1, gives 3 on pickup, and the room's drop list is then emptied.
        Assert.Equal(wallet + 3, Helper.GetCoin());
        Assert.Empty(rooms.GetDropItems(room.GetRoomID()));
    }
}
