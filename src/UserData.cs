/*
 * Holds the player's coin, gift, gold gift and card counters in memory, writes each change through
 * to PlayerPrefsX, and converts the save to and from a JSON string. Init must run first: it clears
 * several gift keys once per marker value, fetches three change subjects from SubjectManager, then
 * calls Load, which reads the counters and notifies listeners. The Add methods clamp at zero,
 * store the new value at once and notify the matching subject, with no subject for cards.
 * GetUserData packs counters, unlocked characters and rooms into comma-joined strings;
 * CheckUserData summarises such JSON, and UpdateUserData writes its rooms and characters straight
 * into PlayerPrefsX keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UserData : Singleton<UserData>
{
    private const int DEFAULT_COINS = 1000;
    private const int DEFAULT_GIFTS_TYPE = 0;
    private const int DEFAULT_GIFTS = 0;
    private const int DEFAULT_CARDS = 0;
    private const int DEFAULT_GOLDGIFTS = 0;
    /// <summary>
    /// Shared by the FreeReviveUsed property, Load and Save.
    /// </summary>
    private const string KEY_FREE_REVIVE_USED = "freeReviveUsed";

    private UserData() { }

	/// <summary>
	/// PlayerPrefsX key whose stored value Init compares with 8 to decide whether to clear gift
	/// data.
	/// </summary>
	private string getGiftType = "GetGiftType";

    /// <summary>
    /// Reads and writes PlayerPrefsX directly on every access rather than caching the value.
    /// </summary>
    public int FreeReviveUsed
    {
        get
        {
            return PlayerPrefsX.GetInt(KEY_FREE_REVIVE_USED, 0);
        }
        set
        {
            PlayerPrefsX.SetInt(KEY_FREE_REVIVE_USED, value);
        }
    }

    #region 下面为给存档数据添加的API
    public const string TIME_KEY = "time";
    public const string COINS_KEY = "numCoins";
    public const string GIFTS_KEY = "numGifts";
    public const string CARDS_KEY = "numCards";
    public const string GOLDGIFTS_KEY = "numGoldGifts";
    public const string GIFTS_TYPE_KEY = "numGiftType";
    public const string ROOMS_KEY = "rooms";
    public const string CHARACTERS_KEY = "characters";

	/// <summary>
	/// Deleting GIFTS_KEY here makes the next Load fall back to DEFAULT_GIFTS; the explicit Save
	/// commits the deletions.
	/// </summary>
	private void clearObtainData ()
	{
		PlayerPrefsX.DeleteKey ("GetHalloWeenGiftNum");
		PlayerPrefsX.DeleteKey ("HalloWeenGiftDay");
		PlayerPrefsX.DeleteKey ("HalloWeenGiftData");
		PlayerPrefsX.DeleteKey(GIFTS_KEY);
		PlayerPrefsX.DeleteKey("GetNoticeGiftTimes");
		PlayerPrefsX.Save();
	}

    private int m_coinCount;
    private int m_giftCount;
    private int m_cardCount;
    private int m_goldGiftCount;
    private int m_giftType;
    private CoinChangedSubject m_coinChangedSubject;
    private PresentInGameChangedSubject m_presentChangedSubject;
    private GoldPresentInGameChangedSubject m_goldPresentChangedSubject;
    private int m_freeReviveUsed;

    public void Init()
    {
		// A fresh install reads 0 here, so the clear runs; storing 8 afterwards makes later
		// launches skip it.
		if(PlayerPrefsX.GetInt(getGiftType,0) != 8 )
		{
			clearObtainData();
			PlayerPrefsX.SetInt(getGiftType,8);
		}
        // register user data's subjects
        m_coinChangedSubject = SubjectManager.Instance().GetSubject<CoinChangedSubject>();
        m_presentChangedSubject = SubjectManager.Instance().GetSubject<PresentInGameChangedSubject>();
        m_goldPresentChangedSubject = SubjectManager.Instance().GetSubject<GoldPresentInGameChangedSubject>();

        // Must follow the subject lookups above, because Load calls Notify on all three subjects
        // and would fail on a null one.
        Load();
    }

    public bool Load()
    {
        //if user has elder version gift (gold egg), reset all gifts
        m_giftType = PlayerPrefsX.GetInt(GIFTS_TYPE_KEY, DEFAULT_GIFTS_TYPE);
        // Any stored gift type other than 0 zeroes the saved gift count; the type is then reset to
        // 0, so the zeroing happens once per nonzero value written.
        if (m_giftType != DEFAULT_GIFTS_TYPE)
        {
            PlayerPrefsX.SetInt(GIFTS_KEY, DEFAULT_GIFTS);
        }
        PlayerPrefsX.SetInt(GIFTS_TYPE_KEY, 0);

        // A player with no saved coins starts with 1000; the other counters default to 0.
        m_coinCount = PlayerPrefsX.GetInt(COINS_KEY, DEFAULT_COINS);
        m_giftCount = PlayerPrefsX.GetInt(GIFTS_KEY, DEFAULT_GIFTS);
        m_cardCount = PlayerPrefsX.GetInt(CARDS_KEY, DEFAULT_CARDS);
        m_goldGiftCount = PlayerPrefsX.GetInt(GOLDGIFTS_KEY, DEFAULT_GOLDGIFTS);

        // Notified after all four counters are read, so listeners see the loaded values.
        m_coinChangedSubject.Notify();
        m_presentChangedSubject.Notify();
        m_goldPresentChangedSubject.Notify();

        // Reads the stored value and writes the same value back through the property.
        FreeReviveUsed = PlayerPrefsX.GetInt(KEY_FREE_REVIVE_USED, 0);

        return true;
    }

    public void Save()
    {
        PlayerPrefsX.SetInt(COINS_KEY, m_coinCount);
        PlayerPrefsX.SetInt(GIFTS_KEY, m_giftCount);
        PlayerPrefsX.SetInt(CARDS_KEY, m_cardCount);
        PlayerPrefsX.SetInt(GOLDGIFTS_KEY, m_goldGiftCount);

        PlayerPrefsX.SetInt(KEY_FREE_REVIVE_USED, FreeReviveUsed);
    }

    /// <summary>
    /// Restores defaults, persists them via Save, and only then notifies listeners so they read the
    /// reset values.
    /// </summary>
    public void Reset()
    {
        m_coinCount = DEFAULT_COINS;
        m_giftCount = DEFAULT_GIFTS;
        m_cardCount = DEFAULT_CARDS;
        m_goldGiftCount = DEFAULT_GOLDGIFTS;

        FreeReviveUsed = 0;

        Save();

        m_coinChangedSubject.Notify();
        m_presentChangedSubject.Notify();
        m_goldPresentChangedSubject.Notify();
    }

    /// <summary>
    /// A negative count subtracts; the total never drops below zero. Cards have no change subject,
    /// so no listener is notified.
    /// </summary>
    public void AddCard(int count)
    {
        m_cardCount += count;
        if (m_cardCount < 0)
        {
            m_cardCount = 0;
        }
        PlayerPrefsX.SetInt(CARDS_KEY, m_cardCount);
    }

    public int GetCard()
    {
        return m_cardCount;
    }

    public void AddGift(int count)
    {
        m_giftCount += count;
        if (m_giftCount < 0)
        {
            m_giftCount = 0;
        }
        PlayerPrefsX.SetInt(GIFTS_KEY, m_giftCount);
        m_presentChangedSubject.Notify();
    }

    public int GetGift()
    {
        return m_giftCount;
    }

    public void AddGoldGift(int count)
    {
        m_goldGiftCount += count;
        if (m_goldGiftCount < 0)
        {
            m_goldGiftCount = 0;
        }
        PlayerPrefsX.SetInt(GOLDGIFTS_KEY, m_goldGiftCount);
        m_goldPresentChangedSubject.Notify();
    }

    public int GetGoldGift()
    {
        return m_goldGiftCount;
    }

    /// <summary>
    /// Example: with 50 coins, AddCoin(-80) gives -30, clamped to 0, then 0 is stored and coin
    /// listeners are notified.
    /// </summary>
    public void AddCoin(int count)
    {
        m_coinCount += count;
        if (m_coinCount < 0)
        {
            m_coinCount = 0;
        }
        PlayerPrefsX.SetInt(COINS_KEY, m_coinCount);
        m_coinChangedSubject.Notify();
    }

    public int GetCoin()
    {
        return m_coinCount;
    }


    /// <summary>
    /// Get user Data.
    /// </summary>
    /// <returns>The user data.</returns>
    public string GetUserData()
    {
        // 数据容器
        Dictionary<string, object> data = new Dictionary<string, object>();

        // 时间
        data.Add(TIME_KEY, DateTime.Now.ToString());

        // 金币
        data.Add(COINS_KEY, m_coinCount);

        // 礼物
        data.Add(GIFTS_KEY, m_giftCount);

        // 月卡
        data.Add(CARDS_KEY, m_cardCount);
        data.Add(GOLDGIFTS_KEY, m_goldGiftCount);

        // 角色
        List<CharacterManager.CharacterInfo> unlockCharacters = Singleton<CharacterManager>.Instance().GetUnlockCharacterList();
        // Keyed by m_index; two characters with the same index make Dictionary.Add throw
        // ArgumentException.
        Dictionary<int, string> tmpCharacters = new Dictionary<int, string>();
        if (unlockCharacters != null)
        {
            foreach (CharacterManager.CharacterInfo characterInfo in unlockCharacters)
            {
                int skillID = (int)characterInfo.m_skillId;
                int isUnlocked = characterInfo.m_isUnlocked ? 1 : 0;
                int level = characterInfo.m_level;
                // levelUsed repeats level, and atkUsed and skinU are fixed as 0 and empty, which
                // keeps all ten fields at the positions UpdateUserData reads by index.
                int levelUsed = characterInfo.m_level;
                int atkUsed = 0;
                int deathCount = characterInfo.m_totalDeaths;
                string skinU = string.Empty;
                int skinSelected = characterInfo._selectedSkinIdx;
                float coldDown = characterInfo.m_coldDownRemainingTime;
                string lastCDTime = characterInfo.m_coldDownLastTime.ToString();
                // Formatting the cooldown with the invariant culture keeps its decimal separator a
                // dot, since a comma would split the field in two. Example value:
                // "3,1,5,5,0,12,,2,4.5," followed by the last cooldown time.
                tmpCharacters.Add(characterInfo.m_index, skillID + "," + isUnlocked + "," + level + "," + levelUsed + "," + atkUsed + "," + deathCount + "," + skinU + "," + skinSelected + "," + coldDown.ToString(CultureInfo.InvariantCulture) + "," + lastCDTime);
            }
        }
        data.Add(CHARACTERS_KEY, tmpCharacters);

        // 房间
        List<RoomManager.RoomInfo> unlockRooms = Singleton<RoomManager>.Instance().GetUnlockedRooms();
        Dictionary<int, string> tmpRooms = new Dictionary<int, string>();
        foreach (RoomManager.RoomInfo room in unlockRooms)
        {
			int isUnlockable = room.IsUnlockable() ? 1 : 0;
			int playedCount = room.PlayedCount;               
			int isPlayed = room.IsPassed ? 1 : 0;
            int roomLevel = room.RoomLevel;
         
            // Four fields in the order UpdateUserData reads them, e.g. "1,7,1,3" for unlockable,
            // played 7 times, passed, level 3.
            tmpRooms.Add(room.m_index, isUnlockable+","+playedCount+","+isPlayed+","+roomLevel);
        }
        data.Add(ROOMS_KEY, tmpRooms);

        // The integer dictionary keys come out as JSON object keys, which are strings; this is why
        // the readers below parse them back with Int32.Parse.
        return Yodo1JSON.JSONObject.Serialize(data);
    }

    /// <summary>
    /// Checks the user data.
    /// </summary>
    /// <returns>The user data.</returns>
    /// <param name="json">Json.</param>
    public Dictionary<string, object> CheckUserData(string json)
    {
        // 检测并提取数据元素
        Dictionary<string, object> data = new Dictionary<string, object>();

        // empty user file, return with null data.
        if (string.IsNullOrEmpty(json))
            return data;

        // 遍历整个存档内容，筛选想要的数据内容
        try
        {
            // A JSON value that is not an object casts to null, and the foreach then throws, which
            // the catch below handles.
            Dictionary<string, object> source = Yodo1JSON.JSONObject.Deserialize(json) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> userData in source)
            {
                switch (userData.Key)
                {
                    // Time and coins are copied as they are, rooms and characters are reduced to
                    // their entry counts, and every other key, such as gifts and cards, is
                    // dropped.
                    case TIME_KEY:
                    case COINS_KEY:
                        data.Add(userData.Key, userData.Value);
                        break;

                    case ROOMS_KEY:
                        Dictionary<string, object> tmpRooms = userData.Value as Dictionary<string, object>;
                        data.Add(userData.Key, tmpRooms.Count);
                        break;

                    case CHARACTERS_KEY:
                        Dictionary<string, object> tmpCharacters = userData.Value as Dictionary<string, object>;
                        data.Add(userData.Key, tmpCharacters.Count);
                        break;
                }
            }
        }
        catch (Exception e)
        {

            // Entries added before the failure stay in the returned dictionary, so the caller may
            // get a partial summary.
            Debug.Log("Cloud Load Error: " + e.Message);
        }

        return data;
    }

    /// <summary>
    /// Update user data.
    /// </summary>
    /// <returns>The user data.</returns>
    /// <param name="json">Json.</param>
    public bool[] UpdateUserData(string json)
    {
        // Flags: [0] is set when a coins key is present, [1] after all rooms are written, and [2]
        // after all characters are written.
        bool[] ret = new bool[3];
        try
        {
            Dictionary<string, object> source = Yodo1JSON.JSONObject.Deserialize(json) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> userData in source)
            {
                switch (userData.Key)
                {
                    case COINS_KEY:
                        // Coins are only flagged; neither the saved value nor m_coinCount is
                        // changed here.
                        ret[0] = true;
                        break;

                    case ROOMS_KEY:
                        Dictionary<string, object> tmpRooms = userData.Value as Dictionary<string, object>;
                        foreach (KeyValuePair<string, object> tmpRoom in tmpRooms)
                        {
                            // room index
                            int roomIndex = Int32.Parse(tmpRoom.Key);
                            // isUnlockable + "," + playedCount + "," + isPlayed + "," + roomLevel
                            string[] content = tmpRoom.Value.ToString().Split(',');

                            // Values go straight into PlayerPrefsX under the keys read elsewhere;
                            // no in-memory room state is refreshed here.
                            PlayerPrefsX.SetInt("UnlockedRoom_" + roomIndex, int.Parse(content[0]));
                            PlayerPrefsX.SetInt("_RoomInfo_" + roomIndex + "_PlayedCount_", int.Parse(content[1]));

                            PlayerPrefsX.SetInt("_RoomInfo_" + roomIndex + "_IsPlayed_", int.Parse(content[2]));

                            // The room level is stored as a long under its own key.
                            PlayerPrefsX.SetLong("LevelRoom_" + roomIndex, Int64.Parse(content[3]));
                        }
                        ret[1] = true;
                        break;

                    case CHARACTERS_KEY:
                        Dictionary<string, object> tmpCharacters = userData.Value as Dictionary<string, object>;
                        foreach (KeyValuePair<string, object> tmpCharacter in tmpCharacters)
                        {
                            // character index
                            int characterIndex = Int32.Parse(tmpCharacter.Key);
                            // skillID + "," + isUnlocked + "," + level + "," + levelUsed + "," + atkUsed + "," + deathCount + "," + skin + "," + skinSelected + "," + coldDown + "," + lastCDTime
                            string[] content = tmpCharacter.Value.ToString().Split(',');
                            // Fields 3, 4 and 6 are not read; skillID is still parsed, so a
                            // non-numeric value there throws and ends the update.
                            int skillID = int.Parse(content[0]);
                            PlayerPrefsX.SetInt("CurrentOwnedCharacter_" + characterIndex, int.Parse(content[1]));                            
                            PlayerPrefsX.SetInt("CharacterIndex_" + characterIndex + "_Level_", int.Parse(content[2]));
                            PlayerPrefsX.SetInt("NumberDeaths" + characterIndex, int.Parse(content[5]));
                            // Field 7 is split on '|' into an int array, so the single number
                            // written by GetUserData becomes a one-element array; an empty field
                            // makes int.Parse throw.
                            string[] skinss = content[7].Split('|');
                            int[] ss = new int[skinss.Length];
                            for (int i = 0; i < ss.Length; ++i) {
                                ss[i] = int.Parse(skinss[i]);
                            }
							PlayerPrefsX.SetIntArray("CharacterSelectedSkin_" + characterIndex, ss);
                            // Parsed with the invariant culture, matching the dot separator used
                            // when the string was built.
                            PlayerPrefsX.SetFloat("CharacterIndex_" + characterIndex + "_ColdDowmRemaining", float.Parse(content[8], CultureInfo.InvariantCulture));
                            PlayerPrefsX.SetString("CharacterIndex_" + characterIndex + "_ColdDowmLastTime", content[9]);
                        }
                        ret[2] = true;
                        break;
                }
            }
        }
        catch { }

        // Any exception ends processing silently; keys written before it remain in PlayerPrefsX
        // and the flags already set are returned.
        return ret;
    }

    #endregion
}
