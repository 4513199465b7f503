using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start: the first scene as the start builds it (Program.BuildScene), run on the frame loop.
// Main shows the consent or the splash; both go on to GameController.Begin, whose first act is a
// screen loaded through UIManager: the comic on a first start, else the main room's screens.
public class StartTests
{
    static GameObject Comic()
    {
        return SingletonBehaviour<UIManager>.Instance().FindUI("UIComic");
    }

    [Fact]
    public void AFirstStartGoesFromTheConsentThroughTheComicToTheMainScreen()
    {
        TestWorld.Fresh();
        Program.BuildScene();
        FrameLoop.Run(1f);
        Assert.Null(Comic());

        Assert.Equal(0f, Program.Touch("BtnAccept"));
        FrameLoop.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("PrivacyPolicyAccept", 0));
        Assert.Null(Object.FindObjectOfType<Privacy>());
        // the tutorial's comic comes first; a tap turns each page, the last one ends it
        foreach (string page in new[] { "Page1", "Page2", "Page3" })
        {
            Assert.NotNull(Comic());
            Assert.Equal(0f, Program.Touch(page));
            FrameLoop.Run(0.1f);
        }
        Assert.Null(Comic());
        Assert.True(SingletonBehaviour<TutorialManager>.Instance().IsTutorialFinished(TutorialManager.eEventSequence.COMIC_STRIP));

        FrameLoop.Run(3f);
        UIMain main = SingletonBehaviour<UIManager>.Instance().MainUI();
        Assert.NotNull(main);
        // the main screen's buttons wait, hidden, for the scientist's introduction: a tap a message
        Assert.Equal(-1f, Program.Touch("BtnPlay"));
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(0f, Program.Touch("UIScientistBottomMessageBlackBG"));
            FrameLoop.Run(0.1f);
        }
        Assert.True(TutorialManager.IsIntroduceScientist);
        FrameLoop.Run(0.1f);
        Assert.Equal(0f, Program.Touch("BtnPlay"));
    }

    [Fact]
    public void OnceAcceptedTheSplashBeginsTheGameAfterItsDelay()
    {
        TestWorld.Fresh();
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        Program.BuildScene();
        FrameLoop.Run(1.5f);

        Assert.Null(Object.FindObjectOfType<Privacy>());
        Assert.NotNull(Object.FindObjectOfType<UICopyright>());
        Assert.Null(Comic());

        FrameLoop.Run(1f);

        Assert.Null(Object.FindObjectOfType<UICopyright>());
        Assert.NotNull(Comic());
    }

    [Fact]
    public void BeginLoadsTheRoomAssetsTheMainScreensAndTheMainRoom()
    {
        TestWorld.Fresh();
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        SingletonBehaviour<TutorialManager>.Instance().SetTutorialFinished(TutorialManager.eEventSequence.COMIC_STRIP, true);
        PlayerPrefsX.SetInt(UserData.COINS_KEY, 4321);
        Program.BuildScene();
        FrameLoop.Run(3f);

        RoomLoader loader = SingletonBehaviour<RoomLoader>.Instance();
        Assert.True(loader.IsAssetLoaded("TransformRoom"));
        foreach (RoomManager.RoomInfo room in Singleton<RoomManager>.Instance().GetCurRoomList())
        {
            Assert.True(loader.IsAssetLoaded(room.m_prefabName), room.m_prefabName);
        }
        UIManager ui = SingletonBehaviour<UIManager>.Instance();
        // the wallet as the boot read it
        Assert.Equal("4,321", TestWorld.GetField<Text>(ui.MainUI(), "m_textCoin").text);
        Assert.NotNull(ui.InfoUI());
        Assert.Null(Comic());
        Assert.NotNull(loader.GetMainRoom());
        Assert.Same(loader.GetMainRoom(), loader.GetActiveRoom());
        Assert.Equal(GameController.eGameState.INIT, SingletonBehaviour<GameController>.Instance().GetGameState());
    }

    // the character dies in the run's room, the first rooms passed as a run through them leaves
    // them: the run ends
    static void DieInAPassedRoom()
    {
        foreach (RoomManager.RoomInfo info in Singleton<RoomManager>.Instance().GetRoomList())
        {
            info.IsPassed |= info.m_isInitUnlocked;
        }
        GameObject killer = new GameObject("Killer");
        killer.transform.SetParent(SingletonBehaviour<RoomLoader>.Instance().GetActiveRoom().transform);
        killer.AddComponent<BoxCollider2D>().isTrigger = true;
        killer.AddComponent<Killer>();
        TestWorld.Meet(killer, SingletonBehaviour<GameController>.Instance().GetCharacter());
        FrameLoop.Run(4f);
    }

    // a consented install with the tutorial's steps done that the rule picks
    static void FreshWithSteps(System.Func<TutorialManager.eEventSequence, bool> done)
    {
        TestWorld.Fresh();
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        foreach (TutorialManager.eEventSequence step in System.Enum.GetValues(typeof(TutorialManager.eEventSequence)))
        {
            SingletonBehaviour<TutorialManager>.Instance().SetTutorialFinished(step, done(step));
        }
    }

    // After the scientist's greeting, the tutorial goes on in the first run: the play button taps to
    // start, the first room teaches its control, and the speed-up room its treadmill (a scientist's
    // message that pauses the run until tapped). Its game over makes a minion (the character gacha
    // over it), the main room teaches choosing it, the next game over gives the free gift, and the
    // one after shows the revive screen.
    [Fact]
    public void TheTutorialGoesFromTheFirstRunThroughTheMinionAndTheGiftToTheReviveScreen()
    {
        TestWorld.Fresh();
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        SingletonBehaviour<TutorialManager>.Instance().SetTutorialFinished(TutorialManager.eEventSequence.COMIC_STRIP, true);
        SingletonBehaviour<TutorialManager>.Instance().SetTutorialFinished(TutorialManager.eEventSequence.INTRODUCE_SCIENTIST, true);
        Program.BuildScene();
        FrameLoop.Run(3.5f);
        GameController gc = SingletonBehaviour<GameController>.Instance();

        Assert.Equal(0f, Program.Touch("BtnPlay"));
        FrameLoop.Run(4f);
        Assert.True(TutorialManager.IsTapToStart);
        Assert.Equal(GameController.eGameState.COMMON_PAUSE, gc.GetGameState());
        Assert.Equal(0f, Program.Touch("BtnOK"));
        FrameLoop.Run(1f);
        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());

        // the speed-up room as the room loader places it after a room, entered
        GameObject room = (GameObject)Object.Instantiate(Resources.Load("Rooms/TransitionRoom"));
        FrameLoop.Step();
        room.GetComponent<TransitionRoom>().OnEnterRoom();
        FrameLoop.Run(2f);
        Assert.Equal(GameController.eGameState.COMMON_PAUSE, gc.GetGameState());
        Assert.Equal(0f, Program.Touch("UIScientistBottomMessageBlackBG"));
        FrameLoop.Run(0.2f);
        Assert.True(TutorialManager.IsTeachTransitionRoom);
        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());
        Assert.False(TutorialManager.IsMakeMinion);

        DieInAPassedRoom();
        Assert.Equal(0f, Program.Touch("BtnGachaSpin"));
        FrameLoop.Run(1f);
        Assert.True(TutorialManager.IsMakeMinion);
        Assert.Equal(0f, Program.Touch("BtnGachaPlay"));
        FrameLoop.Run(0.2f);
        Assert.Equal(TutorialChecker.CHAR_ID_MONKEY, Singleton<CharacterManager>.Instance().GetSelectedCharacter());
        Assert.Equal(0f, Program.Touch("BtnPlayAgain"));
        FrameLoop.Run(3f);
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal(0f, Program.Touch("UIScientistBottomMessageBlackBG"));
            FrameLoop.Run(0.2f);
        }
        Assert.True(TutorialManager.IsSelectCharacter);

        Assert.Equal(0f, Program.Touch("BtnPlay"));
        FrameLoop.Run(1f);
        DieInAPassedRoom();
        foreach (string button in new[] { "BtnOpenGift", "BtnPlay", "BtnCancel", "BtnPlayAgain" })
        {
            Assert.Equal(0f, Program.Touch(button));
            FrameLoop.Run(2f);
        }
        Assert.True(TutorialManager.IsGetFreeGift);

        Assert.Equal(0f, Program.Touch("BtnPlay"));
        FrameLoop.Run(1f);
        // a run past its first hundred metres
        TestWorld.SetField(gc, "m_distance", 150);
        DieInAPassedRoom();
        Assert.NotNull(SingletonBehaviour<UIManager>.Instance().FindUI("UIReviveScreen"));
    }

    // Out of the room gallery: the room selection's back brings the camera to the main room, where
    // the wake-up lesson follows for the resting minion, its speech bubble kept until the minion wakes.
    [Fact]
    public void TheRoomSelectionsBackLeadsFromTheGalleryToTheWakeUpLesson()
    {
        FreshWithSteps(step => step <= TutorialManager.eEventSequence.TEACH_ROOM_GALLERY);
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        characters.GetCharacterInfo(TutorialChecker.CHAR_ID_MONKEY).SetUnlocked(true);
        characters.SetSelectedCharacter(TutorialChecker.CHAR_ID_MONKEY);
        characters.ColdDown(TutorialChecker.CHAR_ID_MONKEY);
        Program.BuildScene();
        FrameLoop.Run(3.5f);

        Assert.Equal(0f, Program.Touch("BtnRoomGallery"));
        FrameLoop.Run(2f);
        Assert.True(GameCamera.Instance.Mover.IsAtRoomGallery());
        Assert.Equal(0f, Program.Touch("BtnSelectRoom"));
        FrameLoop.Run(0.2f);
        Assert.Equal(0f, Program.Touch("BtnRoomsBack"));
        FrameLoop.Run(3f);
        Assert.True(TutorialChecker.IsAtMainRoom);
        Assert.Equal(0f, Program.Touch("UIScientistBottomMessageBlackBG"));
        FrameLoop.Run(0.2f);
        Assert.True(TutorialManager.IsTeachWakeUpCharacter);
        Assert.NotNull(Object.FindObjectOfType<UISpeechBubble>());

        // the speech bubble stays until the minion is woken
        Helper.AddCoin(1000);
        Assert.Equal(0f, Program.Touch("360 800"));
        FrameLoop.Run(1f);
        Assert.False(characters.GetCharacterInfo(TutorialChecker.CHAR_ID_MONKEY).m_coldDownRemainingTime > 0);
        Assert.Null(Object.FindObjectOfType<UISpeechBubble>());
    }

    // The random-character lesson's use, taken after a run: the main screen is kept through the run
    // (UIManager hides it), so the tutorial's hook on its random button still records the step.
    [Fact]
    public void TheRandomCharacterIsUsedOnTheMainScreenAfterARun()
    {
        FreshWithSteps(step => step != TutorialManager.eEventSequence.USE_RANDOM_CHARACTER);
        Program.BuildScene();
        FrameLoop.Run(3.5f);

        Assert.Equal(0f, Program.Touch("BtnPlay"));
        FrameLoop.Run(1f);
        DieInAPassedRoom();
        Assert.Equal(0f, Program.Touch("BtnPlayAgain"));
        FrameLoop.Run(3f);
        Assert.False(TutorialManager.IsUseRandomCharacter);
        Assert.Equal(0f, Program.Touch("BtnRandomChar"));
        FrameLoop.Run(0.2f);
        Assert.True(TutorialManager.IsUseRandomCharacter);
    }
}
