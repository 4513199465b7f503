// The prefabs of the UI screens of the boot, the tutorial, the run and its end. UIManager places a
// screen at its own place (the origin), so a screen's boxes are in the 720x1280 screen's points; the
// mission screens that the code moves to the camera are world-space canvases seen by the main camera
// (RenderOnMainCamera), scaled so that a point of theirs is a screen point at the camera's size.
using Spine.Unity;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each UI screen as a GameObject hierarchy and hands it to Resources.Provide under the key
/// the game loads it by. Boxes are given as centre x, centre y, width and height in points of the
/// 720x1280 screen. For example, (Middle, 640, 720, 1280) covers the whole screen.
/// </summary>
public static class UIPrefabs
{
    /// <summary>
    /// Middle is the horizontal centre of the 720-point-wide screen and Top is its height, so Top /
    /// 2 = 640 is the vertical centre that WorldScreen uses.
    /// </summary>
    const float Middle = 360f, Top = 1280f;
    // the main camera's orthographic size: half the screen's height in world units
    const float CameraSize = 5f;

    public static void Provide()
    {
        GameObject loading = Prefab.Root("UILoading");
        Prefab.Set(loading.AddComponent<UILoading>(), "m_loadingText", Prefab.Text(loading, "Text"));
        // One object is registered under two keys, bare and under the UI/ folder, so a load by
        // either name gets the same hierarchy. The intro screen below is registered only under the
        // folder key.
        Resources.Provide("UILoading", loading);
        Resources.Provide("UI/UILoading", loading);

        GameObject intro = Prefab.Root("UIIntroScreen");
        intro.AddComponent<UIIntroScreen>();
        Resources.Provide("UI/UIIntroScreen", intro);

        // Each of these builders returns a root whose name equals its key here, for example
        // "UIMain". Missions and Tutorial register their own screens instead.
        Resources.Provide("UIComic", Comic());
        Resources.Provide("UIMain", MainScreen());
        Resources.Provide("UIInfo", Info());
        Resources.Provide("UIReviveScreen", Revive());
        Resources.Provide("UIGameOver", GameOver());
        Resources.Provide("UIPrizeScreen", Prize());
        Missions();
        Tutorial();
    }

    // 漫画: each page fills the screen and a tap on it turns it
    static GameObject Comic()
    {
        GameObject root = Prefab.Root("UIComic");
        UIComic comic = root.AddComponent<UIComic>();
        GameObject[] pages = new GameObject[3];
        // Makes three full-screen buttons, named Page1 to Page3, centred at (360, 640) and sized
        // 720x1280. All of them share the one handler ClickBtnNext, so the handler is given no
        // page index; m_pages holds them in that order.
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = Prefab.Button(root, "Page" + (i + 1), Middle, 640f, 720f, 1280f, comic.ClickBtnNext).gameObject;
        }
        Prefab.Set(comic, "m_pages", pages);
        // The skip box spans x 570 to 710 and y 1180 to 1260, so it lies inside the pages'
        // full-screen area without touching its edges.
        Prefab.Button(root, "BtnSkip", 640f, 1220f, 140f, 80f, comic.ClickBtnSkip);
        return root;
    }

    static GameObject MainScreen()
    {
        GameObject root = Prefab.Root("UIMain");
        UIMain main = root.AddComponent<UIMain>();
        Button play = Prefab.Button(root, "BtnPlay", Middle, 240f, 280f, 160f, main.ClickBtnPlay);
        // The play button ends up with two click listeners: ClickBtnPlay from Prefab.Button, and
        // this persistent one, stored with the object. It goes to FinishedTutorial on a
        // TutorialTapToStart added to the button itself.
        UnityEventTools.AddPersistentListener(play.onClick, play.gameObject.AddComponent<TutorialTapToStart>().FinishedTutorial);
        main.m_gamePlayButton = play.gameObject;
        // The side buttons sit in columns x 110 and 610, on either side of the play column at
        // Middle. Their rows are at y 240 (level with play) and y 420. The room gacha takes the
        // middle of the upper row.
        main.m_randomCharButton = Prefab.Button(root, "BtnRandomChar", 610f, 240f, 160f, 160f, main.ClickBtnRandomChar).gameObject;
        main.m_roomGalleryButton = Prefab.Button(root, "BtnRoomGallery", 110f, 240f, 160f, 160f, main.ClickBtnRoomGallery).gameObject;
        main.m_selectRoomButton = Prefab.Button(root, "BtnSelectRoom", 110f, 420f, 160f, 120f, main.ClickBtnSelectRoom).gameObject;
        main.m_characterGachaButton = Prefab.Button(root, "BtnGacha", 610f, 420f, 160f, 120f, main.ClickBtnCharacterGacha).gameObject;
        Prefab.Set(main, "m_roomGachaButton", Prefab.Button(root, "BtnRoomGacha", Middle, 420f, 160f, 120f, main.ClickBtnRoomGacha).gameObject);
        GameObject hud = Prefab.Child(root, "HUD");
        Prefab.Set(main, "m_hud", hud);
        Prefab.Set(main, "m_textCoin", Prefab.Text(hud, "Coin"));

        // the tutorial's steps of the main screen: the scientist's introduction once the intro is
        // over, and the choice of a character once a minion is made
        TutorialIntroduceScientist introduce = root.AddComponent<TutorialIntroduceScientist>();
        Prefab.Set(introduce, "m_delayTime", 0.5f);
        Prefab.Set(introduce, "m_messagesKey", new[] { "TXT_TUTORIAL_INTRODUCE_SCIENTIST_1", "TXT_TUTORIAL_INTRODUCE_SCIENTIST_2" });
        // No fields are set on this tutorial step here.
        root.AddComponent<TutorialSelectCharacter>();

        // the tutorial's spot light, shown over a button when the tutorial asks
        SpotLightUIAnim spot = Prefab.Child<SpotLightUIAnim>(root, "SpotLight");
        spot.sprite = Prefab.Child<tk2dSlicedSprite>(spot.gameObject, "Sprite");
        spot.button = Prefab.Child(spot.gameObject, "Hand");
        // The spot light is kept inactive, so in every copy it stays hidden until code activates
        // it.
        spot.gameObject.SetActive(false);
        Prefab.Set(main, "m_spotLight", spot);
        return root;
    }

    // the HUD of the run
    static GameObject Info()
    {
        GameObject root = Prefab.Root("UIInfo");
        UIInfo info = root.AddComponent<UIInfo>();
        GameObject hud = Prefab.Child(root, "HUD");
        Prefab.Set(info, "m_hudPanel", hud.transform);
        Prefab.Set(info, "m_textScore", Prefab.Text(hud, "Score"));
        Prefab.Set(info, "m_textCoin", Prefab.Text(hud, "Coin"));
        Prefab.Set(info, "m_textCoinInGame", Prefab.Text(hud, "CoinInGame"));
        Prefab.Set(info, "m_textAddGold", Prefab.Text(hud, "AddGold"));
        Prefab.Set(info, "m_textAddCard", Prefab.Text(hud, "AddCard"));

        // The pause button is made without a handler. Its click is routed by the persistent
        // listener added below to a GamePauseResume on the button itself, whose m_text is the
        // button's own Text child. The box spans x 600 to 700 and y 1160 to 1260.
        Button pauseButton = Prefab.Button(root, "BtnPause", 650f, 1210f, 100f, 100f, null);
        GamePauseResume pause = pauseButton.gameObject.AddComponent<GamePauseResume>();
        Prefab.Set(pause, "m_text", Prefab.Text(pauseButton.gameObject, "Text"));
        UnityEventTools.AddPersistentListener(pauseButton.onClick, pause.SetGamePauseOrResumeState);
        Prefab.Set(info, "m_pauseButton", pauseButton);

        // Hidden returns these children inactive. Scripts on an inactive object do not run Awake
        // or Update, so anything on them waits until the HUD activates them.
        Prefab.Set(info, "m_letterBox", Hidden(root, "LetterBox"));
        Prefab.Set(info, "m_skillCountDown", Hidden(root, "SkillCountDown"));
        Prefab.Set(info, "m_videoStatus", Hidden(root, "VideoStatus"));
        info.m_showReviveAdsTip = Hidden(root, "ReviveAdsTip");

        ShowScore combo = Prefab.Child<ShowScore>(root, "ComboScore");
        Prefab.Set(combo, "m_textShow", Prefab.Text(combo.gameObject, "Text"));
        info.m_comboGetCoin = combo;

        // the chase room's speed bar, shown by the chase room
        UIChaseRoomProgress chase = Prefab.Child<UIChaseRoomProgress>(root, "ChaseProgress");
        // Bar must run first: it creates the child named "Fill" and puts its Transform in the
        // bar's m_fill. transform.Find then finds that same child and adds the Image that becomes
        // progressBar. If Bar named the child differently, Find would return null and AddComponent
        // would throw.
        chase.progress = Bar(chase.gameObject, "Progress");
        chase.progressBar = chase.progress.transform.Find("Fill").gameObject.AddComponent<Image>();
        chase.txtSpeed = Prefab.Text(chase.gameObject, "Speed");
        // There are exactly three gold icons, Gold1 to Gold3, at indexes 0 to 2. They are stored
        // as GameObjects rather than as the Images they carry.
        chase.listGoldIcons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            chase.listGoldIcons[i] = Prefab.Child<Image>(chase.gameObject, "Gold" + (i + 1)).gameObject;
        }
        // The chase bar is deactivated only after its children are wired, so every copy of the HUD
        // has it fully built but hidden.
        chase.gameObject.SetActive(false);
        info.m_chaseProgress = chase;
        return root;
    }

    static GameObject Revive()
    {
        GameObject root = Prefab.Root("UIReviveScreen");
        root.AddComponent<AudioSource>();
        UIReviveScreen revive = root.AddComponent<UIReviveScreen>();
        Prefab.Set(revive, "TextCountdown", Prefab.Text(root, "Countdown"));
        Prefab.Set(revive, "m_countdownSound", Clip("Countdown"));
        // The pay-coin and watch-ad banners have the same 420x150 size, centred 200 points apart
        // (y 560 and 760), which leaves a 50-point gap. The ReviveCoin text is a child of the coin
        // banner, so deactivating the banner hides the text too.
        revive.coinBanner = Prefab.Button(root, "BtnPayCoin", Middle, 560f, 420f, 150f, revive.ClickBtnPayCoinInRevive).gameObject;
        Prefab.Set(revive, "m_textReviveCoin", Prefab.Text(revive.coinBanner, "ReviveCoin"));
        revive.adBanner = Prefab.Button(root, "BtnWatchAD", Middle, 760f, 420f, 150f, revive.WatchAD).gameObject;
        revive.tipBanner = Prefab.Child(root, "TipBanner");
        Prefab.Set(revive, "m_textReviveTip", Prefab.Text(revive.tipBanner, "ReviveTip"));
        return root;
    }

    static GameObject GameOver()
    {
        GameObject root = Prefab.Root("UIGameOver");
        UIGameOver gameOver = root.AddComponent<UIGameOver>();
        Prefab.Set(gameOver, "m_textScore", Prefab.Text(root, "Score"));
        Prefab.Set(gameOver, "m_textBestScore", Prefab.Text(root, "BestScore"));
        Prefab.Set(gameOver, "m_newBestScore", Prefab.Child(root, "NewBestScore"));
        Prefab.Set(gameOver, "m_textCoin", Prefab.Text(root, "Coin"));
        Prefab.Set(gameOver, "m_textTotalCoin", Prefab.Text(root, "TotalCoin", ""));
        Prefab.Set(gameOver, "m_btnPlayAgain", Prefab.Button(root, "BtnPlayAgain", Middle, 240f, 320f, 160f, gameOver.ClickBtnPlayAgain));
        // the coins fly from the run's coins to the wallet after the score text's animation
        AnimEventScoreText scoreAnim = Prefab.Child<AnimEventScoreText>(root, "ScoreAnim");
        // The animation helper holds the game-over script in uiGameOver. ClipWithEndEvent then
        // gives its object a ScoreText clip whose end event is named AnimScoreTextDone.
        Prefab.Set(scoreAnim, "uiGameOver", gameOver);
        Prefab.ClipWithEndEvent(scoreAnim.gameObject, "ScoreText", 1f, "AnimScoreTextDone");
        // The coin effect is made as a separate root, not a child of this screen, and is not
        // registered. The screen reaches it only through m_coinEffectPrefab.
        GameObject coinEffect = Prefab.Root("UIGameOverCoinEffect");
        Prefab.Set(gameOver, "m_coinEffectPrefab", coinEffect.AddComponent<UIGameOverCoinEffect>());
        // The coins' two end points are (200, 900) and (600, 1210), 400 points apart across and
        // 310 up the screen. The second point is level with the run HUD's pause button.
        Prefab.Set(gameOver, "m_coinFrom", Prefab.Child(root, "CoinFrom", 200f, 900f).transform);
        Prefab.Set(gameOver, "m_coinTarget", Prefab.Child(root, "CoinTarget", 600f, 1210f).transform);

        // the bar of the score toward the next room, filled after the banner's animation
        GameObject panel = Prefab.Child(root, "ScoreToUnlockRoom");
        ScoreToUnlockRoom toUnlock = panel.AddComponent<ScoreToUnlockRoom>();
        Prefab.Set(gameOver, "m_scoreToUnlockRoom", toUnlock);
        Prefab.Set(toUnlock, "m_scoreBar", Bar(panel, "ScoreBar"));
        Prefab.Set(toUnlock, "m_textScoreToUnlock", Prefab.Text(panel, "ScoreToUnlock"));
        GameObject newRoom = Prefab.Child(panel, "NewRoom");
        Prefab.Set(toUnlock, "m_newRoomBanner", newRoom);
        Prefab.Set(toUnlock, "m_textNewRoom", Prefab.Text(newRoom, "RoomName"));
        Prefab.Set(toUnlock, "m_scoreFrom", Prefab.Child(panel, "ScoreFrom", Middle, 900f).transform);
        // Like the coin effect, the score effect and the score FX are standalone templates that
        // only ScoreToUnlockRoom's fields reach. The effect's SpriteRenderer is added to its own
        // object and kept in effect.sprite.
        GameObject scoreEffect = Prefab.Root("UIGameOverScoreEffect");
        UIGameOverScoreEffect effect = scoreEffect.AddComponent<UIGameOverScoreEffect>();
        effect.sprite = scoreEffect.AddComponent<SpriteRenderer>();
        Prefab.Set(toUnlock, "m_scoreEffectPrefab", effect);
        GameObject scoreFx = Prefab.Root("UIGameOverScoreFX");
        scoreFx.AddComponent<ParticleSystem>();
        Prefab.Set(toUnlock, "m_scoreFxPrefab", scoreFx.AddComponent<UIGameOverScoreFX>());
        AnimEventScoreBanner banner = Prefab.Child<AnimEventScoreBanner>(panel, "Banner");
        // The game-over script reaches the panel through m_scoreToUnlockRoom, and the banner
        // reaches it through ScriptScore. Neither of those two scripts is given the other.
        Prefab.Set(banner, "ScriptScore", toUnlock);
        Prefab.ClipWithEndEvent(banner.gameObject, "ScoreBanner", 1f, "AnimScoreBannerDone");
        return root;
    }

    // 礼物: the box or the cake opens the gift; then the play button shows the result (the question
    // of the reminder, whose answers close the screen)
    static GameObject Prize()
    {
        GameObject root = Prefab.Root("UIPrizeScreen");
        UIPrizeScreen prize = root.AddComponent<UIPrizeScreen>();
        // opening the gift ends the tutorial's free gift step
        TutorialGettingFreeGift freeGift = root.AddComponent<TutorialGettingFreeGift>();
        Button open = Prefab.Button(root, "BtnOpenGift", Middle, 500f, 300f, 140f, prize.ClickBtnGetGift);
        // The box button and the cake button each get the same persistent TutorialFinished
        // listener, so opening the gift either way ends the free gift step.
        UnityEventTools.AddPersistentListener(open.onClick, freeGift.TutorialFinished);
        open.gameObject.AddComponent<Animator>();
        Prefab.Set(prize, "m_openBoxBtn", open);
        Button cake = Prefab.Button(root, "BtnCake", Middle, 780f, 300f, 300f, prize.ClickCakeGetGift);
        UnityEventTools.AddPersistentListener(cake.onClick, freeGift.TutorialFinished);
        Prefab.Set(prize, "m_openBoxBtn_cake", cake);
        // The play button sits at y 300, below the box at 500 and the cake at 780, and its handler
        // is ShowResult rather than a play handler.
        Prefab.Set(prize, "m_playBtn", Prefab.Button(root, "BtnPlay", Middle, 300f, 300f, 140f, prize.ShowResult));
        Prefab.Set(prize, "m_coinNumber", Prefab.Text(root, "CoinNumber"));
        Prefab.Set(prize, "m_characterName", Prefab.Text(root, "CharacterName"));
        Prefab.Set(prize, "m_giftBox", Prefab.Child<Animator>(root, "GiftBox"));
        Prefab.Set(prize, "m_giftVfx", Prefab.Child<ParticleSystem>(root, "GiftVfx"));
        Prefab.Set(prize, "m_robot", Prefab.Child<SkeletonAnimation>(root, "Robot"));
        Prefab.Set(prize, "m_bgmPlayer", root.AddComponent<AudioSource>());
        Prefab.Set(prize, "m_soundCakeSplosion", Clip("CakeSplosion"));
        GameObject pop = Prefab.Child(root, "ResultPop");
        // Confirm and cancel are side by side at the same height. They span x 100 to 340 and x 380
        // to 620, leaving a 40-point gap.
        Prefab.Button(pop, "BtnConfirm", 220f, 640f, 240f, 140f, prize.ClickBtnConfirmInPrizeScreen);
        Prefab.Button(pop, "BtnCancel", 500f, 640f, 240f, 140f, prize.ClickBtnCancelInPrizeScreen);
        Prefab.Set(prize, "m_resultPop", pop);
        return root;
    }

    static void Missions()
    {
        // The start screen and the mid-game bar are plain roots, not world-space screens, so they
        // are neither offset to the middle nor scaled.
        GameObject start = Prefab.Root("StartScreen");
        MissionStartScreen startScreen = start.AddComponent<MissionStartScreen>();
        GameObject panel = Prefab.Child(start, "Panel");
        Prefab.Set(startScreen, "m_panel", panel);
        // The three lists match by index: Mission1, Progress1 and Reward1 are all at index 0.
        Prefab.Set(startScreen, "m_missionTexts", Texts(panel, "Mission"));
        Prefab.Set(startScreen, "m_missionProgress", new[] { Bar(panel, "Progress1"), Bar(panel, "Progress2"), Bar(panel, "Progress3") });
        Prefab.Set(startScreen, "m_rewardTexts", Texts(panel, "Reward"));
        Resources.Provide("Missions/StartScreen", start);

        GameObject midGame = Prefab.Root("CompleteMidGameScreen");
        MissionCompleteTopBar topBar = midGame.AddComponent<MissionCompleteTopBar>();
        GameObject bar = Prefab.Child(midGame, "Bar");
        Prefab.Set(topBar, "m_bar", bar);
        Prefab.Set(topBar, "m_textMission", Prefab.Text(bar, "Mission"));
        Prefab.Set(topBar, "m_textReward", Prefab.Text(bar, "Reward"));
        Prefab.Set(topBar, "m_soundComplete", Clip("MissionComplete"));
        Resources.Provide("Missions/CompleteMidGameScreen", midGame);

        // Children are placed while the root sits at the screen's middle. ToCameraSize runs only
        // when the screen is registered, after its last child, so every box is placed in points
        // first.
        GameObject complete = WorldScreen("CompleteScreen");
        UIMissionRewardsScreen rewards = complete.AddComponent<UIMissionRewardsScreen>();
        Prefab.Set(rewards, "m_textMission", Prefab.Text(complete, "Mission"));
        Prefab.Set(rewards, "m_textReward", Prefab.Text(complete, "Reward"));
        Prefab.Set(rewards, "m_soundReward", Clip("MissionReward"));
        // BtnClaim at y 400 lies 240 points under the root's (360, 640). After ToCameraSize that
        // offset becomes 240 × 0.0078125 = 1.875 world units below the origin, and Middle maps to
        // x 0.
        Prefab.Button(complete, "BtnClaim", Middle, 400f, 300f, 150f, rewards.ClickBtnClaim);
        Resources.Provide("Missions/CompleteScreen", ToCameraSize(complete));

        GameObject end = WorldScreen("EndScreen");
        // The end screen is only a scaled world-space canvas holding UIMissions, with no fields
        // wired here.
        end.AddComponent<UIMissions>();
        Resources.Provide("Missions/EndScreen", ToCameraSize(end));

        GameObject pause = WorldScreen("UIPauseScreen");
        UIPauseScreen pauseScreen = pause.AddComponent<UIPauseScreen>();
        Prefab.Set(pauseScreen, "m_missionTexts", Texts(pause, "Mission"));
        Prefab.Set(pauseScreen, "m_missionProgress", new[] { Bar(pause, "Progress1"), Bar(pause, "Progress2"), Bar(pause, "Progress3") });
        // Each mission has a completion mark, Done1 to Done3, that starts inactive.
        Prefab.Set(pauseScreen, "m_missionCompleteMarks", new[] { Hidden(pause, "Done1"), Hidden(pause, "Done2"), Hidden(pause, "Done3") });
        // Resume is centred at y 500 and home at y 300. At 150 points tall each, they are 50
        // points apart.
        Prefab.Button(pause, "BtnResume", Middle, 500f, 300f, 150f, pauseScreen.ClickBtnResume);
        Prefab.Button(pause, "BtnHome", Middle, 300f, 300f, 150f, pauseScreen.ClickBtnHome);
        Resources.Provide("Missions/UIPauseScreen", ToCameraSize(pause));
    }

    // the tutorial's popups: a tap anywhere on the scientist's message goes on
    static void Tutorial()
    {
        GameObject scientist = Prefab.Root("UIScientistBottomMessageBlackBG");
        UIScientistBottomMessage message = scientist.AddComponent<UIScientistBottomMessage>();
        // The black background covers the full 720x1280 screen, and the same box is used for
        // UITeachInRoom.
        Prefab.Place(Prefab.Child<Image>(scientist, "BlackBG").gameObject, Middle, 640f, 720f, 1280f);
        // This must run before the next step, which reads m_textKeySetting. KeyText adds
        // TextKeySetting to the object that already holds the Text, so GetComponent finds that
        // Text.
        message.m_textKeySetting = KeyText(scientist, "Text");
        Prefab.Set(message, "m_text", message.m_textKeySetting.GetComponent<Text>());
        Prefab.Set(message, "m_scientist", Prefab.Child<SkeletonAnimation>(scientist, "Scientist"));
        Prefab.Set(message, "m_scientistSounds", new[] { Clip("ScientistTalk") });
        // The key is the enum member's name, UIScientistBottomMessageBlackBG, which matches the
        // root's name. The speech bubble is registered the same way, while UITeachInRoom uses a
        // plain string.
        Resources.Provide(EUIResource.UIScientistBottomMessageBlackBG.ToString(), scientist);

        GameObject bubble = Prefab.Root("UISpeechBubble");
        Prefab.Set(bubble.AddComponent<UISpeechBubble>(), "m_textKeySetting", KeyText(bubble, "Text"));
        Resources.Provide(EUIResource.UISpeechBubble.ToString(), bubble);

        GameObject teach = Prefab.Root("UITeachInRoom");
        UITeachInRoom teachInRoom = teach.AddComponent<UITeachInRoom>();
        Prefab.Place(Prefab.Child<Image>(teach, "BlackBG").gameObject, Middle, 640f, 720f, 1280f);
        Prefab.Set(teachInRoom, "m_textKeySetting", KeyText(teach, "Text"));
        Prefab.Set(teachInRoom, "m_skeletonAnimation", Prefab.Child<SkeletonAnimation>(teach, "TeachAnim"));
        Prefab.Set(teachInRoom, "m_scientist", Prefab.Child<SkeletonAnimation>(teach, "Scientist"));
        Prefab.Set(teachInRoom, "m_additionalText", Prefab.Text(teach, "AdditionalText"));
        Prefab.Set(teachInRoom, "m_OKButton", Prefab.Button(teach, "BtnOK", Middle, 240f, 240f, 140f, teachInRoom.OnClickOK));
        Resources.Provide("UITeachInRoom", teach);
    }

    // a sound: a blank placeholder
    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        // Each call makes a new clip, so two calls with the same name give two separate objects.
        clip.name = name;
        return clip;
    }

    static GameObject Hidden(GameObject parent, string name)
    {
        // The child is created active and then deactivated, and it is returned inactive.
        GameObject go = Prefab.Child(parent, name);
        go.SetActive(false);
        return go;
    }

    static ProgressBar Bar(GameObject parent, string name)
    {
        // The ProgressBar's m_fill is the Transform of its child named "Fill". The chase bar in
        // Info finds that child by that name.
        ProgressBar bar = Prefab.Child<ProgressBar>(parent, name);
        Prefab.Set(bar, "m_fill", Prefab.Child(bar.gameObject, "Fill").transform);
        return bar;
    }

    static Text[] Texts(GameObject parent, string name)
    {
        // Always makes exactly three Texts, with suffixes 1 to 3. For example, "Mission" gives
        // Mission1, Mission2 and Mission3, matching the three bars beside them.
        return new[] { Prefab.Text(parent, name + "1"), Prefab.Text(parent, name + "2"), Prefab.Text(parent, name + "3") };
    }

    // a Text whose words come from its localization key
    static TextKeySetting KeyText(GameObject parent, string name)
    {
        // The TextKeySetting returned shares the GameObject of the Text made by Prefab.Text.
        return Prefab.Text(parent, name).gameObject.AddComponent<TextKeySetting>();
    }

    // a world-space canvas seen by the main camera; its boxes are placed in screen points around the
    // screen's middle, then ToCameraSize scales it to the camera's world units
    static GameObject WorldScreen(string name)
    {
        GameObject root = Prefab.Root(name);
        // The position is set before any child is added, so boxes placed afterwards are offsets
        // from (360, 640).
        root.transform.localPosition = new Vector3(Middle, Top / 2f, 0f);
        root.AddComponent<Canvas>();
        root.AddComponent<RenderOnMainCamera>();
        return root;
    }

    static GameObject ToCameraSize(GameObject root)
    {
        root.transform.localPosition = Vector3.zero;
        // The scale is 2 × 5 / 1280 = 0.0078125, so the 1280-point height becomes 10 world units,
        // the camera's full height of twice its orthographic size. Resetting the position to the
        // origin centres the screen on the camera.
        root.transform.localScale = Vector3.one * (2f * CameraSize / Top);
        return root;
    }
}
