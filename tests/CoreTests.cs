/*
 * Checks the core managers one behaviour per test. Each test starts from the shared Start helper,
 * which rebuilds the world, binds the wallet and zeroes the run's coin counts. Coin state is read
 * through Helper, which covers both the persistent wallet and the per-run counters. Several tests
 * call FrameLoop.Step or FrameLoop.Run after acting, because deactivation, destruction, back-key
 * handling and timed loads only show on a later frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The core managers and shared types on the stand-in's frame loop: the run's coins and the wallet,
// PlayerPrefsX, the back key, the UI screens and popups, sounds, asset loading, the coin pool and
// the weighted picks.
public class CoreTests
{
    /// <summary>
    /// The order matters: the world first, then the wallet, then the run counters, so that no test
    /// sees coins or subscribers left over by another.
    /// </summary>
    static void Start()
    {
        TestWorld.Fresh();
        // the wallet binds to this world's subjects; a new run starts with no coins
        Singleton<UserData>.Instance().Init();
        Helper.ResetCoinsInGame();
    }

    [Fact]
    public void GoldCoinPickedUpGoesToWalletAndRunAndTellsTheHud()
    {
        Start();
        int wallet = Helper.GetCoin();
        int goldNotices = 0;
        SingletonBehaviour<SubjectManager>.Instance().GetSubject<CoinGoldChangedSubject>().OnNotify += () => goldNotices++;
        // Zeroed again after subscribing, so the count at the end covers only the two calls that
        // make up the pickup.
        goldNotices = 0;

        // what Coin.OnTriggerEnter2D does for a gold coin
        Helper.AddCoinInGame(1);
        Helper.AddGold(1);

        // One pickup moves the wallet by one, and the new total is already stored under
        // UserData.COINS_KEY without an explicit save.
        Assert.Equal(wallet + 1, Helper.GetCoin());
        Assert.Equal(wallet + 1, PlayerPrefsX.GetInt(UserData.COINS_KEY, 0));
        Assert.Equal(1, Helper.GetGoldInGame());
        Assert.Equal(1, Helper.GetCoinInGame());
        Assert.Equal(1, Helper.GetGoldCoinsInGame());
        // Two calls are made, yet exactly one gold notice is expected, so the HUD is told once per
        // gold pickup.
        Assert.Equal(1, goldNotices);
    }

    [Fact]
    public void BackToRoomStartTakesBackTheCoinsPickedUpInTheRoom()
    {
        Start();
        Helper.AddCopper(2);
        // Read after AddCopper(2), so the baseline already holds the coins picked up before the
        // room was entered.
        int wallet = Helper.GetCoin();
        // GameController.EnterRoom records the coins
        Singleton<CoinsInGame>.Instance().RecordCoinsOnEnterRoom();

        Helper.AddCoinInGame(3);
        Helper.AddCopper(1);
        Helper.AddSliver(1);
        Helper.AddGold(1);
        Assert.Equal(wallet + 3, Helper.GetCoin());

        // a tutorial revive puts the run back at the room's start
        SingletonBehaviour<GameController>.Instance().ResetCoinsEnterRoom();

        // The reset restores the values saved at the record. The wallet returns to its baseline,
        // GetGoldCoinsInGame returns to the 2 it held after AddCopper(2), and the sliver, gold and
        // run counters return to the zeros Start set.
        Assert.Equal(wallet, Helper.GetCoin());
        Assert.Equal(2, Helper.GetGoldCoinsInGame());
        Assert.Equal(0, Helper.GetSliverInGame());
        Assert.Equal(0, Helper.GetGoldInGame());
        Assert.Equal(0, Helper.GetCoinInGame());
    }

    [Fact]
    public void WalletChangeReachesTheSubscribersOfTheCoinSubject()
    {
        Start();
        // -1 marks that the handler has not run. The wallet is read inside the handler, which
        // shows that the notice comes after the new total is stored.
        int shown = -1;
        CoinChangedSubject subject = SubjectManager.Instance().GetSubject<CoinChangedSubject>();
        subject.OnNotify += () => shown = Helper.GetCoin();

        Helper.AddCoin(250);

        Assert.Equal(Helper.GetCoin(), shown);
        // Both ways of reaching SubjectManager give one subject instance per type, so subscribers
        // and notifiers meet on the same object.
        Assert.Same(subject, SingletonBehaviour<SubjectManager>.Instance().GetSubject<CoinChangedSubject>());
    }

    [Fact]
    public void PlayerPrefsXKeepsBoolsLongsAndArraysUntilDeleted()
    {
        Start();
        PlayerPrefsX.SetBool("AcceptFreePrizeNotification", true);
        // 5000000000 is above int.MaxValue (2147483647), so the read-back below shows the long is
        // not cut to 32 bits.
        PlayerPrefsX.SetLong("LevelRoom_3", 5000000000L);
        PlayerPrefsX.SetIntArray("CharacterSelectedSkin_101", new[] { 2, 0, 7 });
        PlayerPrefsX.Save();

        Assert.True(PlayerPrefsX.GetBool("AcceptFreePrizeNotification", false));
        // SetBool stores its value as the int 1 under the same key in plain PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("AcceptFreePrizeNotification", 0));
        Assert.Equal(5000000000L, PlayerPrefsX.GetLong("LevelRoom_3"));
        Assert.Equal(new[] { 2, 0, 7 }, PlayerPrefsX.GetIntArray("CharacterSelectedSkin_101"));

        PlayerPrefsX.DeleteKey("CharacterSelectedSkin_101");
        PlayerPrefsX.DeleteKey("AcceptFreePrizeNotification");
        // After DeleteKey, reading the array gives an empty array rather than null, and the bool
        // falls back to the passed default.
        Assert.Empty(PlayerPrefsX.GetIntArray("CharacterSelectedSkin_101"));
        Assert.False(PlayerPrefsX.GetBool("AcceptFreePrizeNotification", false));
    }

    [Fact]
    public void BackKeyRunsOnlyTheHighestPriorityCallback()
    {
        Start();
        Singleton<GameManager>.Instance().GetGlobal();
        FrameLoop.Step();

        List<string> ran = new List<string>();
        // Priorities are given three ways: a raw int, a PopupMenuType value and a cast
        // BackPriority. Only one callback runs, so all three are ranked on one scale.
        GameManager.Instance().BackFunction(6, () => ran.Add("revive"));
        GameManager.Instance().BackFunction(PopupMenuType.UIPopupConfirm, () => ran.Add("confirm"));
        GameManager.Instance().BackFunction((int)GameManager.BackPriority.TeachPopup, () => ran.Add("teach"));
        FrameLoop.Step();

        // Only the confirm popup's callback ran, so UIPopupConfirm outranks both 6 and TeachPopup.
        // The callbacks run on the frame after they are registered.
        Assert.Equal(new[] { "confirm" }, ran);
        // A further frame runs nothing more, so registrations do not carry over to the next frame.
        FrameLoop.Step();
        Assert.Single(ran);
    }

    [Fact]
    public void LoadUIKeepsOneScreenByNameAndDestroyUIHidesItTillLoadedAgain()
    {
        Start();
        // The screen is loaded by resource path but found and reloaded by its bare name, so it is
        // keyed by the last path segment.
        GameObject loading = SingletonBehaviour<UIManager>.Instance().LoadUI("UI/UILoading");

        Assert.NotNull(loading);
        Assert.Same(SingletonBehaviour<UIManager>.Instance().transform, loading.transform.parent);
        Assert.Same(loading, SingletonBehaviour<UIManager>.Instance().FindUI("UILoading"));
        // A second LoadUI of a screen that is already up returns that instance instead of making
        // another.
        Assert.Same(loading, SingletonBehaviour<UIManager>.Instance().LoadUI("UILoading"));

        SingletonBehaviour<UIManager>.Instance().DestroyUI("UILoading");
        FrameLoop.Step();

        // DestroyUI only deactivates the screen, one frame later, and the next LoadUI reactivates
        // the same object.
        Assert.False(loading.activeSelf);
        Assert.Same(loading, SingletonBehaviour<UIManager>.Instance().LoadUI("UILoading"));
        Assert.True(loading.activeSelf);
    }

    [Fact]
    public void PopupMadeByNameIsRemovedByTheTutorialThatFinishes()
    {
        Start();
        // CreateUIPopup takes the prefab name and the component type, and parents the popup under
        // UIManager like a screen.
        UISpeechBubble bubble = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UISpeechBubble>("UISpeechBubble");
        Assert.NotNull(bubble);
        Assert.Same(SingletonBehaviour<UIManager>.Instance().transform, bubble.transform.parent);

        new GameObject("Tutorial").AddComponent<TutorialTapToStart>().FinishedTutorial();
        FrameLoop.Step();

        // Unity's == reports a destroyed object as null, so finishing the tutorial removed the
        // bubble within one frame.
        Assert.True(bubble == null);
    }

    [Fact]
    public void LoopingSoundFollowsItsTransformAndOneShotIsDestroyedWhenPlayed()
    {
        Start();
        Transform cart = new GameObject("MineCart").transform;
        AudioClip clip = new AudioClip();

        // true makes the source loop and keeps it under the given transform. The position overload
        // plays once at a world point.
        AudioSource rail = SingletonBehaviour<AudioManager>.Instance().Play(clip, cart, true);
        AudioSource crash = SingletonBehaviour<AudioManager>.Instance().Play(clip, new Vector3(3f, 1f, 0f));

        Assert.Same(cart, rail.transform.parent);
        Assert.True(rail.isPlaying && rail.loop);
        Assert.Equal(new Vector3(3f, 1f, 0f), crash.transform.position);
        FrameLoop.Step();
        Assert.True(rail != null && rail.isPlaying);
        // After one frame the one-shot source is gone while the looping one still plays.
        Assert.True(crash == null);
        // Without a clip no source is made, and null comes back.
        Assert.Null(SingletonBehaviour<AudioManager>.Instance().Play(null, cart));
    }

    [Fact]
    public void LoadAsyncHandsTheAssetToTheCallbackAfterItsInterval()
    {
        Start();
        Object room = Resources.Load("Rooms/KitchenRoom");
        List<string> loaded = new List<string>();
        Object asset = null;

        SingletonBehaviour<ResourceManager>.Instance().LoadAsync("Rooms/", "KitchenRoom", 0.3f,
            delegate(string dir, string name, Object a) { loaded.Add(dir + name); asset = a; });
        // 0.1 s in is still under the 0.3 s interval, so no callback has run yet.
        FrameLoop.Run(0.1f);
        Assert.Empty(loaded);

        // By 0.5 s in total the interval has passed. The callback gets the directory and the name
        // separately, plus the same object Resources.Load returned.
        FrameLoop.Run(0.4f);
        Assert.Equal(new[] { "Rooms/KitchenRoom" }, loaded);
        Assert.Same(room, asset);
    }

    [Fact]
    public void StoredCoinIsHandedOutAgainBeforeANewOneIsMade()
    {
        Start();
        Transform room = new GameObject("Room").transform;

        Coin first = SingletonBehaviour<PoolManager>.Instance().NewCoin("CopperCoin");
        Assert.NotNull(first);
        Assert.Equal("CopperCoin", first.gameObject.name);
        first.transform.SetParent(room);

        // Storing deactivates the coin even though it sits under a room.
        SingletonBehaviour<PoolManager>.Instance().StoreCoin(first);
        Assert.False(first.gameObject.activeSelf);

        Coin again = SingletonBehaviour<PoolManager>.Instance().NewCoin("CopperCoin");
        Assert.Same(first, again);
        Assert.True(again.gameObject.activeSelf);
        // The store held one coin, which is now handed out, so the next request makes a fresh
        // coin.
        Assert.NotSame(first, SingletonBehaviour<PoolManager>.Instance().NewCoin("CopperCoin"));
        Assert.NotNull(SingletonBehaviour<PoolManager>.Instance().NewCoinVFX());
    }

    [Fact]
    public void WeightedRatioPicksOnlyIndexesWithWeight()
    {
        Start();
        ArrayList ratios = new ArrayList { 0, 5, 0, 3 };
        HashSet<int> picked = new HashSet<int>();
        // With weights 5 and 3, the chance that index 3 never comes up in 300 draws is (5/8)^300.
        // So both weighted indexes are expected, and no zero-weight index may appear.
        for (int i = 0; i < 300; i++)
        {
            picked.Add(Ratio.GetRandomIndex(ratios));
        }
        Assert.Equal(new HashSet<int> { 1, 3 }, picked);

        // RoomOrderLogic's percentages, counted to three decimals
        Assert.Equal(1, Ratio.GetRandomIndex(new ArrayList { 0f, 0.004f }, 3));
        // When every weight is zero no index can be chosen, and -1 comes back.
        Assert.Equal(-1, Ratio.GetRandomIndex(new ArrayList { 0, 0 }));
    }

    [Fact]
    public void FreeGiftWaitsForItsCooldownAfterOpening()
    {
        Start();
        Global global = Singleton<GameManager>.Instance().GetGlobalComponent();
        Assert.Equal(0L, global.GetGiftAdsCooldownTimer());

        global.ResetFreeGiftCooldown();

        long left = global.GetGiftAdsCooldownTimer();
        // The range 14395 to 14400 (4*3600 minus 5, up to 4*3600) leaves room for a few units to
        // pass between the reset and the read.
        Assert.InRange(left, 4 * 3600 - 5, 4 * 3600);
        // The reset also writes FreeGiftTime, which reads back as 2 instead of the default 1.
        Assert.Equal(2, PlayerPrefsX.GetInt("FreeGiftTime", 1));
    }
}
