/*
 * Keeps a pool of inactive, pre-built room objects parked under this loader and lays rooms end to
 * end from that pool as the player advances. LoadRoomAssets and UpdateRoomAssets decide which room
 * prefabs get an instance in m_cachedRooms, using RoomManager's current room set and a size
 * budget. Names that do not fit the budget wait in m_pendingCacheRooms until an unused instance is
 * evicted for them. InnerLoadNextRoom picks a name, waits until it is cached and hands it to
 * InnerLoadRoom. InnerLoadRoom takes an instance through CreateRoom, places it at m_nextRoomPos,
 * may put a transition room in front of it, and advances the difficulty index. DestroyRoom hands
 * an instance back to the pool instead of destroying it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Has one shared instance through SingletonBehaviour, so other systems reach the loader with
/// SingletonBehaviour&lt;RoomLoader&gt;.Instance().
/// </summary>
public class RoomLoader : SingletonBehaviour<RoomLoader>
{
    public bool IsShowLoadingInfo;

    private const string kRoomResourcesDir = "Rooms/";
    private const string kMainRoomName = "MainRoom";
    private const string kTransformRoomName = "TransformRoom";
    private const string kTransitionRoomName = "TransitionRoom";
    private const string kRewardRoomName = "RewardRoom";
    /// <summary>
    /// Counts the three fixed rooms (transform, transition, reward) that IsOtherRoom recognises;
    /// they take cache slots on top of the configurable count.
    /// </summary>
    private const int kOtherRoomCacheCount = 3;
    private const int kMinRoomCacheCount = 2;
    private const int kMaxRoomCacheCount = 20;

    /// <summary>
    /// Room index that GetNextRoomName forces while the tutorial is between its MAKE_A_MINION and
    /// UNLOCK_NEW_ROOM steps.
    /// </summary>
    private const int TUTORIAL_ROOM_ID = 16;

    /// <summary>
    /// m_activeRoom is the room the player is in, m_tailRoom is the last room appended, and
    /// m_nextRoom is the one to enter next: either a transition room or the room just built.
    /// </summary>
    private Room m_mainRoom;
    private Room m_activeRoom;
    private Room m_nextRoom;
    private Room m_tailRoom;
    private TransformRoom m_transformRoom;

    /// <summary>
    /// Index into DifficultyCurve for the next room built. InnerLoadRoom advances it once per
    /// non-reward room, and ReloadActiveRoom steps it back.
    /// </summary>
    [SerializeField] public int m_difficultyCurveNextIndex = 0;

    /// <summary>
    /// Speed data of the previous room built. It is null after Init or DestroyLoadedRoom, so the
    /// first room built after either call never gets a transition room in front of it.
    /// </summary>
    private DifficultyCurve.Data m_prevDifficultyCurveData = null;

    [SerializeField] private int m_transtionRoomLoadedCount = 0;
    /// <summary>
    /// Reward room state machine. InnerLoadRoom sets LOADED_TRANSITIONROOM when it places a
    /// transition room. SetActiveRoom moves it to ENTERED once the player is inside that transition
    /// room. The next InnerLoadRoom then builds the reward room in place of the normal room.
    /// Leaving a reward room sets it back to INIT.
    /// </summary>
    enum RewardRoomCondition
    {
        INIT,
        LOADED_TRANSITIONROOM,
        ENTERED_TRANSITIONROOM,
    }
    RewardRoomCondition m_rewardRoomCondition;

    /// <summary>
    /// Total cache budget, including the three fixed rooms; it starts at the maximum, 20 + 3 = 23.
    /// </summary>
    private int m_roomCacheCount = kMaxRoomCacheCount + kOtherRoomCacheCount;
    private Vector2 m_nextRoomPos = Vector2.zero;

    /// <summary>
    /// Every Room instance that CreateRoom hands out; DestroyLoadedRoom sends all of them back to
    /// the pool at once.
    /// </summary>
    private List<Room> m_loadedRoom = new List<Room>();
    /// <summary>
    /// Filled by callers through AddEnteredRoom and emptied by DestroyEnteredRoom,
    /// DestroyEnteredRoomAndKeepLast and DestroyLoadedRoom.
    /// </summary>
    private List<Room>  m_enteredRoom = new List<Room>();
    /// <summary>
    /// One pooled instance of a prefab. Several entries can share a name. m_used stays true while
    /// the instance is out in the world.
    /// </summary>
    class RoomCacheInfo
    {
        public UnityEngine.Object m_asset = null;
        public bool m_used = false;
        public GameObject m_cache = null;
        public string m_prefabName = string.Empty;
    };
    private List<RoomCacheInfo> m_cachedRooms = new List<RoomCacheInfo>();
    /// <summary>
    /// Room names that belong in the cache but were left out for budget reasons;
    /// AddPendingCacheRoom keeps each name only once.
    /// </summary>
    private List<string> m_pendingCacheRooms = new List<string>();

    /// <summary>
    /// One-shot override that GetNextRoomName returns once and then clears.
    /// </summary>
    public string nextTargetRoom = string.Empty;

    public delegate void LoadCompletedCallback();
    public delegate void LoadRoomAssetsCompletedCallback();
    public delegate void ProgressCallback(int percentage);

    /// <summary>
    /// Pooled instances are created at this offscreen spot and left inactive until CreateRoom hands
    /// them out.
    /// </summary>
    Vector3 kRoomCachePosition = new Vector3(-1000.0f, 0, 0);

    /// <summary>
    /// Resets the difficulty and reward state only; cached instances and rooms already placed are
    /// kept.
    /// </summary>
    public bool Init()
    {
        m_difficultyCurveNextIndex = 0;
        m_prevDifficultyCurveData = null;

        SingletonBehaviour<RoomOrderLogic>.Instance().Init();
        m_rewardRoomCondition = RewardRoomCondition.INIT;
        m_transtionRoomLoadedCount = 0;

        return true;
    }

    /// <summary>
    /// The argument counts normal rooms only, and the three fixed rooms are added before clamping.
    /// A count of 1 becomes 4 and is raised to 5; a count of 50 becomes 53 and is cut to 23.
    /// GetRoomCacheCount then reports 2 or 20.
    /// </summary>
    public void SetRoomCacheCount(int count)
    {
        m_roomCacheCount = count;
        m_roomCacheCount += kOtherRoomCacheCount;

        if ( m_roomCacheCount < kMinRoomCacheCount + kOtherRoomCacheCount )
        {
            m_roomCacheCount = kMinRoomCacheCount + kOtherRoomCacheCount;
        }
        else if ( m_roomCacheCount > kMaxRoomCacheCount + kOtherRoomCacheCount )
        {
            m_roomCacheCount = kMaxRoomCacheCount + kOtherRoomCacheCount;
        }
    }

    public int GetRoomCacheCount()
    {
        return m_roomCacheCount - kOtherRoomCacheCount;
    }

    public int GetMinRoomCacheCount()
    {
        return kMinRoomCacheCount;
    }

    public int GetMaxRoomCacheCount()
    {
        return kMaxRoomCacheCount;
    }

    public int GetTransitionRoomLoadedCount()
    {
        return m_transtionRoomLoadedCount; 
    }

    /// <summary>
    /// Returns true only when loading continues in a coroutine that will call the callback itself.
    /// Returns false when it calls the callback before returning, or when the room list is empty
    /// (no callback then).
    /// </summary>
    public bool LoadRoomAssets(LoadRoomAssetsCompletedCallback callback)
    {
        List<RoomManager.RoomInfo> roomList = Singleton<RoomManager>.Instance().GetRoomList();
        if (roomList.Count <= 0)
        {
            Debug.LogError("RoomLoader, LoadRoomAssets:  Room List is null");
            return false;
        }

        // check other rooms
        if (!IsAssetLoaded(kTransformRoomName))
        {
            // Each finished load goes through OnAssetLoadComplete, which adds the cache entry that
            // IsAssetLoaded checks for.
            SingletonBehaviour<ResourceManager>.Instance().Load(kRoomResourcesDir, kTransformRoomName, OnAssetLoadComplete);
        }
        if (!IsAssetLoaded(kTransitionRoomName))
        {
            SingletonBehaviour<ResourceManager>.Instance().Load(kRoomResourcesDir, kTransitionRoomName, OnAssetLoadComplete);
        }
        if (!IsAssetLoaded(kRewardRoomName))
        {
            SingletonBehaviour<ResourceManager>.Instance().Load(kRoomResourcesDir, kRewardRoomName, OnAssetLoadComplete);
        }

        if(Global.ROOM_EVENT_ACTIVITYROOM)
        {
            if (Singleton<RoomManager>.Instance().GetActicityRoomList() != null)
            {
                for (int i = 0; i < Singleton<RoomManager>.Instance().GetActicityRoomList().Count; ++i)
                {
                    if (!IsAssetLoaded(Singleton<RoomManager>.Instance().GetActicityRoomList()[i].m_prefabName))
                    {
                        SingletonBehaviour<ResourceManager>.Instance().Load(kRoomResourcesDir, Singleton<RoomManager>.Instance().GetActicityRoomList()[i].m_prefabName, OnAssetLoadComplete);
                    }
                }
            }
        }

        bool unloaded = false;
        List<string> loadRoomNameList = new List<string>();
        // Rooms no longer in RoomManager's current set lose every cached instance, including ones
        // in use, and leave the pending list. Rooms already cached are skipped, and the rest are
        // queued for loading.
        for (int i = 0; i < roomList.Count; ++i)
        {
            RoomManager.RoomInfo roomInfo = roomList[i];
            if (!Singleton<RoomManager>.Instance().IsInCurRooms(roomInfo))
            {
                // remove not used asset
                if (RemoveAsset(roomInfo.m_prefabName, true, true))
                {
                    unloaded = true;
                }
                RemovePendingCacheRoom(roomInfo.m_prefabName);
                continue;
            }

            if (IsAssetLoaded(roomInfo.m_prefabName))
            {
                continue;
            }
            loadRoomNameList.Add(roomInfo.m_prefabName);
        }

        // 作るルームと消すルームが丁度一緒だった時はダブって作るなど
        if (m_cachedRooms.Count == 3 && loadRoomNameList.Count == 1)
        {
            // With exactly three entries and one new name, the name is queued twice so two
            // instances get cached.
            loadRoomNameList.Add(loadRoomNameList[0]);
        }
        else if (m_cachedRooms.Count == 4 && loadRoomNameList.Count == 0)
        {
            // With four entries and nothing to load, the fourth entry's name is queued again, so a
            // second instance of it gets cached.
            loadRoomNameList.Add(m_cachedRooms[3].m_prefabName);
        }
        else if (m_cachedRooms.Count >= 5 && loadRoomNameList.Count > 0)
        {
            RemoveDuplicateAssets();
        }

        bool ret = false;

        // load new room from ResourceManager
        int diffCount = m_roomCacheCount - m_cachedRooms.Count;

        // diffCount is the number of free slots. Example: budget 5, 4 cached and 3 queued gives
        // diffCount 1 and removeCount 2, so two random names move to pending and one is loaded.
        if (diffCount > 0)
        {
            // exclude duplication room prefab
            int removeCount = loadRoomNameList.Count - diffCount;
            while (removeCount-- > 0)
            {
                int removeIndex = UnityEngine.Random.Range((int)0, (int)loadRoomNameList.Count);
                AddPendingCacheRoom(loadRoomNameList[removeIndex]);
                loadRoomNameList.RemoveAt(removeIndex);
            }

            if (loadRoomNameList.Count > 0)
            {
                // The coroutine calls UnloadUnusedAssets itself before loading, so the call at the
                // end of this method is skipped.
                unloaded = false;
                ret = true; // async load
                StartCoroutine(LoadRoomAssetsAsync(loadRoomNameList, 0.0f, OnAssetLoadComplete, callback));
            }
        }
        else
        {
            // The cache is full or over budget. Every queued name waits as pending, and after
            // negation diffCount is the overflow. Example: budget 5 with 7 cached evicts two
            // random unused normal rooms, and their names become pending.
            while (loadRoomNameList.Count > 0)
            {
                AddPendingCacheRoom(loadRoomNameList[0]);
                loadRoomNameList.RemoveAt(0);
            }

            List<string> cachedLoadedNameList = GetCachedButNotUsedRoomNames();
            // This is assignment of the negated value (diffCount = -diffCount), not a subtraction.
            diffCount =- diffCount;
            while (diffCount-- > 0 && cachedLoadedNameList.Count > 0)
            {
                int dumpIndex = UnityEngine.Random.Range((int)0, (int)cachedLoadedNameList.Count);
                DeleteCache(cachedLoadedNameList[dumpIndex]);
                AddPendingCacheRoom(cachedLoadedNameList[dumpIndex]);
                cachedLoadedNameList.RemoveAt(dumpIndex);
            }
        }

        // Without an async load the callback runs right away; UpdateDebugInfo runs only when a
        // callback was given.
        if (!ret)
        {
            if (callback != null)
            {
                callback();
                UpdateDebugInfo();
            }
        }

        if (unloaded)
        {
            SingletonBehaviour<ResourceManager>.Instance().UnloadUnusedAssets();
        }

        return ret;
    }

    /// <summary>
    /// Loads the names one at a time: the next request is issued only after the previous completion
    /// clears isLoading. The completion removes the name from roomList, so the outer loop ends once
    /// every request has answered, even if an asset came back null.
    /// </summary>
    IEnumerator LoadRoomAssetsAsync(List<string> roomList, float interval, ResourceManager.AssetLoadCompletedCallback assetCallBack, LoadRoomAssetsCompletedCallback callback)
    {
        if (roomList == null || roomList.Count <= 0)
        {
            yield return null;
        }

        SingletonBehaviour<ResourceManager>.Instance().UnloadUnusedAssets();

        int totalCount = roomList.Count;
        int curCount = 0;
        UILoading uiLoading = null;
        // Calls StartLoading once per queued room; each load completion calls StopLoading once, so
        // the calls pair up one to one.
        for (int i = 0; i < totalCount; ++i)
        {
            uiLoading = SingletonBehaviour<GameController>.Instance().StartLoading();
        }
        uiLoading.ClearProgress();
        bool isLoading = false;

        while (roomList.Count > 0)
        {
            while (isLoading)
            {
                yield return null;
            }

            if (roomList.Count <= 0)
            {
                break;
            }
            isLoading = true;
            ++curCount;

            string name = roomList[0];
            SingletonBehaviour<ResourceManager>.Instance().LoadAsync(kRoomResourcesDir, name, interval, delegate(string dir, string prefabName, UnityEngine.Object asset) {
                isLoading = false;
                // Remove drops only the first match, so a name queued twice is loaded twice and
                // ends up with two instances.
                roomList.Remove(prefabName);
                RemovePendingCacheRoom(prefabName);
                if (assetCallBack != null)
                {
                    assetCallBack(dir, prefabName, asset);
                }
                SingletonBehaviour<GameController>.Instance().StopLoading();
            });

            // Progress counts requests issued, so curCount/totalCount reaches
            // totalCount/totalCount as the last request starts.
            if(uiLoading)
            {
                uiLoading.SetProgress("", curCount, totalCount);
            }
        }

        // 読み込んだ結果、重複したプレハブが居たら削除する。
        if (m_cachedRooms.Count > kMinRoomCacheCount + kOtherRoomCacheCount && RemoveDuplicateAssets())
        {
            // Extra duplicates are removed only when the cache holds more than 2 + 3 = 5 entries.
            SingletonBehaviour<ResourceManager>.Instance().UnloadUnusedAssets();
        }

        // RoomOrderLogic is set up again once the cache contents have changed.
        SingletonBehaviour<RoomOrderLogic>.Instance().Init();

        if (callback != null)
        {
            callback();
        }

        UpdateDebugInfo();

        yield break;
    }

    private void UpdateDebugInfo()
    {
    }

    /// <summary>
    /// Builds a comma-terminated list such as "A, B, " from the normal rooms. The returned count
    /// subtracts the three fixed rooms, so it matches the number of names only when all three are
    /// cached.
    /// </summary>
    public int GetCachedRoomNames(out string roomNames)
    {
        roomNames = string.Empty;
        for (int i = 0; i < m_cachedRooms.Count; ++i)
        {
            if (IsOtherRoom(m_cachedRooms[i].m_prefabName))
            {
                continue;
            }
            roomNames = roomNames + m_cachedRooms[i].m_prefabName + ", ";
        }
        return m_cachedRooms.Count - kOtherRoomCacheCount;
    }

    bool IsOtherRoom(string roomName)
    {
        return (roomName == kTransformRoomName ||
                roomName == kTransitionRoomName ||
                roomName == kRewardRoomName);
    }

    public int GetPendingCacheRoomNames(out string roomNames)
    {
        roomNames = string.Empty;
        for (int i = 0; i < m_pendingCacheRooms.Count; ++i)
        {
            roomNames = roomNames + m_pendingCacheRooms[i] + ", ";
        }
        return m_pendingCacheRooms.Count;
    }

    void AddPendingCacheRoom(string roomName)
    {
        if (m_pendingCacheRooms.Contains(roomName))
        {
            return;
        }
        m_pendingCacheRooms.Add(roomName);
    }

    void RemovePendingCacheRoom(string roomName)
    {
        if (m_pendingCacheRooms.Remove(roomName))
        {
        }
    }

    /// <summary>
    /// Collects unused normal rooms. If there are none, it returns one random name from
    /// RoomManager's current list instead, so the result always has at least one entry; that name
    /// may be in use or not cached at all.
    /// </summary>
    List<string> GetCachedButNotUsedRoomNames()
    {
        List<string> cachedLoadedNameList = new List<string>();

        for (int i = 0; i != m_cachedRooms.Count; ++i)
        {
            if (IsOtherRoom(m_cachedRooms[i].m_prefabName))
            {
                continue;
            }
            if (m_cachedRooms[i].m_used)
            {
                continue;
            }
            cachedLoadedNameList.Add(m_cachedRooms[i].m_prefabName);
        }

        if (cachedLoadedNameList.Count == 0)
        {
            int count = Singleton<RoomManager>.Instance().GetCurRoomList().Count;
            cachedLoadedNameList.Add(Singleton<RoomManager>.Instance().GetCurRoomList()[UnityEngine.Random.Range(0, count)].m_prefabName);
        }

        return cachedLoadedNameList;
    }

    /// <summary>
    /// Swaps pending names into the cache in place of unused instances. With nothing pending it
    /// only calls the callback.
    /// </summary>
    public void UpdateRoomAssets(LoadRoomAssetsCompletedCallback callback)
    {
        if (m_pendingCacheRooms.Count <= 0)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        // Entered rooms go back to the pool first, which marks them unused and makes them
        // candidates for eviction.
        DestroyEnteredRoom();

        List<string> dumpNameList = GetCachedButNotUsedRoomNames();
        List<string> unloadedNameList = new List<string>();
        List<string> loadNameList = new List<string>();

        // Each step evicts one random unused instance and loads one random pending name, so it
        // stops at the shorter list. Example: 3 unused and 1 pending means one eviction and one
        // load.
        while (dumpNameList.Count > 0 && m_pendingCacheRooms.Count > 0)
        {
            int dumpIndex = UnityEngine.Random.Range((int)0, (int)dumpNameList.Count);
            string dumpName = dumpNameList[dumpIndex];
            dumpNameList.RemoveAt(dumpIndex);
            unloadedNameList.Add(dumpName);

            DeleteCache(dumpName);

            int addIndex = UnityEngine.Random.Range((int)0, (int)m_pendingCacheRooms.Count);
            string addName = m_pendingCacheRooms[addIndex];
            RemovePendingCacheRoom(addName);
            loadNameList.Add(addName);
        }

        // Evicted names become pending, so they can be swapped back in later. DeleteCache had
        // removed them from the pending list.
        m_pendingCacheRooms.AddRange(unloadedNameList);

        if (loadNameList.Count > 0)
        {
            // Uses a 0.33 interval here, while LoadRoomAssets passes 0.0.
            StartCoroutine(LoadRoomAssetsAsync(loadNameList, 0.33f, OnAssetLoadComplete, callback));
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
            SingletonBehaviour<ResourceManager>.Instance().UnloadUnusedAssets();
        }
    }

    //****************************************************************

    public void LoadMainRoomAsync(LoadCompletedCallback completedCallback)
    {
        StartCoroutine(InnerLoadMainRoomAsync(completedCallback));
    }

    /// <summary>
    /// A main room that already exists is reactivated: DestroyRoom only deactivates MainRoom
    /// instances. Otherwise it is loaded and instantiated directly, outside the pool, and
    /// completedCallback runs from the load completion.
    /// </summary>
    IEnumerator InnerLoadMainRoomAsync(LoadCompletedCallback completedCallback)
    {
        if (m_mainRoom)
        {
            m_mainRoom.gameObject.SetActive(true);

            m_activeRoom = m_mainRoom;
            // Tail equals active here, so GetTailRoom returns null until another room is appended.
            m_tailRoom = m_mainRoom;
            m_nextRoomPos = m_mainRoom.GetNextRoomPosition();
            if (completedCallback != null)
            {
                completedCallback();
            }
        }
        else
        {
            UILoading uiLoading = SingletonBehaviour<GameController>.Instance().StartLoading();
            uiLoading.ClearProgress();
            SingletonBehaviour<ResourceManager>.Instance().LoadAsync(kRoomResourcesDir, kMainRoomName, 0.0f, delegate(string dir, string prefab, UnityEngine.Object asset) {
                GameObject obj = UnityEngine.Object.Instantiate(asset) as GameObject;
                m_mainRoom = obj.GetComponent<Room>();
                m_activeRoom = m_mainRoom;
                m_tailRoom = m_mainRoom;
                m_nextRoomPos = m_mainRoom.GetNextRoomPosition();
                if (completedCallback != null)
                {
                    completedCallback();
                }
                SingletonBehaviour<GameController>.Instance().StopLoading();
            });
        }

        yield return null;
    }

    /// <summary>
    /// Returns null when the stored main room is not a MainRoom.
    /// </summary>
    public MainRoom GetMainRoom()
    {
        return m_mainRoom as MainRoom;
    }

    public void DestroyMainRoom()
    {
        if (m_mainRoom)
        {
            DestroyRoom(m_mainRoom);
        }
    }

    public TransformRoom GetTransformRoom()
    {
        return m_transformRoom;
    }

    //****************************************************************

    string GetNextRoomName()
    {
        // テストチュートリアル用
        TutorialManager tutorial = SingletonBehaviour<TutorialManager>.Instance();
        // Choice order: the tutorial room while the player is in the main room during that
        // tutorial stretch, then the one-shot nextTargetRoom, then RoomOrderLogic.
        if (tutorial &&
            tutorial.IsTutorialFinished(TutorialManager.eEventSequence.MAKE_A_MINION) &&
            !tutorial.IsTutorialFinished(TutorialManager.eEventSequence.UNLOCK_NEW_ROOM) &&
            m_mainRoom == m_activeRoom)
        {
            RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(TUTORIAL_ROOM_ID);
            if (roomInfo != null)
            {
                return roomInfo.m_prefabName;
            }
        }

        if (!string.IsNullOrEmpty(nextTargetRoom))
        {
            string name = nextTargetRoom;
            nextTargetRoom = string.Empty;
            return name;
        }
        return SingletonBehaviour<RoomOrderLogic>.Instance().GetRoomName();
    }

    /// <summary>
    /// Null means no room has been built ahead of the active one.
    /// </summary>
    public Room GetTailRoom()
    {
        return m_tailRoom == m_activeRoom ? null : m_tailRoom;
    }

    public void LoadNextRoom(int roomCount = 1)
    {
        StartCoroutine(InnerLoadNextRoom(roomCount));
    }

    /// <summary>
    /// Builds roomCount rooms one after another, each starting at the position the previous one
    /// left in m_nextRoomPos.
    /// </summary>
    public IEnumerator InnerLoadNextRoom(int roomCount = 1)
    {
        for (int i = 0; i < roomCount; ++i)
        {
            string strNextRoomName = GetNextRoomName();

            // イベントリワードルーム
            if (Global.ROOM_EVENT_ACTIVITYROOM)
            {
                // Right after a reward room, the first activity room replaces the chosen name.
                if (Singleton<RoomManager>.Instance().GetActicityRoomList() != null &&
                    Singleton<RoomManager>.Instance().GetActicityRoomList().Count > 0 &&
                    m_activeRoom is RewardRoom)
                {
                    strNextRoomName = Singleton<RoomManager>.Instance().GetActicityRoomList()[0].m_prefabName;
                }
            }

            // An uncached name is swapped for a random unused cached name. That list always has at
            // least one entry, so indexing it is valid.
            if (!IsAssetLoaded(strNextRoomName))
            {
                List<string> cachedLoadedNameList = GetCachedButNotUsedRoomNames();
                int index = UnityEngine.Random.Range((int)0, (int)cachedLoadedNameList.Count);
                strNextRoomName = cachedLoadedNameList[index];
            }

            // An unknown name is logged and skipped before any loading screen starts.
            RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(strNextRoomName);
            if (roomInfo == null)
            {
                Debug.LogError("RoomLoader, LoadNextRoom: " + strNextRoomName + " not found");
                continue;
            }

            UILoading uiLoading = SingletonBehaviour<GameController>.Instance().StartLoading();
            uiLoading.ClearProgress();

            // Show loading progress
            uiLoading.SetProgress(string.Empty);
            // Checks once per frame until a cache entry with a loaded asset exists for the room.
            while (!IsAssetLoaded(roomInfo.m_prefabName))
            {
                yield return new WaitForEndOfFrame();
            }

            InnerLoadRoom(roomInfo);

            SingletonBehaviour<GameController>.Instance().StopLoading();
        }
    }

    /// <summary>
    /// Reads the difficulty data before the index advances. Example: at index 5, both this data and
    /// the data LoadRoom passes to the room use 5, and the index becomes 6 afterwards.
    /// </summary>
    void InnerLoadRoom(RoomManager.RoomInfo roomInfo)
    {
        DifficultyCurve.Data difficultyData = GetDifficultyCurveData();

        Room transitionRoom = null;
        // Leaving a reward room restarts the state machine before it is checked below.
        if (m_activeRoom is RewardRoom)
        {
            m_rewardRoomCondition = RewardRoomCondition.INIT;
        }
        if (m_rewardRoomCondition == RewardRoomCondition.ENTERED_TRANSITIONROOM)
        {
            // リワードルームにする
            roomInfo       = new RoomManager.RoomInfo();
            // A new RoomInfo carrying only the prefab name, which is the field CreateRoom and
            // DestroyRoom use for matching.
            roomInfo.m_prefabName = kRewardRoomName;
        }
        else if (m_prevDifficultyCurveData != null)
        {
            // transition room add
            float diff = float.Parse((difficultyData.GameSpeed - m_prevDifficultyCurveData.GameSpeed).ToString("f2"));

            // check speed up
            if (diff >= SingletonBehaviour<DifficultyCurve>.Instance().JudgedSpeedUp)
            {
                // create
                transitionRoom = CreateRoom(kTransitionRoomName).GetComponent<Room>();
                // The transition room takes the current slot, and the normal room is placed after
                // it at the transition room's exit position.
                transitionRoom.transform.position = m_nextRoomPos;
                transitionRoom.gameObject.SetActive(true);
                m_nextRoomPos = transitionRoom.GetNextRoomPosition();

                m_rewardRoomCondition = RewardRoomCondition.LOADED_TRANSITIONROOM;
                m_transtionRoomLoadedCount++;
            }
        }

        if (transitionRoom)
        {
            SortingLayerName.ResetSortingLayerNameParallax();
        }
        else
        {
            SortingLayerName.MoveToNextSortingLayerNameParallax();
        }

        // create
        RoomBase room = LoadRoom(roomInfo, m_nextRoomPos);
        // The player reaches the transition room first, so that room becomes the next room.
        SetNextRoom(transitionRoom ? transitionRoom : room);

        if (transitionRoom != null)
        {
            // Parenting the transition room to the room lets DeleteCache find it among the room's
            // children and return it to the pool before destroying the room instance.
            transitionRoom.transform.SetParent(room.transform);
        }

        // transform
        m_transformRoom = CreateRoom(kTransformRoomName).GetComponent<TransformRoom>();
        // Placed at the position the room itself was put at, because m_nextRoomPos is not advanced
        // until after the tail update below.
        m_transformRoom.transform.SetParent(room.transform);
        m_transformRoom.transform.position = m_nextRoomPos;
        m_transformRoom.gameObject.name = kTransformRoomName;
        m_transformRoom.gameObject.SetActive(true);

        // A reward room keeps the difficulty index, so the next normal room continues the curve
        // where it stopped.
        if (roomInfo.m_prefabName == kRewardRoomName)
        {
            m_prevDifficultyCurveData = difficultyData;
        }
        else
        {
            ++m_difficultyCurveNextIndex;
            m_prevDifficultyCurveData = difficultyData;
        }

        m_tailRoom = room;
        m_nextRoomPos = m_tailRoom.GetNextRoomPosition();

        // The banner is created once per pooled instance and kept on it, so a reused instance only
        // gets SetBanner again.
        if (!(room is TransitionRoom) && !(room is RewardRoom))
        {
            RoomInfoBanner roomInfoBanner = room.roomInfoBanner;
            if (room.roomInfoBanner == null)
            {
                GameObject bannnerObj = UnityEngine.Object.Instantiate(Resources.Load("SceneObjects/RoomInfoBanner")) as GameObject;
                bannnerObj.transform.parent = room.transform;
                bannnerObj.transform.localPosition = new Vector3(4.0f, 2.0f, 0.0f);
                roomInfoBanner = bannnerObj.GetComponent<RoomInfoBanner>();
                room.roomInfoBanner = roomInfoBanner;
            }

            ++Global.CreateRoomCount;
            roomInfoBanner.SetBanner(roomInfo,(int)difficultyData.Difficulty);
        }
    }

    /// <summary>
    /// Takes an instance from the pool, activates it at the position and gives it its info, id and
    /// current difficulty data.
    /// </summary>
    RoomBase LoadRoom(RoomManager.RoomInfo roomInfo, Vector3 position)
    {
        RoomBase room = CreateRoom(roomInfo.m_prefabName).GetComponent<RoomBase>();
        room.transform.position = position;
        room.gameObject.SetActive(true);
        room.SetRoomInfo(roomInfo);
        room.SetRoomID(roomInfo.m_index);
        room.SetDifficultyCurveData(GetDifficultyCurveData());
        return room;
    }

    public void SetActiveRoom(Room room)
    {
        m_activeRoom = room;

        // リワードルーム状態でトランジションルームに入ったら
        if ((m_activeRoom is TransitionRoom) &&
            m_rewardRoomCondition == RewardRoomCondition.LOADED_TRANSITIONROOM)
        {
            // The player reaching the transition room arms the reward room for the next
            // InnerLoadRoom call.
            m_rewardRoomCondition = RewardRoomCondition.ENTERED_TRANSITIONROOM;
        }
    }

    public void SetNextRoom(Room room)
    {
        m_nextRoom = room;
    }

    public Room GetActiveRoom()
    {
        return m_activeRoom;
    }

    public Room GetNextRoom()
    {
        return m_nextRoom;
    }

    /// <summary>
    /// Returns every placed room to the pool and rebuilds the chain from the main room. The main
    /// room must already exist.
    /// </summary>
    public void Reload()
    {
        DestroyLoadedRoom();

        m_activeRoom = m_mainRoom;
        m_tailRoom = m_mainRoom;
        m_nextRoomPos = m_mainRoom.GetNextRoomPosition();

        LoadNextRoom();
    }

    /// <summary>
    /// Rebuilds the current room in place. The index moves back one step for the active room and
    /// one more if a non-reward room was built ahead. Example: active built at 4 and tail at 5
    /// leaves the index at 6; two steps bring it to 4.
    /// </summary>
    public void ReloadActiveRoom()
    {
        RoomManager roomManger = Helper.GetRoomManager();
        if (roomManger == null)
        {
            return;
        }

        // The active room also goes back to the pool here. Its object stays where it was, so its
        // position and room ID can still be read below.
        DestroyLoadedRoom();

        if(m_tailRoom != null && m_tailRoom != m_activeRoom)
        {
            if(!(m_tailRoom is RewardRoom))
            {
                --m_difficultyCurveNextIndex;
            }
        }

        --m_difficultyCurveNextIndex;
        m_nextRoomPos = m_activeRoom.transform.position;

        int roomID = m_activeRoom.GetRoomID();
        RoomManager.RoomInfo roomInfo = roomManger.GetRoomInfo(roomID);
        if (m_rewardRoomCondition == RewardRoomCondition.ENTERED_TRANSITIONROOM)
        {
            // リワードルーム状態に戻したい
            m_rewardRoomCondition = RewardRoomCondition.LOADED_TRANSITIONROOM;
            // Setting LOADED for this call stops InnerLoadRoom from swapping in the reward room;
            // ENTERED is restored right after. With the previous data cleared, no transition room
            // is built either.
            InnerLoadRoom(roomInfo);
            m_rewardRoomCondition = RewardRoomCondition.ENTERED_TRANSITIONROOM;
        }
        else
        {
            InnerLoadRoom(roomInfo);
        }


        // The rebuilt room is the new tail and becomes active directly, skipping SetActiveRoom and
        // its state change.
        m_activeRoom = m_tailRoom;
        m_activeRoom.Restart();
        m_activeRoom.gameObject.name += "_Revived";
    }

    public void AddLoadedRoom(Room room)
    {
        m_loadedRoom.Add(room);
    }

    public void DestroyLoadedRoom()
    {
        for (int i = 0; i < m_loadedRoom.Count; ++i)
        {
            DestroyRoom(m_loadedRoom[i]);
        }
        m_loadedRoom.Clear();
        // Clearing the previous speed data means the next room built never gets a transition room
        // in front of it.
        m_prevDifficultyCurveData = null;
        m_enteredRoom.Clear();
    }

    public void AddEnteredRoom(Room room)
    {
        m_enteredRoom.Add(room);
    }

    public void DestroyEnteredRoom()
    {
        for (int i = 0; i < m_enteredRoom.Count; ++i)
        {
            DestroyRoom(m_enteredRoom[i]);
        }
        m_enteredRoom.Clear();
    }

    /// <summary>
    /// Keeps the two most recent entries. Older transform rooms leave the list but are not returned
    /// to the pool.
    /// </summary>
    public void DestroyEnteredRoomAndKeepLast()
    {
        if (m_enteredRoom.Count < 3)
        {
            return;
        }
        while (m_enteredRoom.Count > 2)
        {
            Room room = m_enteredRoom[0];
            m_enteredRoom.RemoveAt(0);
            if (room is TransformRoom)
            {
            }
            else
            {
                DestroyRoom(room);
            }
        }
    }

    public void SetDifficultyCurveIndex(int index)
    {
        m_difficultyCurveNextIndex = index;
    }
    /// <summary>
    /// Stamps the current index into the data that DifficultyCurve.Get returns.
    /// </summary>
    DifficultyCurve.Data GetDifficultyCurveData()
    {
        DifficultyCurve.Data data = SingletonBehaviour<DifficultyCurve>.Instance().Get(m_difficultyCurveNextIndex);
        data.Index = m_difficultyCurveNextIndex;
        return data;
    }

    /// <summary>
    /// True as soon as any entry, used or not, has the asset. CreateRoom can still make a fresh
    /// instance from that asset when every instance is in use.
    /// </summary>
    public bool IsAssetLoaded(string prefabName)
    {
        return (m_cachedRooms.Find(cacheInfo => (cacheInfo.m_prefabName == prefabName && cacheInfo.m_asset != null)) != null);
    }
    bool RemoveAsset(string prefabName, bool includeUsed = false, bool includeDuplicate = false)
    {
        return DeleteCache(prefabName, includeUsed, includeDuplicate);
    }

    // remove duplicated room prefab
    bool RemoveDuplicateAssets()
    {
        // For each entry, only the first later entry with the same name adds that name once.
        // Example: entries A, B, A, A add A twice, and two unused A instances are deleted, leaving
        // one.
        bool ret = false;

        List<string> removeNameList = new List<string>();
        for (int i = 0; i < m_cachedRooms.Count - 1; ++i)
        {
            if (m_cachedRooms[i] == null)
            {
                continue;
            }

            for (int j = i + 1; j < m_cachedRooms.Count; ++j)
            {
                if (m_cachedRooms[j] == null)
                {
                    continue;
                }
                if (m_cachedRooms[j].m_prefabName != m_cachedRooms[i].m_prefabName)
                {
                    continue;
                }
                removeNameList.Add(m_cachedRooms[j].m_prefabName);
                ret = true;
                break;
            }
        }

        for (int i = 0; i < removeNameList.Count; ++i)
        {
            DeleteCache(removeNameList[i]);
        }
        return ret;
    }

    void OnAssetLoadComplete(string dir, string prefabName, UnityEngine.Object asset)
    {
        // A failed load adds no cache entry, so IsAssetLoaded stays false for that name.
        if (asset == null)
        {
            Debug.LogError("RoomLoader, OnAssetLoadComplete: " + dir + prefabName + " asset is null");
            return;
        }

        CreateCache(prefabName, asset);
    }

    RoomCacheInfo CreateCache(string prefabName, UnityEngine.Object asset)
    {
        // The new instance is parked inactive at the offscreen spot under this loader until
        // CreateRoom hands it out.
        GameObject obj = UnityEngine.Object.Instantiate(asset, kRoomCachePosition, Quaternion.identity) as GameObject;
        obj.transform.SetParent(this.transform);
        obj.SetActive(false);

        RoomCacheInfo info = new RoomCacheInfo();
        info.m_prefabName = prefabName;
        info.m_asset = asset;
        info.m_used = false;
        info.m_cache = obj;
        m_cachedRooms.Add(info);

        return info;
    }

    /// <summary>
    /// By default removes the first unused entry with the name. includeUsed also removes instances
    /// in play, and includeDuplicate removes every match. Returns whether anything was removed.
    /// </summary>
    public bool DeleteCache(string prefabName, bool includeUsed = false, bool includeDuplicate = false)
    {
        bool ret = false;

        List<RoomCacheInfo> removeCacheList = new List<RoomCacheInfo>();
        for (int i = 0; i < m_cachedRooms.Count; ++i)
        {
            RoomCacheInfo cached = m_cachedRooms[i];
            if (cached == null || cached.m_prefabName != prefabName)
            {
                continue;
            }

            if (!includeUsed)
            {
                if (cached.m_used)
                {
                    continue;
                }
            }

            // Transition and transform rooms parented to this instance go back to the pool first,
            // so they are not destroyed along with it.
            TransitionRoom transitionRoom = cached.m_cache.GetComponentInChildren<TransitionRoom>();
            if (transitionRoom)
            {
                DestroyRoom(transitionRoom);
            }

            TransformRoom transformRoom = cached.m_cache.GetComponentInChildren<TransformRoom>();
            if (transformRoom)
            {
                DestroyRoom(transformRoom);
            }

            UnityEngine.Object.Destroy(cached.m_cache);
            removeCacheList.Add(cached);
            RemovePendingCacheRoom(prefabName);
            ret = true;
            if (!includeDuplicate)
            {
                break;
            }
        }

        // Entries are removed after the loop so the list is not changed while it is being walked.
        for (int i = 0; i < removeCacheList.Count; ++i)
        {
            m_cachedRooms.Remove(removeCacheList[i]);
        }

        return ret;
    }

    /// <summary>
    /// Destroys every pooled instance, including ones in use, and empties the list; pending names
    /// are kept.
    /// </summary>
    public void DeleteAllCache()
    {
        for (int i = 0; i < m_cachedRooms.Count; ++i)
        {
            UnityEngine.Object.Destroy(m_cachedRooms[i].m_cache);
        }
        m_cachedRooms.Clear();
    }

    /// <summary>
    /// Hands out the first unused instance with the name. If every instance is in use, it makes
    /// another from their asset, which can grow the cache past its budget. Example: with both A
    /// instances out, a third is created. Returns null when the name has no entry.
    /// </summary>
    GameObject CreateRoom(string prefabName)
    {
        GameObject room = null;
        UnityEngine.Object asset = null;
        RoomCacheInfo cacheInfo = null;

        for (int i = 0; i < m_cachedRooms.Count; ++i)
        {
            cacheInfo = m_cachedRooms[i];
            if (cacheInfo == null || cacheInfo.m_prefabName != prefabName)
            {
                continue;
            }

            if (cacheInfo.m_used)
            {
                asset = cacheInfo.m_asset;
                continue;
            }

            cacheInfo.m_used = true;
            room = cacheInfo.m_cache;
            break;
        }

        if (room == null && asset != null)
        {
            RoomCacheInfo roomInfo = CreateCache(prefabName, asset);
            if (roomInfo != null)
            {
                roomInfo.m_used = true;
                room = roomInfo.m_cache;
            }
        }

        // An instance handed out is registered in m_loadedRoom, so DestroyLoadedRoom returns it
        // later.
        if (room != null)
        {
            // loaded room should be null parent object
            // not to be controlled by RoomLoader gameObject
            room.transform.SetParent(null);

            Room script = room.GetComponent<Room>();
            if (script)
            {
                AddLoadedRoom(script);
            }
            return room;
        }

        return null;
    }

    /// <summary>
    /// Main rooms are only deactivated. Other rooms are reset and, when their object matches a
    /// cache entry, marked unused and parked back under the loader.
    /// </summary>
    void DestroyRoom(Room room)
    {
        if (room == null)
        {
            return;
        }

        if (room is MainRoom)
        {
            room.gameObject.SetActive(false);
        }
        else
        {
            room.Reset();

            RoomManager.RoomInfo roomInfo = null;
            if (room is RoomBase)
            {
                roomInfo = (room as RoomBase).GetRoomInfo();
            }
            if (room is TransformRoom)
            {
                roomInfo = new RoomManager.RoomInfo();
                roomInfo.m_prefabName = kTransformRoomName;
            }
            if (room is TransitionRoom)
            {
                roomInfo = new RoomManager.RoomInfo();
                roomInfo.m_prefabName = kTransitionRoomName;
            }
            // Checks run in order and later matches overwrite earlier ones, so the fixed-room
            // names replace the RoomBase info.
            if (room is RewardRoom)
            {
                roomInfo = new RoomManager.RoomInfo();
                roomInfo.m_prefabName = kRewardRoomName;
            }

            for (int i = 0; i < m_cachedRooms.Count; ++i)
            {
                RoomCacheInfo cacheInfo = m_cachedRooms[i];
                if (cacheInfo == null || cacheInfo.m_prefabName != roomInfo.m_prefabName)
                {
                    continue;
                }

                // The name alone is not enough, because several instances can share a name; the
                // object itself must match.
                if (room.gameObject != cacheInfo.m_cache)
                {
                    continue;
                }

                cacheInfo.m_used = false;
                room.transform.SetParent(transform);
                room.gameObject.SetActive(false);
                // Restores the instance's name, which ReloadActiveRoom may have given a "_Revived"
                // suffix.
                room.gameObject.name = roomInfo.m_prefabName + "(Clone)";
                break;
            }
        }
    }
}
