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

    static GameObject Button(string name, GameObject screen)
    {
        GameObject button = TestWorld.Child(name, screen.transform);
        button.AddComponent<Button>();
        return button;
    }

    // the prefabs of the main room, its screens and the loading screen
    internal static void ProvideMainRoomPrefabs()
    {
        GameObject loading = TestWorld.Child("UILoading", TestWorld.PrefabParent());
        TestWorld.SetField(loading.AddComponent<UILoading>(), "m_loadingText", TestWorld.Child("Text", loading.transform).AddComponent<Text>());
        // Begin loads it from UI/, the loading subject by its name
        Resources.Provide("UI/UILoading", loading);
        Resources.Provide("UILoading", loading);

        GameObject main = TestWorld.Child("UIMain", TestWorld.PrefabParent());
        UIMain uiMain = main.AddComponent<UIMain>();
        uiMain.m_gamePlayButton = Button("BtnPlay", main);
        uiMain.m_randomCharButton = Button("BtnRandomChar", main);
        uiMain.m_roomGalleryButton = Button("BtnRoomGallery", main);
        uiMain.m_selectRoomButton = Button("BtnSelectRoom", main);
        uiMain.m_characterGachaButton = Button("BtnGacha", main);
        TestWorld.SetField(uiMain, "m_textCoin", TestWorld.Child("Coin", main.transform).AddComponent<Text>());
        Resources.Provide("UIMain", main);
        GameObject info = TestWorld.Child("UIInfo", TestWorld.PrefabParent());
        info.AddComponent<UIInfo>();
        Resources.Provide("UIInfo", info);

        GameObject room = TestWorld.Child("MainRoom", TestWorld.PrefabParent());
        MainRoom mainRoom = room.AddComponent<MainRoom>();
        mainRoom.m_charsScroll = TestWorld.Child("CharsScroll", room.transform).AddComponent<CharsScroll>();
        mainRoom.m_charsScroll.m_charStage = TestWorld.Child("CharStage", mainRoom.m_charsScroll.transform).AddComponent<CharStage>();
        mainRoom.RoomGallery = TestWorld.Child("RoomGallery", room.transform).AddComponent<RoomGallery>();
        Resources.Provide("Rooms/MainRoom", room);
    }

    [Fact]
    public void AFirstStartShowsTheConsentAndAcceptingItBeginsTheGame()
    {
        TestWorld.Fresh();
        Program.BuildScene();
        FrameLoop.Run(3f);

        Assert.NotNull(Object.FindObjectOfType<Privacy>());
        Assert.Null(Object.FindObjectOfType<UICopyright>());
        Assert.Null(Comic());

        InputFeed.Tap(Screen.width / 2f, Screen.height / 2f);
        FrameLoop.Step();
        FrameLoop.Step();

        Assert.Equal(1, PlayerPrefs.GetInt("PrivacyPolicyAccept", 0));
        Assert.Null(Object.FindObjectOfType<Privacy>());
        // the tutorial's comic comes first
        Assert.NotNull(Comic());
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
        ProvideMainRoomPrefabs();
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
}
