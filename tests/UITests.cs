using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The screens on the stand-in's frame loop: each test builds the screen object and the children its
// fields bind, as its prefab would, hands it to Resources and lets UIManager load it; buttons are
// wired to the screen's handlers as the prefab wires them.
public class UITests
{
    // the loading screen that room loading reports its progress on
    static void ProvideLoadingScreen()
    {
        GameObject prefab = TestWorld.Child("UILoading", TestWorld.PrefabParent());
        UILoading loading = prefab.AddComponent<UILoading>();
        TestWorld.SetField(loading, "m_loadingText", TestWorld.Child("Text", prefab.transform).AddComponent<Text>());
        Resources.Provide("UILoading", prefab);
    }

    // the main screen with its play button
    static UIMain LoadMainScreen()
    {
        GameObject prefab = TestWorld.Child("UIMain", TestWorld.PrefabParent());
        UIMain main = prefab.AddComponent<UIMain>();
        main.m_gamePlayButton = TestWorld.Child("BtnPlay", prefab.transform);
        main.m_gamePlayButton.AddComponent<Button>();
        Resources.Provide("UIMain", prefab);

        UIMain screen = SingletonBehaviour<UIManager>.Instance().LoadUI("UIMain").GetComponent<UIMain>();
        screen.m_gamePlayButton.GetComponent<Button>().onClick.AddListener(screen.ClickBtnPlay);
        return screen;
    }

    [Fact]
    public void PlayButtonStartsTheRun()
    {
        TestWorld.Fresh();
        CharacterBase character = TestWorld.Character(101);
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.SetCharacter(character);
        gc.SetGameState(GameController.eGameState.INIT);
        UIMain main = LoadMainScreen();
        FrameLoop.Step();

        main.m_gamePlayButton.GetComponent<Button>().onClick.Invoke();
        FrameLoop.Step();

        Assert.Equal(GameController.eGameState.PLAYING, gc.GetGameState());
        Assert.True(character.GetComponent<Rigidbody2D>().velocity.x > 0f);
        // the main screen is gone once the run starts
        Assert.Null(SingletonBehaviour<UIManager>.Instance().FindUI("UIMain"));
    }

    [Fact]
    public void PlayButtonDoesNotStartWithARestingCharacter()
    {
        TestWorld.Fresh();
        CharacterBase character = TestWorld.Character(101);
        Singleton<CharacterManager>.Instance().ColdDown(101);
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.SetCharacter(character);
        gc.SetGameState(GameController.eGameState.INIT);
        UIMain main = LoadMainScreen();
        FrameLoop.Step();

        main.m_gamePlayButton.GetComponent<Button>().onClick.Invoke();
        FrameLoop.Step();

        Assert.Equal(GameController.eGameState.INIT, gc.GetGameState());
        Assert.NotNull(SingletonBehaviour<UIManager>.Instance().FindUI("UIMain"));
    }

    [Fact]
    public void HudShowsTheScoreAndCoinsAsTheyChange()
    {
        TestWorld.Fresh();
        Singleton<UserData>.Instance().Init();
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.Init();

        GameObject prefab = TestWorld.Child("UIInfo", TestWorld.PrefabParent());
        UIInfo info = prefab.AddComponent<UIInfo>();
        TestWorld.SetField(info, "m_textScore", TestWorld.Child("Score", prefab.transform).AddComponent<Text>());
        TestWorld.SetField(info, "m_textCoin", TestWorld.Child("Coin", prefab.transform).AddComponent<Text>());
        TestWorld.SetField(info, "m_textCoinInGame", TestWorld.Child("CoinInGame", prefab.transform).AddComponent<Text>());
        Resources.Provide("UIInfo", prefab);
        UIInfo hud = SingletonBehaviour<UIManager>.Instance().LoadUI("UIInfo").GetComponent<UIInfo>();
        FrameLoop.Step();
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
    public void GameOverShowsTheRunsScoreAndPlayAgainResetsTheRun()
    {
        TestWorld.Fresh();
        Camera camera = TestWorld.BuildCamera();
        camera.gameObject.AddComponent<CameraFollow>();
        camera.gameObject.AddComponent<CameraZoom>();
        Singleton<UserData>.Instance().Init();
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.Init();
        Helper.ResetCoinsInGame();
        gc.AddScores(150);
        Helper.AddGold(3);

        GameObject prefab = TestWorld.Child("UIGameOver", TestWorld.PrefabParent());
        UIGameOver gameOver = prefab.AddComponent<UIGameOver>();
        TestWorld.SetField(gameOver, "m_textScore", TestWorld.Child("Score", prefab.transform).AddComponent<Text>());
        TestWorld.SetField(gameOver, "m_textCoin", TestWorld.Child("Coin", prefab.transform).AddComponent<Text>());
        TestWorld.SetField(gameOver, "m_textBestScore", TestWorld.Child("Best", prefab.transform).AddComponent<Text>());
        Resources.Provide("UIGameOver", prefab);
        ProvideLoadingScreen();
        GameObject screen = SingletonBehaviour<UIManager>.Instance().LoadUI("UIGameOver");
        FrameLoop.Step();

        UIGameOver shown = screen.GetComponent<UIGameOver>();
        Assert.Equal("150", TestWorld.GetField<Text>(shown, "m_textScore").text);
        Assert.Equal("3", TestWorld.GetField<Text>(shown, "m_textCoin").text);
        Assert.Equal("150", TestWorld.GetField<Text>(shown, "m_textBestScore").text);
        // the run's score is kept toward the next room and as the best score
        Assert.Equal(150f, PlayerPrefsX.GetFloat("HistoryScore", 0));
        Assert.Equal(150, PlayerPrefsX.GetInt("BestScore", 0));

        shown.ClickBtnPlayAgain();
        FrameLoop.Run(1f);

        Assert.True(screen == null);
        Assert.Equal(0, gc.GetDistance());
        Assert.Equal(0, Helper.GetGoldCoinsInGame());
    }

    [Fact]
    public void RunScoreBuildsTheRoomItReaches()
    {
        TestWorld.Fresh();
        RoomManager rooms = Singleton<RoomManager>.Instance();
        RoomManager.RoomInfo next = rooms.GetRoomList().First(r => !r.m_isUnlocked && r.m_unlockScore > 0);
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.Init();
        PlayerPrefsX.SetFloat("HistoryScore", next.m_unlockScore - 10);
        gc.AddScores(10);

        GameObject prefab = TestWorld.Child("UIGameOver", TestWorld.PrefabParent());
        prefab.AddComponent<UIGameOver>();
        Resources.Provide("UIGameOver", prefab);
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIGameOver");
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
        PlayerPrefsX.SetFloat("HistoryScore", next.m_unlockScore - 40);
        gc.AddScores(100);

        GameObject prefab = TestWorld.Child("UIGameOver", TestWorld.PrefabParent());
        GameObject panel = TestWorld.Child("ScoreToUnlockRoom", prefab.transform);
        ScoreToUnlockRoom toUnlock = panel.AddComponent<ScoreToUnlockRoom>();
        TestWorld.SetField(toUnlock, "m_scoreBar", TestWorld.Child("Bar", panel.transform).AddComponent<ProgressBar>());
        TestWorld.SetField(toUnlock, "m_scoreFrom", TestWorld.Child("From", panel.transform).transform);
        TestWorld.SetField(toUnlock, "m_scoreEffectPrefab", TestWorld.Child("ScoreEffect", TestWorld.PrefabParent()).AddComponent<UIGameOverScoreEffect>());
        TestWorld.SetField(toUnlock, "m_newRoomBanner", TestWorld.Child("NewRoom", panel.transform));
        TestWorld.SetField(TestWorld.Child("Banner", panel.transform).AddComponent<AnimEventScoreBanner>(), "ScriptScore", toUnlock);
        TestWorld.SetField(prefab.AddComponent<UIGameOver>(), "m_scoreToUnlockRoom", toUnlock);
        Resources.Provide("UIGameOver", prefab);
        GameObject screen = SingletonBehaviour<UIManager>.Instance().LoadUI("UIGameOver");
        FrameLoop.Step();
        ScoreToUnlockRoom shown = screen.GetComponentInChildren<ScoreToUnlockRoom>();
        ProgressBar bar = TestWorld.GetField<ProgressBar>(shown, "m_scoreBar");

        screen.GetComponentInChildren<AnimEventScoreBanner>().AnimScoreBannerDone(null);
        FrameLoop.Step();
        Assert.NotEmpty(shown.GetComponentsInChildren<UIGameOverScoreEffect>());
        Assert.Equal(next.m_unlockScore - 40, bar.value);

        FrameLoop.Run(1f);
        Assert.Empty(shown.GetComponentsInChildren<UIGameOverScoreEffect>());
        Assert.Equal(next.m_unlockScore, bar.value);
        Assert.True(TestWorld.GetField<GameObject>(shown, "m_newRoomBanner").activeSelf);
    }

    [Fact]
    public void TutorialGameOverOpensTheFreeGiftFromAnUnlockedCharacter()
    {
        TestWorld.Fresh();
        SingletonBehaviour<GameController>.Instance().Init();
        TutorialManager.SetTutorial(TutorialManager.eEventSequence.SELECT_CHARACTER, true);

        GameObject prize = TestWorld.Child("UIPrizeScreen", TestWorld.PrefabParent());
        TestWorld.SetField(prize.AddComponent<UIPrizeScreen>(), "m_characterName", TestWorld.Child("Name", prize.transform).AddComponent<Text>());
        Resources.Provide("UIPrizeScreen", prize);
        GameObject prefab = TestWorld.Child("UIGameOver", TestWorld.PrefabParent());
        TestWorld.SetField(prefab.AddComponent<UIGameOver>(), "m_btnPlayAgain", TestWorld.Child("BtnPlayAgain", prefab.transform).AddComponent<Button>());
        Resources.Provide("UIGameOver", prefab);
        UIGameOver gameOver = SingletonBehaviour<UIManager>.Instance().LoadUI("UIGameOver").GetComponent<UIGameOver>();
        FrameLoop.Step();

        UIPrizeScreen shown = SingletonBehaviour<UIManager>.Instance().LoadUI("UIPrizeScreen").GetComponent<UIPrizeScreen>();
        CharacterManager characters = Singleton<CharacterManager>.Instance();
        string name = TestWorld.GetField<Text>(shown, "m_characterName").text;
        Assert.Contains(characters.GetUnlockedIndexes(), id => characters.GetCharacterInfo(id).m_name == name);
        Assert.False(TestWorld.GetField<Button>(gameOver, "m_btnPlayAgain").interactable);
    }
}
