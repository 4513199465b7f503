/*
 * Builds the room table from a fixed array at construction, then reads each room's saved state.
 * Regular rooms go to one list and activity rooms to another. Lookups by id or prefab name search
 * the regular list first, then the activity list. Unlock state is saved at once through
 * PlayerPrefsX; played count, passed and level are written by their property setters. The
 * current-room list is the pool a run picks from; it starts as the unlocked regular rooms. Dropped
 * items are held only in memory, so a new Init clears them.
 */
using UnityEngine;
using System.Collections.Generic;

// 房间管理: the room table, unlocked rooms, the rooms of the current run, activity rooms and dropped items.
// Kept in PlayerPrefsX under the keys the cloud restore writes (UserData.UpdateUserData):
//   UnlockedRoom_<id>, _RoomInfo_<id>_PlayedCount_, _RoomInfo_<id>_IsPlayed_, LevelRoom_<id>
public class RoomManager : Singleton<RoomManager>
{
    // 房间类型, 数值即房间ID
    public enum RoomType
    {
        UMBRELLA_ROOM = 1,
        FISH_TANK = 2,
        BEE_HIVE_ROOM = 3,
        SLIME_ROOM = 4,
        CHASE_ROOM = 5,
        BIRDPOOP_ROOM = 6,
        BARREL_ROOM = 7,
        MINE_CART_ROOM = 8,
        GHOST_ROOM = 9,
        ICE_ROOM = 10,
        SNEEZE_ROOM = 11,
        KITCHEN_ROOM = 12,
        CIRCUS_ROOM = 13,
        ZIP_LINE_TOUR_ROOM = 14,
        ART_GALLERY_ROOM = 15,
        LASER_ROOM = 16,
        PIRANHA_TANK = 17,
        SPIKE_BALL_ROOM = 18,
        BOXING_RING = 19,
        GRAVITY_ROOM = 20,
        GIANT_ROOM = 21,
        HOLIDAY_HUT = 22,
    }

    public class RoomInfo
    {
        public int m_index;
        public RoomType m_type;
        public string m_prefabName;
        public string m_name;
        public string m_enName;
        public string m_desc;           // 操作说明
        public string m_originStory;
        public string Action;           // 动作类型
        public string m_uiTexture;
        public string UIGachaDoorPath_;
        public string uiCloseDoor_;
        public int m_unlockScore;       // 解锁下个房间需要的累计分数
        public bool m_isInitUnlocked;   // 初始解锁
        public bool isActivity;         // 活动房间
        public string TutorialMessageKey;
        /// <summary>
        /// Name of the teach animation, from the table's last column.
        /// </summary>
        public string TeachAniName;

        /// <summary>
        /// Set by Load and SetUnlocked; assigning it directly writes nothing to the prefs.
        /// </summary>
        public bool m_isUnlocked;
        /// <summary>
        /// Cleared by Load and not saved.
        /// </summary>
        public bool IsRevivedTutorial;

        /// <summary>
        /// Backing fields for the properties. Load fills them directly, so loading writes nothing
        /// back.
        /// </summary>
        private int m_playedCount;
        private bool m_isPassed;
        private int m_roomLevel = 1;

        public int PlayedCount
        {
            get { return m_playedCount; }
            set
            {
                m_playedCount = value;
                // Every assignment writes the prefs; nothing here calls Save.
                PlayerPrefsX.SetInt(KeyPlayedCount(m_index), m_playedCount);
            }
        }

        // 通过过一次
        public bool IsPassed
        {
            get { return m_isPassed; }
            set
            {
                m_isPassed = value;
                PlayerPrefsX.SetInt(KeyIsPlayed(m_index), m_isPassed ? 1 : 0);
            }
        }

        // 房间等级 (金币等级)
        public int RoomLevel
        {
            get { return m_roomLevel; }
            set
            {
                // Clamped to 1..MAX_ROOM_LEVEL before saving. Example: 9 is stored as 6, and 0 as
                // 1.
                m_roomLevel = Mathf.Clamp(value, 1, MAX_ROOM_LEVEL);
                PlayerPrefsX.SetLong(KeyLevel(m_index), m_roomLevel);
            }
        }

        public bool IsUnlockable()
        {
            // Returns the unlocked flag itself.
            return m_isUnlocked;
        }

        public void Load()
        {
            // A room never saved takes its table default: unlocked only if initially unlocked.
            m_isUnlocked = PlayerPrefsX.GetInt(KeyUnlocked(m_index), m_isInitUnlocked ? 1 : 0) == 1;
            m_playedCount = PlayerPrefsX.GetInt(KeyPlayedCount(m_index), 0);
            m_isPassed = PlayerPrefsX.GetInt(KeyIsPlayed(m_index), 0) == 1;
            // Stored as a long and clamped again on read, so an edited pref still gives 1..6.
            m_roomLevel = Mathf.Clamp((int)PlayerPrefsX.GetLong(KeyLevel(m_index), 1), 1, MAX_ROOM_LEVEL);
            IsRevivedTutorial = false;
        }
    }

    public const int MAX_ROOM_LEVEL = 6;
    /// <summary>
    /// Matches the first table row, Laser Lab.
    /// </summary>
    public const int TUTORIAL_ROOM_ID = 16;

    /// <summary>
    /// Example keys for id 16: "UnlockedRoom_16", "_RoomInfo_16_PlayedCount_", "LevelRoom_16".
    /// </summary>
    private static string KeyUnlocked(int index) { return "UnlockedRoom_" + index; }
    private static string KeyPlayedCount(int index) { return "_RoomInfo_" + index + "_PlayedCount_"; }
    private static string KeyIsPlayed(int index) { return "_RoomInfo_" + index + "_IsPlayed_"; }
    private static string KeyLevel(int index) { return "LevelRoom_" + index; }

    // 房间表: id, type, prefab, name, controls, action, unlock score, initially unlocked, activity, teach animation
    private static readonly object[][] kRoomTable = new object[][] {
        new object[] { 16, RoomType.LASER_ROOM,         "LaserRoom",             "Laser Lab",        "Tap to jump",                "Jump",   0,     true,  false, "teach_tap" },
        new object[] { 12, RoomType.KITCHEN_ROOM,       "KitchenRoom",           "Robot Kitchen",    "Tap to jump",                "Jump",   0,     true,  false, "teach_tap" },
        new object[] {  2, RoomType.FISH_TANK,          "FishTank",              "Fish Tank",        "Hold to dive",               "Swim",   0,     true,  false, "teach_hold" },
        new object[] {  1, RoomType.UMBRELLA_ROOM,      "UmbrellaRoom",          "Umbrella Drop",    "Hold to fall fast",          "Fall",   300,   false, false, "teach_hold" },
        new object[] {  3, RoomType.BEE_HIVE_ROOM,      "BeeHiveRoom",           "Bee Hive",         "Tap to jump",                "Jump",   600,   false, false, "teach_tap" },
        new object[] {  4, RoomType.SLIME_ROOM,         "SlimeRoom",             "Slime Cave",       "Tap to flap",                "Fly",    1000,  false, false, "teach_tap" },
        new object[] {  5, RoomType.CHASE_ROOM,         "ChaseRoom",             "Robot Dog Chase",  "Tap to jump",                "Run",    1500,  false, false, "teach_tap" },
        new object[] {  6, RoomType.BIRDPOOP_ROOM,      "BirdPoopRoom",          "Bird Poop",        "Tap to jump",                "Dodge",  2100,  false, false, "teach_tap" },
        new object[] {  7, RoomType.BARREL_ROOM,        "BarrelRoom",            "Barrel Blast",     "Tap to launch",              "Launch", 2800,  false, false, "teach_tap" },
        new object[] {  8, RoomType.MINE_CART_ROOM,     "MineCartRoom",          "Mine Cart",        "Tap to jump the cart",       "Ride",   3600,  false, false, "teach_tap" },
        new object[] {  9, RoomType.GHOST_ROOM,         "GhostRoom",             "Haunted Hall",     "Tap to flap",                "Fly",    4500,  false, false, "teach_tap" },
        new object[] { 10, RoomType.ICE_ROOM,           "IceRoom",               "Ice Rink",         "Tap to jump",                "Jump",   5500,  false, false, "teach_tap" },
        new object[] { 11, RoomType.SNEEZE_ROOM,        "SneezeRoom",            "Dusty Nose",       "Tap to jump",                "Jump",   6600,  false, false, "teach_tap" },
        new object[] { 13, RoomType.CIRCUS_ROOM,        "CircusRoom",            "Circus",           "Tap to roll back",           "Balance",7800,  false, false, "teach_tap" },
        new object[] { 14, RoomType.ZIP_LINE_TOUR_ROOM, "ZiplineTourRoom",       "Zipline Tour",     "Tap to switch lines",        "Switch", 9100,  false, false, "teach_tap" },
        new object[] { 15, RoomType.ART_GALLERY_ROOM,   "BasementArtCollection", "Art Collection",   "Tap to jump",                "Jump",   10500, false, false, "teach_tap" },
        new object[] { 17, RoomType.PIRANHA_TANK,       "UnderwaterCave",        "Underwater Cave",  "Hold to dive",               "Swim",   12000, false, false, "teach_hold" },
        new object[] { 18, RoomType.SPIKE_BALL_ROOM,    "SpikeBallRoom",         "Spider Web",       "Tap to switch sides",        "Fall",   13600, false, false, "teach_tap" },
        new object[] { 19, RoomType.BOXING_RING,        "BoxingRing",            "Boxing Brim",      "Run under the fists",        "Run",    15300, false, false, "teach_tap" },
        new object[] { 20, RoomType.GRAVITY_ROOM,       "GravityRoom",           "Gravity Lab",      "Tap to flip gravity",        "Flip",   17100, false, false, "teach_tap" },
        new object[] { 21, RoomType.GIANT_ROOM,         "GiantRoom",             "Giant Head",       "Tap to jump",                "Jump",   19000, false, false, "teach_tap" },
        new object[] { 22, RoomType.HOLIDAY_HUT,        "HolidayHut",            "Holiday Hut",      "Tap to turn the belt",       "Turn",   0,     false, true,  "teach_tap" },
    };

    private List<RoomInfo> m_roomList = new List<RoomInfo>();
    private List<RoomInfo> m_activityRoomList = new List<RoomInfo>();
    private List<RoomInfo> m_curRoomList = new List<RoomInfo>();
    private List<DropItem> m_dropItems = new List<DropItem>();

    private RoomManager()
    {
        // The whole table and the saves are read as soon as the singleton is constructed.
        Init();
    }

    // 读表并读取存档
    public void Init()
    {
        m_roomList.Clear();
        m_activityRoomList.Clear();
        // The current-room list is not cleared here, because InitCurRooms clears and rebuilds it
        // at the end.
        m_dropItems.Clear();

        for (int i = 0; i < kRoomTable.Length; i++)
        {
            object[] row = kRoomTable[i];
            RoomInfo info = new RoomInfo();
            // Casts follow the column order of kRoomTable; a value of another type in a column
            // throws an InvalidCastException here.
            info.m_index = (int)row[0];
            info.m_type = (RoomType)row[1];
            info.m_prefabName = (string)row[2];
            info.m_name = (string)row[3];
            // Example: "Laser Lab" becomes "LaserLab".
            info.m_enName = ((string)row[3]).Replace(" ", string.Empty);
            info.m_desc = (string)row[4];
            info.Action = (string)row[5];
            info.m_unlockScore = (int)row[6];
            info.m_isInitUnlocked = (bool)row[7];
            info.isActivity = (bool)row[8];
            info.TeachAniName = (string)row[9];
            // Text keys come from the enum name, as in "TXT_ROOM_LASER_ROOM_STORY".
            info.m_originStory = "TXT_ROOM_" + info.m_type + "_STORY";
            info.TutorialMessageKey = "TXT_ROOM_" + info.m_type + "_CONTROLS";
            // Example: "UI/Rooms/LaserRoom", "UI/Doors/LaserRoom_open",
            // "UI/Doors/LaserRoom_close".
            info.m_uiTexture = "UI/Rooms/" + info.m_prefabName;
            info.UIGachaDoorPath_ = "UI/Doors/" + info.m_prefabName + "_open";
            info.uiCloseDoor_ = "UI/Doors/" + info.m_prefabName + "_close";
            // Runs after m_index and m_isInitUnlocked are set, because the keys and the unlock
            // default come from them.
            info.Load();

            if (info.isActivity)
            {
                m_activityRoomList.Add(info);
            }
            else
            {
                // Of the table rows, only Holiday Hut is an activity room and so goes to the other
                // list.
                m_roomList.Add(info);
            }
        }

        InitCurRooms();
    }

    #region table

    public List<RoomInfo> GetRoomList()
    {
        // The live list itself is returned, so callers' changes reach the manager.
        return m_roomList;
    }

    public List<RoomInfo> GetActicityRoomList()
    {
        return m_activityRoomList;
    }

    public int GetCount()
    {
        // Counts only regular rooms.
        return m_roomList.Count;
    }

    public RoomInfo GetRoomInfo(int roomID)
    {
        RoomInfo info = m_roomList.Find(r => r.m_index == roomID);
        if (info == null)
        {
            info = m_activityRoomList.Find(r => r.m_index == roomID);
        }
        // Null when neither list has the id.
        return info;
    }

    public RoomInfo GetRoomInfo(string prefabName)
    {
        RoomInfo info = m_roomList.Find(r => r.m_prefabName == prefabName);
        if (info == null)
        {
            info = m_activityRoomList.Find(r => r.m_prefabName == prefabName);
        }
        return info;
    }

    public string GetCoinLevelText(int roomLevel)
    {
        // Example: level 3 looks up "TXT_ROOM_COIN_LEVEL_3".
        return TextHelper.Text("TXT_ROOM_COIN_LEVEL_" + roomLevel);
    }

    #endregion

    #region unlock

    public bool IsInitUnlocked(int roomID)
    {
        RoomInfo info = GetRoomInfo(roomID);
        return info != null && info.m_isInitUnlocked;
    }

    public bool IsUnlocked(int roomID)
    {
        RoomInfo info = GetRoomInfo(roomID);
        return info != null && info.m_isUnlocked;
    }

    public void Unlock(int roomID)
    {
        SetUnlocked(GetRoomInfo(roomID), true);
        // 新解锁的房间排在下一局的房间顺序里
        SingletonBehaviour<RoomOrderLogic>.Instance().PushBackNewUnlockedRoom(roomID);
    }

    public void Lock(int roomID)
    {
        SetUnlocked(GetRoomInfo(roomID), false);
    }

    public void UnlockAll()
    {
        for (int i = 0; i < m_roomList.Count; i++)
        {
            // Only regular rooms change; activity rooms keep their state. Each room saves
            // separately.
            SetUnlocked(m_roomList[i], true);
        }
    }

    public void LockAll()
    {
        for (int i = 0; i < m_roomList.Count; i++)
        {
            SetUnlocked(m_roomList[i], false);
        }
    }

    private void SetUnlocked(RoomInfo info, bool unlocked)
    {
        if (info == null)
        {
            // An unknown id does nothing.
            return;
        }
        info.m_isUnlocked = unlocked;
        PlayerPrefsX.SetInt(KeyUnlocked(info.m_index), unlocked ? 1 : 0);
        // Saved at once, unlike the property setters.
        PlayerPrefsX.Save();
    }

    public bool IsAllUnlocked()
    {
        // Activity rooms are left out of both sides of the count.
        return GetUnlockedCount() == m_roomList.Count;
    }

    public List<RoomInfo> GetUnlockedRooms()
    {
        // FindAll returns a new list each call.
        return m_roomList.FindAll(r => r.m_isUnlocked);
    }

    public int GetUnlockedCount()
    {
        return GetUnlockedRooms().Count;
    }

    // 解锁下一个房间需要的累计分数 (the first locked room of the table; the last one when all are unlocked)
    public int GetScoreUnlockNextRoom()
    {
        int score = 0;
        for (int i = 0; i < m_roomList.Count; i++)
        {
            score = Mathf.Max(score, m_roomList[i].m_unlockScore);
            // Table order decides the answer, and rooms with score 0 are skipped. Example: with
            // Laser Lab, Robot Kitchen and Fish Tank unlocked and Umbrella Drop locked, it returns
            // 300. With every regular room unlocked, it falls through to the highest score, 19000.
            if (!m_roomList[i].m_isUnlocked && m_roomList[i].m_unlockScore > 0)
            {
                return m_roomList[i].m_unlockScore;
            }
        }
        return score;
    }

    // 初始房间都通过了 (the tutorial pauses once after the first rooms)
    public bool IsPausedInitRooms()
    {
        bool hasInitRoom = false;
        for (int i = 0; i < m_roomList.Count; i++)
        {
            if (!m_roomList[i].m_isInitUnlocked)
            {
                continue;
            }
            hasInitRoom = true;
            if (!m_roomList[i].IsPassed)
            {
                return false;
            }
        }
        // True only if at least one room is initially unlocked and every such room is passed; with
        // none it is false.
        return hasInitRoom;
    }

    #endregion

    #region current rooms (the rooms a run picks from)

    public void InitCurRooms()
    {
        m_curRoomList.Clear();
        // Only unlocked regular rooms; activity rooms join only through InsertCurRooms.
        m_curRoomList.AddRange(GetUnlockedRooms());
    }

    public void RefreshCurRooms()
    {
        // Rebuilds from scratch, so rooms added by InsertCurRooms are dropped.
        InitCurRooms();
    }

    public void InsertCurRooms(RoomInfo roomInfo)
    {
        // Null and duplicates are ignored.
        if (roomInfo != null && !m_curRoomList.Contains(roomInfo))
        {
            m_curRoomList.Add(roomInfo);
        }
    }

    public bool IsInCurRooms(RoomInfo roomInfo)
    {
        return m_curRoomList.Contains(roomInfo);
    }

    public List<RoomInfo> GetCurRoomList()
    {
        // The live list itself is returned.
        return m_curRoomList;
    }

    #endregion

    #region drop items

    public void AddDropItem(DropItem item)
    {
        if (item != null)
        {
            m_dropItems.Add(item);
        }
    }

    public List<DropItem> GetDropItems(int roomID)
    {
        // A new list, empty when the room has no items.
        return m_dropItems.FindAll(d => d.m_roomID == roomID);
    }

    public void DeleteDropItem(DropItem.DropItemID itemID)
    {
        // Removes only the first item with this id, whichever room holds it.
        int index = m_dropItems.FindIndex(d => d.m_itemID == itemID);
        if (index >= 0)
        {
            m_dropItems.RemoveAt(index);
        }
    }

    #endregion
}
