using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Audio;

// The component of the Global object (GameManager.GetGlobal, beside the BGM AudioSource and the
// MissionManager): the free-gift cooldown, the frame rate, the back key's dispatch; and the game's
// global switches and counters as statics.
public class Global : MonoBehaviour
{
    #region statics

    public static bool IsMuteMusic = false;

    // rooms passed and rooms created in the current run
    public static int PassRoomCount = 0;
    public static int CreateRoomCount = 0;

    public static bool VideoRecording = false;
    // the end panel offers a reward video in this run
    public static bool HasVideoInEndPanel = false;

    // events
    public static bool ROOM_EVENT_PRESENT = false;
    public static bool ROOM_EVENT_ACTIVITYROOM = false;
    public static bool COIN_EVENT = false;

    // the festival runs every year from Dec 20 for three weeks
    public static DateTime FESTIVAL_EVENT_STARTTIME
    {
        get
        {
            DateTime now = DateTime.Now;
            return new DateTime(now.Month == 1 ? now.Year - 1 : now.Year, 12, 20);
        }
    }

    public static DateTime FESTIVAL_EVENT_ENDTIME
    {
        get { return FESTIVAL_EVENT_STARTTIME.AddDays(21); }
    }

    public static bool FESTIVAL_EVENT
    {
        get
        {
            DateTime now = DateTime.Now;
            return now >= FESTIVAL_EVENT_STARTTIME && now < FESTIVAL_EVENT_ENDTIME;
        }
    }

    // presents for a 10-spin gacha, and the steps of the presents' reward bar
    public static int GACHA_10_PRESENT = 100;
    public static int[] GACHA_10_PRESENT_PERCENT = { 20, 40, 60, 80, 100 };
    // gold presents for the festival character
    public static int NUM_GIFTTOCHARACTER = 30;
    // coins for one character gacha spin
    public static int CHARACTER_GACHA_COST = 1000;

    // the trial character and its runs left
    public static int TRIAL_CHARID = 0;
    public static int TRIAL_CHAR_TIME = 0;
    public static int TRIAL_EVENT_EVERY_PLAY_TIMES = 0;
    public static bool TRIAL_SHOW_PURCHASE = false;
    public static bool TRIAL_PURCHASE_SHOWING = false;

    // tutorial
    public static bool IsShowScientistBottom = false;
    public static bool isXMasTutorialShownOnce = false;

    // frames per second of the last frame, and its running average
    public static float FPS = 0f;
    public static float AVE_FPS = 0f;

    // misc values of the game
    private static readonly Dictionary<string, string> s_miscData = new Dictionary<string, string>
    {
        { "FreeReviveTimes", "3" },         // free character wake-ups
        { "FreeReviveTimesShow", "3" },     // shown as "left/all" from this many left
        { "CoinFreePrizeMin", "50" },       // coins of a free prize
        { "CoinFreePrizeMax", "150" },
        { "CoinMaxLevelMin", "300" },       // coins of a prize when all is unlocked
        { "CoinMaxLevelMax", "600" },
        { "ReviveCostMultiplier", "1" },    // revive costs the run's coins times this
    };

    public static string GetMiscData(string key)
    {
        string value;
        if (s_miscData.TryGetValue(key, out value))
        {
            return value;
        }
        Debug.LogWarning("Global, no misc data: " + key);
        return string.Empty;
    }

    public static float sGetMiscFloatValue(string key)
    {
        float value;
        float.TryParse(GetMiscData(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    #endregion

    private const string KEY_FREE_GIFT_READY_TIME = "FreeGiftReadyTime";
    private const string KEY_FREE_GIFT_TIME = "FreeGiftTime";
    private const long FREE_GIFT_COOLDOWN_SECONDS = 4 * 60 * 60;

    // mixer group of the BGM while the character dies
    public AudioMixerGroup m_mixerGroup;

    private bool m_askedForNotification = false;
    private bool m_isVideoAvailable = false;
    private int m_fpsFrames = 0;

    // the player was asked to turn on the free-prize notification
    public bool AskedForNotification
    {
        get { return m_askedForNotification; }
        set { m_askedForNotification = value; }
    }

    // whether a reward video can be shown now
    public void SetAvailableVideo(bool available)
    {
        m_isVideoAvailable = available;
    }

    // seconds until the next free gift
    public long GetGiftAdsCooldownTimer()
    {
        long readyTicks = PlayerPrefsX.GetLong(KEY_FREE_GIFT_READY_TIME, 0);
        long left = (readyTicks - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;
        return left > 0 ? left : 0;
    }

    // a free gift was opened: count it and start the wait for the next
    public void ResetFreeGiftCooldown()
    {
        PlayerPrefsX.SetLong(KEY_FREE_GIFT_READY_TIME, DateTime.Now.Ticks + FREE_GIFT_COOLDOWN_SECONDS * TimeSpan.TicksPerSecond);
        PlayerPrefsX.SetInt(KEY_FREE_GIFT_TIME, PlayerPrefsX.GetInt(KEY_FREE_GIFT_TIME, 1) + 1);
        PlayerPrefsX.Save();
    }

    void Update()
    {
        if (Time.unscaledDeltaTime > 0f)
        {
            FPS = 1f / Time.unscaledDeltaTime;
            m_fpsFrames++;
            AVE_FPS += (FPS - AVE_FPS) / m_fpsFrames;
        }
    }

    // after every screen had its Update, the back key runs the callback of the highest priority
    void LateUpdate()
    {
        Singleton<GameManager>.Instance().RunBackFunction();
    }
}
