/*
 * Drives two end-of-run popups: a revive offer with a per-second countdown, and an offer to buy
 * the trial character. When the revive screen is enabled, it computes a coin price and picks
 * between an ad banner and a coin banner. It then starts a self-rescheduling Invoke chain on
 * _countdown. Paying, watching a video and the back key all feed into that chain, and either
 * revive() or TimeOver() finally closes the screen. TimeOver reports the run's totals to missions
 * and uses up one trial play, which can lock the trial character. The purchase screen shows a
 * stripped-down animated copy of that character and guards the store call with a lock flag that
 * its callback releases.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIReviveScreen : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps counting across every revive screen opened in the process. The n-th coin
    /// revive sends the event suffixed with n, e.g. the second sends "ReviveScreen_PayCoin_2".
    /// </summary>
    private static int m_playCoinCount = 0;

    #region UIReviceScreen

    public void ClickBtnPayCoinInRevive()
    {
        // PayCoin already cancels the countdown and revives, so the counter and event run after
        // the screen has been passed to DestroyUI.
        this.PayCoin();
        m_playCoinCount++;
        StatisticsAnalytics.CustomEvent("ReviveScreen_PayCoin_" + m_playCoinCount);
    }

    /// <summary>
    /// Revives at once without calling ADManager. WatchAD is the path that shows a video and
    /// revives from its callback.
    /// </summary>
    public void ClickBtnWatchADInRevive()
    {
        Global.HasVideoInEndPanel = true;
        base.CancelInvoke("_countdown");
        this.revive();
    }

    #endregion

    [SerializeField]
    private Text TextCountdown;
    [SerializeField]
    private Text m_textReviveCoin;
    [SerializeField]
    private Text m_textReviveTip;

    [SerializeField]
    private int CountDown = 10;

    private int m_reviveCoin;

    [SerializeField]
    private AudioClip m_countdownSound;

    /// <summary>
    /// Seconds left. Shown by refreshText and lowered only by _countdown.
    /// </summary>
    private int count_;
    // added for revive/pause when viewing ad
    public GameObject coinBanner;
    public GameObject adBanner;
    public GameObject tipBanner;
    /// <summary>
    /// While true, _countdown returns without rescheduling, so the timer stops during a video until
    /// OnADDone restarts it.
    /// </summary>
    private bool isShowAds = false;
    /// <summary>
    /// Holds AudioListener.volume from before a video so OnADDone can put it back.
    /// </summary>
    private float preAdSfxVolume = 0.5f;

    void OnEnable()
    {
        // Resets the pitch that FastDown raises, so each showing starts at normal pitch.
        gameObject.GetComponent<AudioSource>().pitch = 1;
        this.isShowAds = false;
        this.count_ = this.CountDown;
        // Starts the chain. Each _countdown call schedules the next one, so only this Invoke is
        // needed.
        this.Invoke("_countdown", 1f);

        refreshText();
        Global g = GameManager.Instance().GetGlobalComponent();
        if (null != g)
        {
            g.SetAvailableVideo(ADManager.Instance().HasVideoAd());
        }

        if (m_textReviveCoin)
        {
            // The price scales with gold collected this run. For example, 250 coins with
            // multiplier 1.5 gives CeilToInt(375.0) = 375, and 201 coins gives CeilToInt(301.5) =
            // 302.
            m_reviveCoin = Helper.GetGoldCoinsInGame();
            float multiplier = Global.sGetMiscFloatValue("ReviveCostMultiplier");

            //online
            string OnlineRevive = Yodo1SDK.OnlineStringValue("ReviveCostMultiplier");
            // A remote value overrides the local one. Parsing with InvariantCulture reads "1.5"
            // the same on any device locale, and an unparsable string is caught and leaves the
            // local multiplier.
            if (!string.IsNullOrEmpty(OnlineRevive))
            {
                try
                {
                    float onlineMultiplier = float.Parse(OnlineRevive, System.Globalization.CultureInfo.InvariantCulture);
                    multiplier = onlineMultiplier;
                }
                catch (Exception e)
                {

                }
            }

            m_reviveCoin = Mathf.CeilToInt(m_reviveCoin * multiplier);
            m_textReviveCoin.text = Helper.GetCoinToShow(m_reviveCoin);

        }

        UIInfo hud = SingletonBehaviour<UIManager>.Instance().GetComponentInChildren<UIInfo>();
        if (hud != null)
        {
            hud.ShiftHUDGameRevive();
        }
        // If an ad is ready and no video recording is running, only the ad banner is offered.
        // Otherwise the coin banner appears only when the player can afford the price; if not,
        // TimeOver ends the screen while still inside OnEnable.
        if (ADManager.Instance().HasVideoAd() && !Global.VideoRecording == true)
        {
            adBanner.GetComponent<Button>().enabled = true;
            adBanner.SetActive(true);
            coinBanner.SetActive(false);
        }
        else
        {
            adBanner.SetActive(false);
            StatisticsAnalytics.CustomEvent("NoAdVideo");
            if (Helper.GetCoin() >= m_reviveCoin)
            {
                coinBanner.SetActive(true);
            }
            else
            {
                coinBanner.SetActive(false);
                TimeOver();
            }
        }

        //复活页面新手化提示
        UpdateTipBanner();
    }

    /// <summary>
    /// Shows at most one hint, checked in priority order: reward room, close to unlocking the next
    /// room, mission nearly done, close to the best score. If none match, the banner stays hidden.
    /// </summary>
    void UpdateTipBanner()
    {
        tipBanner.SetActive(false);

        int scoreByDistance = SingletonBehaviour<GameController>.Instance().GetDistance();
        float historyScore = PlayerPrefsX.GetFloat("HistoryScore", 0);
        // Points still needed for the next room after adding this run's distance to the stored
        // total, e.g. 5000 - 4500 - 300 = 200.
        float scoreGapNextRoom = Singleton<RoomManager>.Instance().GetScoreUnlockNextRoom() - historyScore - scoreByDistance;
        int bestScore = PlayerPrefsX.GetInt("BestScore", 0);
        var task = MissionManager.Instance.GetShowTVCounter();
        float taskUnitPer = 0;
        // CountGoal > 0 keeps the ratio from dividing by zero. With no task or a zero goal the
        // ratio stays 0, so the mission hint cannot show.
        if (task != null && task.CountGoal > 0)
        {
            taskUnitPer = (float)task.CountNum / task.CountGoal;
        }

        if (SingletonBehaviour<GameController>.Instance().GetActiveRoom() is RewardRoom)
        {
            tipBanner.SetActive(true);
            m_textReviveTip.text = TextHelper.Text("TXT_NEXT_ROOM_REWARD");
        }
        else if (scoreGapNextRoom < 300 && scoreGapNextRoom > 0)//小屋解锁
        {
            tipBanner.SetActive(true);
            // A formatting or text failure leaves an empty tip instead of throwing out of
            // OnEnable; the banner stays active.
            try
            {
                string str = Utility.SetNumFormat((int)scoreGapNextRoom);
                m_textReviveTip.text = TextHelper.Text("TXT_SCORE_TO_CONSTRUCT").Replace("{0}", str);
            }
            catch
            {
                m_textReviveTip.text = string.Empty;
            }
        }
        else if (task != null && taskUnitPer > 0.7f && taskUnitPer < 1)//任务进度过半
        {
            tipBanner.SetActive(true);
            int taskTarget = task.CountGoal;
            float taskRemained = task.CountNum;
            string str = Utility.SetNumFormat(taskTarget - Mathf.CeilToInt(taskRemained));
            m_textReviveTip.text = TextHelper.Text("TXT_MISSION_ALMOST_COMPLETE") + task.MissionDesc;
        }
        else if (bestScore - scoreByDistance < 300 && bestScore - scoreByDistance > 0)//新高
        {
            tipBanner.SetActive(true);
            int scoreGapBestScore = bestScore - scoreByDistance;
            try
            {
                string str = Utility.SetNumFormat((int)scoreGapBestScore);
                m_textReviveTip.text = TextHelper.Text("TXT_SCORE_TO_NEWTOP").Replace("{0}", str);
            }
            catch
            {
                m_textReviveTip.text = string.Empty;
            }
        }
    }

    void OnDisable()
    {
        // Stops any pending tick so _countdown cannot fire once the screen is hidden or destroyed.
        this.CancelInvoke("_countdown");

        UIInfo hud = SingletonBehaviour<UIManager>.Instance().GetComponentInChildren<UIInfo>();
        if (hud != null)
        {
            // Undoes the ShiftHUDGameRevive done in OnEnable.
            hud.ShiftHUDGamePlay();
        }
    }

    void Update()
    {
    	// The back key goes through GameManager.BackFunction, which receives FastDown as its
    	// action.
    	if (Input.GetKeyDown(KeyCode.Escape))//Android返回键           	
        	GameManager.Instance().BackFunction(6, () => FastDown());
    }

    /// <summary>
    /// Skips one second: the pending tick is cancelled and _countdown runs now, lowering count_ and
    /// scheduling the next tick 1s later. Pitch is computed before the decrement, rising by a
    /// factor of 1.05946 per elapsed second: count_ 10 gives 1, count_ 8 gives about 1.12.
    /// </summary>
    public void FastDown()
    {
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        audio.pitch = Mathf.Pow(1.05946f, (10 - count_));
        audio.Play();
        CancelInvoke("_countdown");
        _countdown();
    }

    public void PayCoin()
    {
        // Deducts the price through a negative AddCoin without checking the balance here. OnEnable
        // only shows the coin banner when Helper.GetCoin() covers m_reviveCoin.
        Helper.AddCoin(-m_reviveCoin);
        //玩家购买物品事件
        //游戏内复活次数统计
        StatisticsAnalytics.Buy("revive", 1, m_reviveCoin);
        CancelInvoke("_countdown");
        this.revive();
    }

    //added for revive/pause when viewing ad
    public void WatchAD()
    {
        // Does nothing when no video is ready. Otherwise it saves and mutes the volume and pauses
        // the countdown through both isShowAds and CancelInvoke. It also disables the ad button,
        // so a second tap cannot start another video before OnADDone.
        if (ADManager.Instance().HasVideoAd())
        {
            preAdSfxVolume = AudioListener.volume;
            AudioListener.volume = 0;
            isShowAds = true;
            adBanner.GetComponent<Button>().enabled = false;
            CancelInvoke("_countdown");
            ADManager.Instance().ShowVideoAd(this, OnADDone);
            StatisticsAnalytics.CustomEvent("ReviveScreen_WatchAD");
        }
    }

    /// <summary>
    /// Runs when the video ends and restores the volume saved by WatchAD before either branch. A
    /// finished video revives; an unfinished one clears isShowAds, restarts the countdown 1s later
    /// and re-enables the ad button.
    /// </summary>
    void OnADDone(bool isFinish)
    {
        string sendMesg = string.Empty;
        AudioListener.volume = preAdSfxVolume;

        if (isFinish)
        {
            Debug.Log("ReviveScreen, show video is success!");
            revive();
            StatisticsAnalytics.CustomEvent("ReviveScreen_WatchAD_Successful");
        }
        else
        {
            this.isShowAds = false;
            this.Invoke("_countdown", 1f);
            Debug.LogError("ReviveScreen, show video is fail");
            adBanner.GetComponent<Button>().enabled = true;
        }

        // In both cases the music volume is then set from the mute setting.
        Singleton<GameManager>.Instance().GetGlobal().GetComponent<AudioSource>().volume = Global.IsMuteMusic ? 0 : 1;
    }

    /// <summary>
    /// One tick of the timer, rescheduled only while count_ &gt; 0. The chain ends when isShowAds
    /// is set, when CancelInvoke runs or when TimeOver is reached.
    /// </summary>
    private void _countdown()
    {
        if (isShowAds)
        {
            return;
        }
        if (count_ > 0)
        {
            count_--;
            Invoke("_countdown", 1f);
            refreshText();
        }
        else
        {
            TimeOver();
        }
    }

    void TimeOver()
    {
        // Ends the run without a revive: closes the screen, then reports distance, character bonus
        // and the three coin tallies to missions.
        SingletonBehaviour<UIManager>.Instance().DestroyUI(gameObject);
        MissionManager.OnEvent(MissionEvent.GetScore, SingletonBehaviour<GameController>.Instance().GetDistance());

        CharacterManager.CharacterInfo charInfo = CharacterManager.Instance().GetCharacterInfo(SingletonBehaviour<GameController>.Instance().GetCharacter().GetCharacterID());
        float charBonusNumber = charInfo.GetBonusNumber();
        // The character bonus is a percentage of distance, rounded up: distance 1201 with bonus 50
        // gives CeilToInt(600.5) = 601.
        int bonusScoreByCharacter = Mathf.CeilToInt(SingletonBehaviour<GameController>.Instance().GetDistance() * (charBonusNumber * 0.01f));
        MissionManager.OnEvent(MissionEvent.GetBonusScore, bonusScoreByCharacter);
        MissionManager.OnEvent(MissionEvent.GetCoinGoldOneRun, Helper.GetGoldInGame());
        MissionManager.OnEvent(MissionEvent.GetCoinSilverOneRun, Helper.GetSliverInGame());
        MissionManager.OnEvent(MissionEvent.GetCoinCopperOneRun, Helper.GetCoinInGame());

        // OnceGame lets the trial play count drop at most once per game. When the remaining plays
        // reach 0, the trial character is locked and the purchase offer is flagged.
        if (charInfo.m_index == Global.TRIAL_CHARID && true == GameController.OnceGame)
        {
            GameController.OnceGame = false;
            Global.TRIAL_CHAR_TIME--;

            Debug.Log("Global.TRIAL_CHAR_TIME =========================" + Global.TRIAL_CHAR_TIME);

            if (Global.TRIAL_CHAR_TIME <= 0)
            {
                Debug.Log("-----------试用结束---------------");
                CharacterManager.Instance().Lock(Global.TRIAL_CHARID);
                Global.TRIAL_SHOW_PURCHASE = true;
                Global.TRIAL_EVENT_EVERY_PLAY_TIMES = 0;
            }
        }
        UIMissionRewardsScreen.CheckRewards();
    }

    void refreshText()
    {
        if (null != TextCountdown)
        {
            TextCountdown.text = count_.ToString();
        }
    }

    /// <summary>
    /// Resets camera zoom and resumes the run through GameController. It marks the run as revived
    /// by coin or ad, records the revive for achievements and closes the screen.
    /// </summary>
    private void revive()
    {
        CameraZoom cam = Camera.main.GetComponent<CameraZoom>();
        if (null != cam)
        {
            cam.Reset();
        }
        GameController gm = Helper.GetGameController();
        if (null != gm)
        {
            gm.ReviveGameForNormal();
            gm.revivedUseCoinOrAD = true;
        }

        AchievementManager.Instance().CheckRevive(1);
        SingletonBehaviour<UIManager>.Instance().DestroyUI(gameObject);
    }
}

/// <summary>
/// Offer to buy the trial character. Next leads on to the game-over screen; Buy starts a store
/// purchase.
/// </summary>
public class UITrialPurchaseScreen : MonoBehaviour
{
    public delegate void PurchaserResultDelegate(bool result);

    public Transform tParent;

    public GameObject preBuyButton;
    public GameObject behindBuyButton;

    public Text textTip;
    public Text textPrice;

    /// <summary>
    /// 购买锁超时
    /// </summary>
    private bool inPurchaseLocked = false;

    private void OnEnable()
    {
        // Disables pause while the offer is up, builds the character preview and shows the
        // pre-purchase button.
        UIInfo info = SingletonBehaviour<UIManager>.Instance().InfoUI();
        if (null != info)
        {
            info.EnablePause(false);
        }

        //创建角色
        CharacterManager.CharacterInfo charInfo = CharacterManager.Instance().GetCharacterInfo(Global.TRIAL_CHARID);
        string characterPrefabPath = "Characters/" + charInfo.m_prefabName;
        this.createCharAnimationOnParent(characterPrefabPath, this.tParent, 0);

        this.preBuyButton.SetActive(true);
        this.behindBuyButton.SetActive(false);

        this.textTip.text = TextHelper.Text("TXT_TRIAL_PURCHASE_TIP_1").Replace("{0}", charInfo.m_name);

        // Product IDs are "character" plus the character index, e.g. index 3 gives "character3".
        // PurchaseCharacter builds the same form. The price label is set only when the product has
        // a non-empty price; otherwise it keeps its prefab text.
        string BILLING_ID = "character" + charInfo.m_index;
        ProductData.Product p = ProductData.FindProductCharacter(BILLING_ID);
        if (!p.price.Equals(string.Empty))
        {
            this.textPrice.text = p.formattedPrice;
        }
    }

    private void OnDisable()
    {
        // Clears the showing flag however the screen closes, including Destroy from
        // OnClickBtnNext.
        Global.TRIAL_PURCHASE_SHOWING = false;
    }

    private void createCharAnimationOnParent(string prefabPath, Transform tParent, int newSkinIndex)
    {
        // Turns a gameplay character prefab into a UI preview parented under tParent.
        GameObject charPrefab = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabPath)) as GameObject;
        if (null == charPrefab)
        {
            return;
        }

        // The ×90 scale is captured before SetParent, which keeps the world transform and so
        // changes localScale. Reassigning it afterwards makes the final local scale exactly 90
        // times the prefab's.
        Vector3 localScale = charPrefab.transform.localScale * 90f;
        charPrefab.transform.SetParent(tParent);
        charPrefab.transform.localScale = localScale;
        charPrefab.transform.position = Vector3.zero;
        charPrefab.transform.localPosition = Vector3.zero;

        // 始化Character类型
        var character = charPrefab.GetComponent<CharacterBase>();

        // 移除 Rigidbody2D
        var rb2d = charPrefab.GetComponent<Rigidbody2D>();
        // Removing physics and collision components keeps the preview from being moved by gravity
        // or contacts.
        if (rb2d)
        {
            UnityEngine.Object.Destroy(rb2d);
        }

        // 移除 Collider2D
        var collider = charPrefab.GetComponent<Collider2D>();
        if (collider)
        {
            UnityEngine.Object.Destroy(collider);
        }

        // 移除重复监听
        var listener = charPrefab.GetComponent<AudioListener>();
        if (listener)
        {
            UnityEngine.Object.Destroy(listener);
        }

        MeshRenderer meshRenderer = charPrefab.GetComponent<MeshRenderer>();
        if (null != meshRenderer)
        {
            // Draws the preview on the "PopUpUI" sorting layer at order 10.
            meshRenderer.sortingLayerName = "PopUpUI";
            meshRenderer.sortingOrder = 10;
        }

        // 移除其他脚本
        var monos = charPrefab.GetComponents<MonoBehaviour>();
        // Every MonoBehaviour except SkeletonAnimation is destroyed. TransformSkins is used first
        // to apply the skin and start the looping "run_special" animation, which works because
        // Object.Destroy only takes effect at the end of the frame.
        foreach (MonoBehaviour mono in monos)
        {
            if (mono as Spine.Unity.SkeletonAnimation)
            {
                continue;
            }
            if (mono as TransformSkins)
            {
                TransformSkins v = (mono as TransformSkins);
                v.ReplaceSkin(newSkinIndex);

                var ani = v.GetComponent<Spine.Unity.SkeletonAnimation>();
                if (null != ani)
                {
                    ani.state.SetAnimation(0, "run_special", true);
                }
            }
            UnityEngine.Object.Destroy(mono);
        }
    }

    public void OnClickBtnNext()
    {
        // Closes this screen, then restores the gameplay HUD and loads the game-over UI.
        Destroy(gameObject);
        ShowUIGameOver();

        //tp取消
        StatisticsAnalytics.CustomEvent("TrialPurchase_OnClick_Cancel");
    }

    public void OnClickBuy()
    {
        CharacterManager.CharacterInfo charInfo = CharacterManager.Instance().GetCharacterInfo(Global.TRIAL_CHARID);
        // Buys the current trial character with no result delegate.
        PurchaseCharacter(charInfo.m_index);

        //tp点击购买
        StatisticsAnalytics.CustomEvent("TrialPurchase_OnClick_OK");
    }

    private static void ShowUIGameOver()
    {
        SingletonBehaviour<UIManager>.Instance().InfoUI().ShiftHUDGamePlay();
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIGameOver");
    }

    /// <summary>
    /// Refuses, with a message, when there is no network, and silently while a purchase is pending.
    /// The lock is set before the store call and cleared at the end of its callback whatever the
    /// result, so taps in between are ignored. The default mCharId of -1 gives "character-1".
    /// </summary>
    public void PurchaseCharacter(int mCharId = -1, PurchaserResultDelegate purchaserResult = null)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Yodo1SDK.Message(TextHelper.Text("TXT_NO_NETWORK_CONNECTION"));
            return;
        }
        if (this.inPurchaseLocked)
        {
            return;
        }

        string BILLING_ID = string.Empty;
        int charId = mCharId;
        //客户端购买角色请求
        StatisticsAnalytics.CustomEvent("Character_Purchase_Request_" + charId);
        BILLING_ID = "character" + charId;

        this.inPurchaseLocked = true;

        ProductData.Product p = ProductData.FindProduct(BILLING_ID);
        double price = p.price;
        string currencyType = p.currencyCode;
        // The same orderId links the charge request to the ChargeSuccess report inside the
        // callback.
        string orderId = Helper.CreateOrderNumber(64);
        StatisticsAnalytics.ChargeRequest(orderId, BILLING_ID, price, currencyType, 0 /*double coinsAmount*/);

        IAPurchaser.Purchase(BILLING_ID,
            (bool result) =>
            {
                // On success the character is unlocked, the "ROD_VIP" flag is saved and the charge
                // reported. The caller's delegate, if any, gets true on success and false on
                // failure.
                if (result)
                {
                    this.UnlockByPurchase(charId);
                    StatisticsAnalytics.CustomEvent("Character_Purchase_ResultSuccess_" + charId);

                    if (purchaserResult != null)
                    {
                        purchaserResult.Invoke(true);
                    }

                    //vip
                    PlayerPrefsX.SetInt("ROD_VIP", 1);
                    PlayerPrefsX.Save();
                    //客户端充值完成的回应
                    StatisticsAnalytics.ChargeSuccess(orderId);

                    if (purchaserResult != null)
                    {
                        purchaserResult.Invoke(true);
                    }
                }
                else
                {
                    if (purchaserResult != null)
                    {
                        purchaserResult.Invoke(false);
                    }
                }
                this.inPurchaseLocked = false;
            });
    }

    /// <summary>
    /// Unlocks and selects the character and switches to the post-purchase button. Sets the trial
    /// time and trial id to 0, credits 1000 coins and resets the trial event counter.
    /// </summary>
    public void UnlockByPurchase(int charid)
    {
        //解锁角色
        CharacterManager.Instance().Unlock(charid);

        CharacterManager.Instance().SetSelectedCharacter(charid);
        this.preBuyButton.SetActive(false);
        this.behindBuyButton.SetActive(true);
        Global.TRIAL_CHAR_TIME = 0;
        Global.TRIAL_CHARID = 0;
        Helper.AddCoin(1000);

        var timeStamp = new System.TimeSpan(System.DateTime.UtcNow.Ticks);
        Global.TRIAL_EVENT_EVERY_PLAY_TIMES = 0;

        StatisticsAnalytics.CustomEvent("TrialPurchase_Success");
    }
}
