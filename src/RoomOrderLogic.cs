/*
 * Chooses the next room prefab by weighted random draw and tracks per-room spawn and play counts.
 * Init must run first. It restores the saved queue of newly unlocked rooms, builds one OrderInfo
 * per unlocked room, and loads mission and skill bonus tables from an XML resource. OnEnterRoom
 * freezes the room just entered and advances a cycle counter. OnExitRoom marks the room as passed
 * and removes it from the unlocked queue. GetRoomName returns a queued new room that is not the
 * active one. Otherwise it weights the unfrozen, loaded rooms by play balance plus mission and
 * skill bonuses, then draws one.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class RoomOrderLogic : SingletonBehaviour<RoomOrderLogic>
{
    // 以下是随机关卡相关逻辑代码  //
    private class OrderInfo
    {
        public int m_roomIndex; // Room表记录的关卡ID
        public string m_roomName; // Prefab名

        public int m_freezeCount; // 关卡冻结计数
        public float m_weight; // 关卡权重

        public int m_spawnedCount; // 生成计数
        public int m_playedCount; // 玩家通过计数

        public float m_percentageOfPlayedCount; // 出场计数占总计数的比例
    }

    private List<OrderInfo> m_orderInfos = new List<OrderInfo>();

    /// <summary>
    /// Entries counted since the last reset. When it reaches m_freezeCount, every room is unfrozen
    /// and its weight is reset.
    /// </summary>
    private int m_cycledCount; // 一个循环并未结束的计数
    private const int kFreezeCount = 6;
    /// <summary>
    /// Capped at the number of unlocked rooms in InitOrderInfo.
    /// </summary>
    private int m_freezeCount = 6; // 循环结束，但由于冻结时间未到，进入新循环计数

    /// <summary>
    /// Spawn counts are stored under keys such as "_RoomOrder_5_SpawnedCount_", and the unlocked
    /// queue under "_RoomOrder__NewUnlockedRoom_".
    /// </summary>
    private const string kStrRoomOrder = "_RoomOrder_";
    private const string kStrSpawnedCount = "_SpawnedCount_";
    private const string kStrNewUnlockedRoom = "_NewUnlockedRoom_";

    private class MissionEffect
    {
        public string m_missionID; // Robot.xml记录的任务ID
        public int m_effectRoomIndex; // Room表记录的关卡ID
    }
    /// <summary>
    /// Maps a mission ID string to every room that mission boosts. Entries from several XML
    /// elements with the same ID are merged.
    /// </summary>
    private Dictionary<string, List<MissionEffect>> m_effectOfMissions = new Dictionary<string, List<MissionEffect>>();

    private class CharacterSkillEffect
    {
        public class SkillEffectRoom
        {
            public string m_skillComponentName; // SkillName字段的内容
            public int m_effectRoomIndex; // Room表记录的关卡ID
        }

        public int m_characterIndex; // Role表记录的关卡ID
        public SkillEffectRoom m_skillEffectRoom = new SkillEffectRoom();
    }
    private Dictionary<int /*m_characterIndex*/, List<CharacterSkillEffect>> m_effectOfCharacterSkills = new Dictionary<int, List<CharacterSkillEffect>>();

    /// <summary>
    /// Each bonus adds roomCount / 4 to a room's weight. With 8 rooms, a match adds 2.0.
    /// </summary>
    private const int kMissionEffectAdditionOf = 4; // 任务回合
    private const int kCharacterSkillEffectAdditionOf = 4; // 技能回合

    /// <summary>
    /// Ordered queue of room indexes; GetRoomName checks the front first.
    /// </summary>
    private List<int> m_newUnlockedRoomIndexes = new List<int>();

    /// <summary>
    /// The order matters because the trial-character room is pushed into the restored queue before
    /// the order data is built. Returns true even when InitOrderInfo found no rooms and only logged
    /// an error.
    /// </summary>
    public bool Init()
    {
        InitNewUnlockedRoom();

        InitOrderInfo();

        InitEffectOfMissionAndSkill();

        return true;
    }

    void InitNewUnlockedRoom()
    {
        // Loading and then saving rewrites the stored string with duplicates and unparsable
        // entries removed.
        LoadSavedNewUnlockedRoom();

        SaveNewUnlockedRoom();

        // Every raresList entry whose key equals the trial character ID has its value moved to the
        // front of the unlocked queue as a room index.
        if (Singleton<CharacterManager>.Instance().raresList != null && Global.TRIAL_CHARID > 0)
        {
            foreach (DictionaryEntry rareRoom in Singleton<CharacterManager>.Instance().raresList)
            {
                if ((int)rareRoom.Key == Global.TRIAL_CHARID)
                {
                    PushFrontNewUnlockedRoom((int)rareRoom.Value);
                }
            }
        }
    }

    /// <summary>
    /// With isActivity the activity room list replaces the current one. An empty list logs an error
    /// and returns before Clear, so the previous m_orderInfos stay in place.
    /// </summary>
    void InitOrderInfo(bool isActivity = false)
    {
        List<RoomManager.RoomInfo> unlockedRoomList = Singleton<RoomManager>.Instance().GetCurRoomList();
		if(isActivity) {
			unlockedRoomList = Singleton<RoomManager>.Instance().GetActicityRoomList();
		}
        if (unlockedRoomList.Count <= 0)
        {
            Debug.LogError("RoomOrderLogic, Init, Unlocked Room is null");
            return;
        }

        m_freezeCount = kFreezeCount;
        // For example, 4 unlocked rooms give a freeze count of 4, and 10 rooms give 6.
        if (m_freezeCount > unlockedRoomList.Count)
        {
            m_freezeCount = unlockedRoomList.Count;
        }

        m_orderInfos.Clear();
        for (int i = 0; i < unlockedRoomList.Count; i++)
        {
            RoomManager.RoomInfo roomInfo = unlockedRoomList[i];

            OrderInfo info = new OrderInfo();
            info.m_roomIndex = roomInfo.m_index;
            info.m_roomName = roomInfo.m_prefabName;
            // Each room starts unfrozen with weight 1. Its spawn count is restored from prefs and
            // its play count is taken from the room info.
            info.m_freezeCount = 0;
            info.m_weight = 1.0f;
            info.m_spawnedCount = GetSpawnedCount(roomInfo.m_index);
            info.m_playedCount = roomInfo.PlayedCount;
            m_orderInfos.Add(info);
        }

        m_cycledCount = 0;
    }

    void InitEffectOfMissionAndSkill()
    {
        // The XML is parsed only when a table is empty, and each table is filled only if it is
        // empty itself, so calling Init again does not duplicate entries.
        if (m_effectOfMissions.Count <= 0 ||
            m_effectOfCharacterSkills.Count <= 0)
        {
            XmlDocument xmlFile = new XmlDocument();
            // With no resolver, external DTDs or entities are never fetched while the resource
            // text is parsed.
            xmlFile.XmlResolver = null;
			string file = "Xml/RoomOrderEffect";
		string str = Resources.Load(file).ToString();
		xmlFile.LoadXml(str);

            if (m_effectOfMissions.Count <= 0)
            {
                m_effectOfMissions.Clear();

                XmlNodeList itemList = xmlFile.SelectNodes("RoomOrderEffect/MissionEffect");
                for (int i = 0; i < itemList.Count; i++)
                {
                    XmlElement itemElement = (XmlElement)itemList[i];
                    if (itemElement == null)
                    {
                        continue;
                    }

                    string missionID = itemElement.GetAttribute("MissionID");

                    List<MissionEffect> effects = null;
                    if (m_effectOfMissions.ContainsKey(missionID))
                    {
                        effects = m_effectOfMissions[missionID];
                    }
                    else
                    {
                        effects = new List<MissionEffect>();
                    }

                    for (int j = 0; j < itemElement.ChildNodes.Count; j++)
                    {
                        XmlElement effect = itemElement.ChildNodes[j] as XmlElement;
                        if (effect == null)
                        {
                            continue;
                        }

                        // A non-numeric or missing RoomIndex makes int.Parse throw and stops the
                        // load. Every child element becomes one MissionEffect for this mission.
                        int roomIndex = int.Parse(effect.GetAttribute("RoomIndex"));

                        MissionEffect effectOfMission = new MissionEffect();
                        effectOfMission.m_missionID = missionID;
                        effectOfMission.m_effectRoomIndex = roomIndex;
                        effects.Add(effectOfMission);
                    }

                    m_effectOfMissions[missionID] = effects;
                }
            }

            if (m_effectOfCharacterSkills.Count <= 0)
            {
                m_effectOfCharacterSkills.Clear();

                XmlNodeList itemList = xmlFile.SelectNodes("RoomOrderEffect/CharacterSkillEffect");
                for (int i = 0; i < itemList.Count; i++)
                {
                    XmlElement itemElement = (XmlElement)itemList[i];
                    if (itemElement == null)
                    {
                        continue;
                    }

                    // The expected layout is CharacterSkillEffect[CharacterIndex] > skill
                    // element[ComponentName] > room elements[RoomIndex], with one
                    // CharacterSkillEffect per room element.
                    int characterIndex = int.Parse(itemElement.GetAttribute("CharacterIndex"));

                    List<CharacterSkillEffect> effects = null;
                    if (m_effectOfCharacterSkills.ContainsKey(characterIndex))
                    {
                        effects = m_effectOfCharacterSkills[characterIndex];
                    }
                    else
                    {
                        effects = new List<CharacterSkillEffect>();
                    }

                    for (int j = 0; j < itemElement.ChildNodes.Count; j++)
                    {
                        XmlElement skillRoot = itemElement.ChildNodes[j] as XmlElement;
                        if (skillRoot == null)
                        {
                            continue;
                        }

                        string skillComponentName = skillRoot.GetAttribute("ComponentName");

                        for (int k = 0; k < skillRoot.ChildNodes.Count; k++)
                        {
                            XmlElement skillEffectRoom = skillRoot.ChildNodes[k] as XmlElement;
                            if (skillEffectRoom == null)
                            {
                                continue;
                            }

                            CharacterSkillEffect effectOfCharSkill = new CharacterSkillEffect();
                            effectOfCharSkill.m_characterIndex = characterIndex;
                            effectOfCharSkill.m_skillEffectRoom.m_skillComponentName = skillComponentName;
                            effectOfCharSkill.m_skillEffectRoom.m_effectRoomIndex = int.Parse(skillEffectRoom.GetAttribute("RoomIndex"));
                            effects.Add(effectOfCharSkill);
                        }
                    }

                    m_effectOfCharacterSkills[characterIndex] = effects;
                }
            }
        }
    }

    int GetSpawnedCount(int roomIndex)
    {
        // Returns 0 for a room that was never saved.
        return PlayerPrefsX.GetInt(kStrRoomOrder + roomIndex + kStrSpawnedCount, 0);
    }

    void SetSpawnedCount(int roomIndex, int count)
    {
        PlayerPrefsX.SetInt(kStrRoomOrder + roomIndex + kStrSpawnedCount, count);
    }

    public void OnEnterRoom(RoomBase room)
    {
        int roomIndex = room.GetRoomID();
        // Rooms with an ID of 0 or less are ignored and do not count toward the cycle. Rooms that
        // are not in m_orderInfos still advance the cycle.
        if (roomIndex <= 0)
        {
            return;
        }
        m_cycledCount++;

        for (int i = 0; i < m_orderInfos.Count; i++)
        {
            if (roomIndex == m_orderInfos[i].m_roomIndex)
            {
                // The entered room is frozen for m_freezeCount draws, and every other room thaws
                // by one.
                m_orderInfos[i].m_freezeCount = m_freezeCount;

                m_orderInfos[i].m_spawnedCount++;
                m_orderInfos[i].m_playedCount++;
                SetSpawnedCount(roomIndex, m_orderInfos[i].m_spawnedCount);

                RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(roomIndex);
                if (roomInfo != null)
                {
                    roomInfo.PlayedCount = m_orderInfos[i].m_playedCount;
                }

                // At the end of a cycle, the entered room is excluded only from the very next
                // draw. Example with 3 rooms and freeze 3: entering A sets A=3. Entering B sets
                // B=3, A=2. Entering C reaches the count, so C=1, A=0, B=0, every weight becomes 1
                // and the counter resets.
                if (m_cycledCount >= m_freezeCount)
                {
                    m_orderInfos[i].m_freezeCount = 1; // 下次进此关卡时生成
                    m_orderInfos[i].m_weight = 1.0f;
                }

                // A single room is never frozen, so a draw can always find it.
                if (m_orderInfos.Count == 1)
                {
                    m_orderInfos[i].m_freezeCount = 0;
                }
            }
            else
            {
                m_orderInfos[i].m_freezeCount--;
                if (m_orderInfos[i].m_freezeCount < 0)
                {
                    m_orderInfos[i].m_freezeCount = 0;
                }

                if (m_cycledCount >= m_freezeCount)
                {
                    m_orderInfos[i].m_freezeCount = 0;
                    m_orderInfos[i].m_weight = 1.0f;
                }
            }
        }

        if (m_cycledCount >= m_freezeCount)
        {
            m_cycledCount = 0; // 重置
        }
    }

    /// <summary>
    /// Acts only on rooms in the order list and stops at the first match.
    /// </summary>
    public void OnExitRoom(RoomBase room)
    {
        int roomIndex = room.GetRoomID();
        if (roomIndex <= 0)
        {
            return;
        }

        for (int i = 0; i < m_orderInfos.Count; i++)
        {
            if (roomIndex == m_orderInfos[i].m_roomIndex)
            {
                RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(roomIndex);
                if (roomInfo != null)
                {
                    if (roomInfo.IsPassed == false)
                    {
                        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
                        if (character != null)
                        {
                            SkillGodMode godMode = character.GetComponent<SkillGodMode>();
                            // The pass flag is set only when the character has no SkillGodMode or
                            // it is not in god mode, and never for room 11 played by character
                            // 111.
                            if (godMode == null || (godMode && !godMode.IsGod))
                            {
                                if (roomIndex != 11 || character.m_characterIndex != 111)
                                {
                                    roomInfo.IsPassed = true;
                                }
                            }
                        }
                    }

                    // Runs whenever the room info exists, even if the room was already passed, so
                    // an unlocked room leaves the queue on its first exit.
                    RemoveNewUnlockedRoom(roomIndex);
                }

                break;
            }
        }
    }

    public void PushBackNewUnlockedRoom(int index)
    {
        // The saved list is reloaded first so the entries saved earlier are merged before saving.
        // An index already present moves to the end instead of being duplicated.
        LoadSavedNewUnlockedRoom();

        if (m_newUnlockedRoomIndexes.Contains(index))
        {
            m_newUnlockedRoomIndexes.Remove(index);
        }
        m_newUnlockedRoomIndexes.Add(index);

        SaveNewUnlockedRoom();
    }

    public void PushFrontNewUnlockedRoom(int index)
    {
        LoadSavedNewUnlockedRoom();

        if (m_newUnlockedRoomIndexes.Contains(index))
        {
            m_newUnlockedRoomIndexes.Remove(index);
        }
        // For example, [3, 5, 7] with 5 pushed to the front becomes [5, 3, 7].
        m_newUnlockedRoomIndexes.Insert(0, index);

        SaveNewUnlockedRoom();
    }

    void LoadSavedNewUnlockedRoom()
    {
        // Saved entries missing from memory are appended to the in-memory list; the list is not
        // cleared first. The stored form "3_5_7_" leaves an empty last piece, which is skipped.
        string str = PlayerPrefsX.GetString(kStrRoomOrder + kStrNewUnlockedRoom, string.Empty);
        if (str.Length > 0)
        {
            string[] ss = str.Split('_');
            for (int i = 0; i < ss.Length; i++)
            {
                if (ss[i].Length <= 0)
                {
                    continue;
                }

                try
                {
                    int index = int.Parse(ss[i]);

                    if (m_newUnlockedRoomIndexes.Contains(index))
                    {
                        continue;
                    }

                    m_newUnlockedRoomIndexes.Add(index);
                }
                catch
                {
                    // A bad piece is logged and skipped, and the rest still load.
                    Debug.LogError("RoomOrderLogic, LoadSavedNewUnlockedRoom, New Unlocked Room Index Invalid: " + ss[i]);
                }
            }
        }
    }

    void SaveNewUnlockedRoom()
    {
        string str = string.Empty;

        for (int i = 0; i < m_newUnlockedRoomIndexes.Count; i++)
        {
            // Each index is followed by '_'. An empty list saves an empty string.
            str += m_newUnlockedRoomIndexes[i];
            str += '_';
        }

        PlayerPrefsX.SetString(kStrRoomOrder + kStrNewUnlockedRoom, str);
    }

    /// <summary>
    /// Passing isSave false lets a caller make several changes before one save. Removing an index
    /// that is not present changes nothing.
    /// </summary>
    public void RemoveNewUnlockedRoom(int index, bool isSave = true)
    {
        if (m_newUnlockedRoomIndexes.Count > 0)
        {
            m_newUnlockedRoomIndexes.Remove(index);
        }

        if (isSave)
        {
            SaveNewUnlockedRoom();
        }
    }

    void ClearNewUnlockedRoom(bool isSave = true)
    {
        m_newUnlockedRoomIndexes.Clear();

        if (isSave)
        {
            SaveNewUnlockedRoom();
        }
    }

    bool HasNewUnlockedRoom()
    {
        return m_newUnlockedRoomIndexes.Count > 0;
    }

    public string GetRoomName()
    {
        if (HasNewUnlockedRoom())
        {
            // Queued rooms are not removed here; OnExitRoom removes them. When the queue is not
            // empty, an active room must exist for the ID comparison.
            for (int i = 0; i < m_newUnlockedRoomIndexes.Count; i++)
            {
                int index = m_newUnlockedRoomIndexes[i];
                RoomManager.RoomInfo roomInfo = Singleton<RoomManager>.Instance().GetRoomInfo(index);
                if (roomInfo != null && roomInfo.m_index != SingletonBehaviour<GameController>.Instance().GetActiveRoom().GetRoomID()) // 至少在下一关
                {
                    return roomInfo.m_prefabName;
                }
            }
        }

        if (m_orderInfos.Count <= 0)
        {
            Debug.LogError("RoomOrderLogic, GetRoomName, Order Info is null");
            return string.Empty;
        }

        float timeStamp = Time.realtimeSinceStartup;

        #region 同一循环
        int unfrozenCount = 0;
        // weightSum totals only the unfrozen rooms, while the play total covers every room.
        float weightSum = 0.0f;

        int playedCountOfAllRooms = 0;
        for (int i = 0; i < m_orderInfos.Count; i++)
        {
            if (m_orderInfos[i].m_freezeCount <= 0)
            {
                unfrozenCount++;
                weightSum += m_orderInfos[i].m_weight;
            }
            playedCountOfAllRooms += m_orderInfos[i].m_playedCount;
        }

        // 玩家通过次数出现比率
        float avgRate = 0.0f;
        if (playedCountOfAllRooms > 0)
        {
            // The fair share of plays, counted only once any play is recorded. For example, 4
            // rooms give 0.25.
            avgRate = 1.0f / m_orderInfos.Count;
        }
        float allRate = 0.0f;
        for (int i = 0; i < m_orderInfos.Count; i++)
        {
            m_orderInfos[i].m_percentageOfPlayedCount = 0.0f;
            if (playedCountOfAllRooms > 0)
            {
                m_orderInfos[i].m_percentageOfPlayedCount = (float)m_orderInfos[i].m_playedCount / (float)playedCountOfAllRooms;
            }

            // 权重最小如果为0, 则当前关卡可能再也无法随机到.
            // 要保证每个关卡无论什么情况下，比率都大于零(保证一定能随机到).
            float ranked = 0.0f;
            if (m_orderInfos[i].m_freezeCount <= 0)
            {
                // 出现比率低于理论平均出现比率, 相应增大权重
                if (m_orderInfos[i].m_percentageOfPlayedCount > 0.0f)
                {
                    // Rooms below their fair share gain weight, and rooms above it lose weight.
                    // With 4 unfrozen rooms at weight 1 (sum 4), a room with 1 of 10 plays gets
                    // (0.25 - 0.1) * 4 = 0.6 and a weight of 1.6. A room with 5 of 10 plays would
                    // reach 0, so its weight is kept unchanged. Rooms never played are skipped.
                    ranked = avgRate - m_orderInfos[i].m_percentageOfPlayedCount;
                    ranked *= weightSum;
                    if (m_orderInfos[i].m_weight + ranked > 0.0f)
                    {
                        m_orderInfos[i].m_weight += ranked;
                    }
                }

                // allRate sums the adjusted weights of unfrozen rooms only.
                allRate += m_orderInfos[i].m_weight;
            }
        }

        // 任务本次出现关卡
        List<MissionEffect> missionToEffect = new List<MissionEffect>();
        if (m_effectOfMissions.Count > 0)
        {
            GameObject global = Singleton<GameManager>.Instance().GetGlobal();
            if (global)
            {
                MissionManager missionManager = global.GetComponent<MissionManager>();
                if (missionManager)
                {
                    List<RoDMission> stageMissionList = missionManager.GetStageMissions();
                    for (int i = 0; i < stageMissionList.Count; i++)
                    {
                        // Only missions in the started state add their bonus rooms. Mission IDs
                        // are compared as strings.
                        if (stageMissionList[i].GetState() != MISSION_STATE.MISSION_STATE_START)
                        {
                            continue;
                        }

                        string strMissionID = stageMissionList[i]._missionID.ToString();
                        if (m_effectOfMissions.ContainsKey(strMissionID))
                        {
                            missionToEffect.AddRange(m_effectOfMissions[strMissionID]);
                        }
                    }
                }
            }
        }

        // 技能本次出现关卡
        List<CharacterSkillEffect> characterToEffect = new List<CharacterSkillEffect>();
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character != null && m_effectOfCharacterSkills.Count > 0)
        {
            int characterIndex = character.GetCharacterID();
            if (m_effectOfCharacterSkills.ContainsKey(characterIndex))
            {
                characterToEffect.AddRange(m_effectOfCharacterSkills[characterIndex]);
            }
        }

        for (int i = 0; i < m_orderInfos.Count; i++)
        {
            float missionAddition = 0;
            float characterSkillAddition = 0;

            if (m_orderInfos[i].m_freezeCount <= 0)
            {
                for (int j = 0; j < missionToEffect.Count; j++)
                {
                    if (m_orderInfos[i].m_roomIndex == missionToEffect[j].m_effectRoomIndex)
                    {
                        // The break means a room gets at most one mission bonus per call, even
                        // when several missions name it.
                        missionAddition = m_orderInfos.Count / (float)kMissionEffectAdditionOf;
                        m_orderInfos[i].m_weight += missionAddition;
                        allRate += missionAddition;
                        break;
                    }
                }

                for (int j = 0; j < characterToEffect.Count; j++)
                {
                    if (m_orderInfos[i].m_roomIndex == characterToEffect[j].m_skillEffectRoom.m_effectRoomIndex)
                    {
                        // The skill component is found by type name on the character or its
                        // children. An unknown name or missing component skips that entry, and a
                        // SkillBase can refuse the bonus through IsEffectiveNextRoom, which
                        // receives the room index cast to RoomType.
                        Type skillType = Type.GetType(characterToEffect[j].m_skillEffectRoom.m_skillComponentName);
                        if (skillType == null)
                        {
                            continue;
                        }
                        UnityEngine.Component skill = character.GetComponent(skillType);
                        if (skill == null)
                        {
                            skill = character.GetComponentInChildren(skillType);
                        }
                        if (skill == null)
                        {
                            continue;
                        }
                        if (skill is SkillBase)
                        {
                            SkillBase skillBase = (SkillBase)skill;
                            if (!skillBase.IsEffectiveNextRoom((RoomManager.RoomType)m_orderInfos[i].m_roomIndex))
                            {
                                continue;
                            }
                        }

                        characterSkillAddition = m_orderInfos.Count / (float)kCharacterSkillEffectAdditionOf;
                        m_orderInfos[i].m_weight += characterSkillAddition;
                        allRate += characterSkillAddition;
                        break;
                    }
                }
            }
        }

        // ratios[k] holds a percentage and ratioIndices[k] maps it back to an m_orderInfos index.
        // allRate also contains weights of rooms skipped here as unloaded, so the percentages can
        // add up to less than 100. For example, weights 1, 1, 2 give 25, 25, 50.
        List<Ratio.RatioIndex> ratioIndices = new List<Ratio.RatioIndex>();

        var ratios = new ArrayList();
        for (int i = 0; i < m_orderInfos.Count; i++)
        {
            if (m_orderInfos[i].m_freezeCount > 0)
            {
                continue;
            }

            if (!SingletonBehaviour<RoomLoader>.Instance().IsAssetLoaded(m_orderInfos[i].m_roomName))
            {
                continue;
            }

            float ratio = (m_orderInfos[i].m_weight / allRate) * 100.0f;
            if (ratio <= 0)
            {
                continue;
            }

            ratios.Add(ratio);

            Ratio.RatioIndex ratioIndex = new Ratio.RatioIndex();
            ratioIndex.m_index = i;
            ratioIndices.Add(ratioIndex);
        }
        int ret = Ratio.GetRandomIndex(ratios, 3);

        float timeStamp2 = Time.realtimeSinceStartup;

        // A negative result means no room was drawn, so the method falls through to the warning
        // and returns an empty string.
        if (ret >= 0)
        {
            return m_orderInfos[ratioIndices[ret].m_index].m_roomName;
        }
        #endregion

        Debug.LogWarning("RoomOrderLogic, GetRoomName, Failed");
        return string.Empty;
    }

    // 以上是随机关卡相关逻辑代码 //
}
