/*
 * Each test clears the game's state with TestWorld.Fresh, builds only what one screen needs (a
 * loaded prefab, a camera, the full scene through Program.BuildScene), then advances frames with
 * FrameLoop.Step or Run before it asserts. Buttons are pressed with Tap, which finds a shown
 * button by name, taps it and lets two frames pass. Results are read from the game state,
 * Time.timeScale, PlayerPrefs, coin counts and the screens' serialized Text fields, which
 * TestWorld.GetField reaches. That state lives in singletons and PlayerPrefs, so Fresh comes first
 * in every test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The screens on the stand-in's frame loop, loaded by UIManager from their prefabs; a button is tapped
// by its name as the start taps it, through the event system.
public class UITests
{
    /// <summary>
    /// Returns the screen's instance from UIManager; callers step a frame before reading its texts,
    /// so that the screen has set itself up first.
    /// </summary>
    static GameObject Load(string path)
    {
        return SingletonBehaviour<UIManager>.Instance().LoadUI(path);
    }

    // taps a shown button through the scene's event system
    static void Tap(string button)
    {
        // The EventSystem is made only when none exists, so the second and later taps in one test
        // reuse it.
        if (EventSystem.current == null) new GameObject("EventSystem").AddComponent<EventSystem>();
        // Touch gives 0 when it found and tapped the button; a negative result means there was
        // nothing to tap, which the tutorial's wait loop and the free gift test rely on.
        Assert.Equal(0f, Program.Touch(button));
        // Two frames pass after the press, so that the handler and what it changes have run before
        // the caller asserts.
        FrameLoop.Step();
        FrameLoop.Step();
    }

    /// <summary>
    /// The character and the INIT state are set before UIMain loads, so the main screen starts with
    /// a run ready to begin.
    /// </summary>
    static GameController MainRoomWith(CharacterBase character)
    {
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.SetCharacter(character);
        gc.SetGameState(GameController.eGameState.INIT);
        Load("UIMain");
        FrameLoop.Step();
        return gc;
    }

    [Fact]
    public void PlayButtonStartsTheRun()
    {
        TestWorld.Fresh();
        // Character 101 is built from its prefab, as the game makes it.
        CharacterBase character = TestWorld.Character(101);
        GameController gc = MainRoomWith(character);

        Tap("BtnPlay");

        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());
        // A positive x velocity shows that the character has begun its run to the right.
        Assert.True(character.GetComponent<Rigidbody2D>().velocity.x > 0f);
        // the main screen is hidden once the run starts
        Assert.False(SingletonBehaviour<UIManager>.Instance().FindUI("UIMain").activeSelf);
    }

    [Fact]
    public void PlayButtonDoesNotStartWithARestingCharacter()
    {
        TestWorld.Fresh();
        // Character 101 is put to rest before it is built, so BtnPlay must leave the state at INIT
        // and keep the main screen.
        Singleton<CharacterManager>.Instance().ColdDown(101);
        GameController gc = MainRoomWith(TestWorld.Character(101));

        Tap("BtnPlay");

        Assert.Equal(GameController.eGameState.INIT, gc.GetGameState());
        Assert.NotNull(SingletonBehaviour<UIManager>.Instance().FindUI("UIMain"));
    }

    [Fact]
    public void ARoomOfTheTutorialTeachesItsControlsUntilItsOKButton()
    {
        TestWorld.Fresh();
        // The privacy choice and the comic strip and scientist steps are set before the full scene
        // is built; the 4 seconds let the scene's opening pass before BtnPlay is tapped.
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        TutorialManager.SetTutorial(TutorialManager.eEventSequence.COMIC_STRIP, true);
        TutorialManager.SetTutorial(TutorialManager.eEventSequence.INTRODUCE_SCIENTIST, true);
        Program.BuildScene();
        FrameLoop.Run(4f);
        GameController gc = SingletonBehaviour<GameController>.Instance();

        Tap("BtnPlay");
        // Waits up to 1000 frames for the teaching screen's BtnOK; Touch taps it in the same call
        // that finds it, so the loop ends with the tap made.
        for (int i = 0; i < 1000 && Program.Touch("BtnOK") < 0f; i++)
        {
            FrameLoop.Step();
        }
        // Just after the tap the game is still in COMMON_PAUSE; only after 0.1 s of frames is it
        // PLAYING again with the teaching screen gone.
        Assert.Equal(GameController.eGameState.COMMON_PAUSE, gc.GetGameState());
        FrameLoop.Run(0.1f);

        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());
        Assert.Null(Object.FindObjectOfType<UITeachInRoom>());
    }

    [Fact]
    public void HudShowsTheScoreAndCoinsAsTheyChange()
    {
        TestWorld.Fresh();
        Singleton<UserData>.Instance().Init();
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.Init();
        UIInfo hud = Load("UIInfo").GetComponent<UIInfo>();
        FrameLoop.Step();
        // The wallet is read before the run's coins: 1 gold and 2 copper give 3 coins in the run,
        // shown as "3", and the wallet text is the wallet plus 3 as GetCoinToShow writes it.
        int wallet = Helper.GetCoin();

        gc.AddScores(57);
        Helper.AddGold(1);
        Helper.AddCopper(2);
        FrameLoop.Step();

        Assert.Equal("57", TestWorld.GetField<Text>(hud, "m_textScore").text);
        Assert.Equal("3", TestWorld.GetField<Text>(hud, "m_textCoinInGame").text);
        Assert.Equal(Helper.GetCoinToShow(wallet + 3), TestWorld.GetField<Text>(hud, "m_textCoin").text);
    }

    [Fact]
    public void PauseButtonShowsThePauseScreenWhoseResumeButtonGoesOn()
    {
        TestWorld.Fresh();
        // the pause screen is a canvas of the main camera, placed where the camera looks
        Program.BuildCamera().transform.position = new Vector3(300f, 20f, -10f);
        GameController gc = SingletonBehaviour<GameController>.Instance();
        // UIInfo's pause button needs a run in PLAYING to pause.
        gc.SetGameState(GameController.eGameState.PLAYING);
        Load("UIInfo");
        FrameLoop.Step();

        Tap("BtnPause");
        Assert.Equal(GameController.eGameState.PAUSE, gc.GetGameState());
        // Pausing stops time with a timeScale of 0; resuming sets it back to 1 and removes the
        // pause screen.
        Assert.Equal(0f, Time.timeScale);

        Tap("BtnResume");
        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(SingletonBehaviour<UIManager>.Instance().FindUI("UIPauseScreen"));
    }

    [Fact]
    public void HomeFromThePauseScreenEndsTheRunAndGoesBackToTheMainScreen()
    {
        TestWorld.Fresh();
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        SingletonBehaviour<TutorialManager>.Instance().Reset(true);
        Program.BuildScene();
        // 3 seconds for the scene's opening, then 1 second of run before the pause.
        FrameLoop.Run(3f);
        GameController gc = SingletonBehaviour<GameController>.Instance();
        Tap("BtnPlay");
        FrameLoop.Run(1f);
        Tap("BtnPause");

        Tap("BtnHome");
        // the run is reset: no character, and no run goes on without it
        Assert.Null(gc.GetCharacter());
        // Right after Home the state is only checked not to be PLAYING; after 3 more seconds it
        // must be INIT with the main screen back.
        Assert.NotEqual(GameController.eGameState.PLAYING, gc.GetGameState());
        Assert.Equal(1f, Time.timeScale);
        FrameLoop.Run(3f);
        Assert.Equal(GameController.eGameState.INIT, gc.GetGameState());
        Assert.NotNull(SingletonBehaviour<UIManager>.Instance().MainUI());
    }

    [Fact]
    public void GameOverShowsTheRunsScoreAndPlayAgainResetsTheRun()
    {
        TestWorld.Fresh();
        Camera camera = TestWorld.BuildCamera();
        // The camera carries CameraFollow and CameraZoom, as it does in the scene, before the game
        // over screen loads.
        camera.gameObject.AddComponent<CameraFollow>();
        camera.gameObject.AddComponent<CameraZoom>();
        Singleton<UserData>.Instance().Init();
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.Init();
        // The run's coins are cleared before 3 gold are added, so the screen shows 150 and 3;
        // Fresh deleted PlayerPrefs, so 150 is also the best score.
        Helper.ResetCoinsInGame();
        gc.AddScores(150);
        Helper.AddGold(3);
        GameObject screen = Load("UIGameOver");
        FrameLoop.Step();

        UIGameOver shown = screen.GetComponent<UIGameOver>();
        Assert.Equal("150", TestWorld.GetField<Text>(shown, "m_textScore").text);
        Assert.Equal("3", TestWorld.GetField<Text>(shown, "m_textCoin").text);
        Assert.Equal("150", TestWorld.GetField<Text>(shown, "m_textBestScore").text);
        // the run's score is kept toward the next room and as the best score
        Assert.Equal(150f, PlayerPrefsX.GetFloat("HistoryScore", 0));
        Assert.Equal(150, PlayerPrefsX.GetInt("BestScore", 0));
        // after the score text's animation the run's coins fly into the wallet's count
        Text wallet = TestWorld.GetField<Text>(shown, "m_textTotalCoin");
        string before = wallet.text;
        // 3 seconds cover the score animation and the coins' flight; the wallet text must change
        // and end at the formatted total.
        FrameLoop.Run(3f);
        Assert.NotEqual(before, wallet.text);
        Assert.Equal(Helper.GetCoinToShow(Helper.GetCoin()), wallet.text);

        Tap("BtnPlayAgain");
        FrameLoop.Run(1f);

        // Unity's equality makes a destroyed object equal null, so this holds once Play Again has
        // closed the screen.
        Assert.True(screen == null);
        Assert.Equal(0, gc.GetDistance());
        Assert.Equal(0, Helper.GetGoldCoinsInGame());
    }

    [Fact]
    public void RunScoreBuildsTheRoomItReaches()
    {
        TestWorld.Fresh();
        RoomManager rooms = Singleton<RoomManager>.Instance();
        // The first locked room in the list that has a positive unlock score.
        RoomManager.RoomInfo next = rooms.GetRoomList().First(r => !r.m_isUnlocked && r.m_unlockScore > 0);
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.Init();
        // The history is 10 short of the unlock score, so the run's 10 points reach it exactly;
        // the game over screen then unlocks the room and makes it the new gacha room.
        PlayerPrefsX.SetFloat("HistoryScore", next.m_unlockScore - 10);
        gc.AddScores(10);
        Load("UIGameOver");
        FrameLoop.Step();

        Assert.True(rooms.IsUnlocked(next.m_index));
        Assert.Equal(next.m_index, gc.GachaRoomIndex);
        Assert.True(gc.IsNewGachaRoom);
    }

    [Fact]
    public void GameOverScoreFliesIntoTheRoomBarAndShowsTheBuiltRoom()
    {
        TestWorld.Fresh();
        RoomManager.RoomInfo next = Singleton<RoomManager>.Instance().GetRoomList().First(r => !r.m_isUnlocked && r.m_unlockScore > 0);
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.Init();
        // 40 short with 100 scored: the bar starts at the unlock score minus 40 and stops at the
        // unlock score, not 60 past it.
        PlayerPrefsX.SetFloat("HistoryScore", next.m_unlockScore - 40);
        gc.AddScores(100);
        GameObject screen = Load("UIGameOver");
        FrameLoop.Step();
        ScoreToUnlockRoom shown = screen.GetComponentInChildren<ScoreToUnlockRoom>();
        ProgressBar bar = TestWorld.GetField<ProgressBar>(shown, "m_scoreBar");

        // the banner's animation ends
        FrameLoop.Run(1.04f);
        // At 1.04 s the score effects are flying and the bar has not moved; one second on they are
        // gone and the bar is full.
        Assert.NotEmpty(shown.GetComponentsInChildren<UIGameOverScoreEffect>());
        Assert.Equal(next.m_unlockScore - 40, bar.value);

        FrameLoop.Run(1f);
        Assert.Empty(shown.GetComponentsInChildren<UIGameOverScoreEffect>());
        Assert.Equal(next.m_unlockScore, bar.value);
        Assert.True(TestWorld.GetField<GameObject>(shown, "m_newRoomBanner").activeSelf);
    }

    [Fact]
    public void TutorialGameOverOpensTheFreeGiftWhichPaysAndFreesPlayAgain()
    {
        TestWorld.Fresh();
        Singleton<UserData>.Instance().Init();
        SingletonBehaviour<GameController>.Instance().Init();
        // With SELECT_CHARACTER set, the game over screen opens the prize screen at once; its
        // character must be an unlocked one, and BtnPlayAgain can't be tapped while it is shown.
        TutorialManager.SetTutorial(TutorialManager.eEventSequence.SELECT_CHARACTER, true);
        UIGameOver gameOver = Load("UIGameOver").GetComponent<UIGameOver>();
        FrameLoop.Step();

        UIPrizeScreen shown = SingletonBehaviour<UIManager>.Instance().FindUI("UIPrizeScreen").GetComponent<UIPrizeScreen>();
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        string name = TestWorld.GetField<Text>(shown, "m_characterName").text;
        Assert.Contains(characters.GetUnlockedIndexes(), id => characters.GetCharacterInfo(id).m_name == name);
        Assert.Equal(-1f, Program.Touch("BtnPlayAgain"));

        // the first gift holds a thousand coins; its play button asks for the reminder, whose answer closes it
        int coins = Helper.GetCoin();
        Tap("BtnOpenGift");
        Assert.Equal(coins + 1000, Helper.GetCoin());
        Assert.True(TutorialManager.IsGetFreeGift);
        Tap("BtnPlay");
        Tap("BtnConfirm");
        // The prize screen is destroyed after the confirm, and Play Again can then be tapped.
        Assert.True(shown == null);
        Assert.True(TestWorld.GetField<Button>(gameOver, "m_btnPlayAgain").interactable);
    }

    [Fact]
    public void MissionRewardsAreClaimedAtTheRunsEndBeforeTheGameOver()
    {
        TestWorld.Fresh();
        Program.BuildCamera();
        Singleton<UserData>.Instance().Init();
        // a coin mission, 3 for 150 gold, and a score mission, 500 for 100 gold, completed in the run
        PlayerPrefsX.SetBool("Mission_Active", true);
        PlayerPrefsX.SetString("Mission_Stage", "4,3,150,3,1;1,500,100,500,1");
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.Init();
        gc.SetCharacter(TestWorld.Character(101));
        // GAMEOVER with a character and one frame: the game over screen is not shown yet, as the
        // completed missions come first.
        gc.SetGameState(GameController.eGameState.GAMEOVER);
        FrameLoop.Step();
        UIManager ui = SingletonBehaviour<UIManager>.Instance();
        Assert.Null(ui.GameOver());
        int coins = Helper.GetCoin();

        Tap("BtnClaim");
        Assert.NotNull(ui.FindUI("CompleteScreen"));
        Tap("BtnClaim");

        // After the second claim the wallet has gained 150 + 100 = 250 coins, the complete screen
        // is gone and the game over screen is shown.
        Assert.Equal(coins + 250, Helper.GetCoin());
        Assert.Null(ui.FindUI("CompleteScreen"));
        Assert.NotNull(ui.GameOver());
    }
}
