using System;
using System.Collections.Generic;
using UnityEngine;

// On the Global object. Keeps kStageSize missions on stage, drawn by weight from the mission table
// (Resources/Data/Missions, one MissionInfo row a line), and counts the game's mission events
// toward them once the missions are active (the tutorial's mission lesson, ActiveMissions).
// A mission counts the events of its category (a MissionEvent), only in its required rooms and with
// its required characters. The run's totals sent at its end (score, bonus score, coins of a run) and
// a room action's own count (countNum) count as the best value reached; other events add their
// value. The progress indicator of a RoomAction mission is the MissionRoomAction it counts; for
// the others, 1 means that one event reaches the goal (the game measures the goal itself, as the
// circus ball does with the seconds of mission 39). A mission whose goal is reached waits for its
// reward (PopCompeleteMission), then leaves the stage at StageMissions and cools down for its days.
// While the run plays, a mission that counts shows its icon over the character's head.
// The stage, the counts and the cooldowns are kept in PlayerPrefsX.
public class MissionManager : MonoBehaviour
{
    const string kTablePath = "Data/Missions";
    const int kStageSize = 3;
    const int kIndicatorOneEvent = 1;

    const string kKeyActive = "Mission_Active";
    const string kKeyStage = "Mission_Stage";
    const string kKeyCooldown = "Mission_Cooldown_";
    const string kKeyCooldownDay = "Mission_CooldownDay";

    static MissionManager s_instance;

    List<MissionInfo> m_missions = new List<MissionInfo>();
    List<RoDMission> m_stage = new List<RoDMission>();
    bool m_isActive;
    int m_currentRoomId;

    public static MissionManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject global = Singleton<GameManager>.Instance().GetGlobal();
                if (global != null)
                {
                    s_instance = global.GetComponent<MissionManager>();
                }
            }
            return s_instance;
        }
    }

    void Awake()
    {
        s_instance = this;
        LoadTable();
        LoadStage();
        UpdateCooldownDays();

        // a player past the mission lesson (progress restored from the cloud) plays with missions too
        m_isActive = PlayerPrefsX.GetBool(kKeyActive, false) || TutorialManager.IsTeachMissionInfo;
        if (m_isActive && m_stage.Count < kStageSize)
        {
            StageMissions();
        }
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    //------------------------------------------------ statics

    // the tutorial's mission lesson: from now on the missions count
    public static void ActiveMissions()
    {
        MissionManager mm = Instance;
        if (mm == null)
        {
            return;
        }
        mm.m_isActive = true;
        PlayerPrefsX.SetBool(kKeyActive, true);
        mm.StageMissions();
    }

    public static void OnEvent(MissionEvent missionEvent, object value)
    {
        MissionManager mm = Instance;
        if (mm == null || !mm.m_isActive)
        {
            return;
        }
        mm.CountEvent(missionEvent, value);
    }

    //------------------------------------------------ members

    public void OnGameEvent(GameEvent ge, GameEventParam ep)
    {
        switch (ge)
        {
        case GameEvent.GE_RESTART:
            // a new run starts in the main room
            m_currentRoomId = 0;
            UpdateCooldownDays();
            break;
        case GameEvent.GE_ENTERROOM:
            m_currentRoomId = ep._nParam;
            break;
        }
    }

    public List<RoDMission> GetStageMissions()
    {
        return m_stage;
    }

    public MissionDataCounter GetCounterById(int missionId)
    {
        for (int i = 0; i < m_stage.Count; i++)
        {
            if (m_stage[i]._missionID == missionId && m_stage[i].m_state == MISSION_STATE.MISSION_STATE_START)
            {
                return m_stage[i].m_counter;
            }
        }
        return null;
    }

    // the mission being played for that is nearest its goal
    public MissionDataCounter GetShowTVCounter()
    {
        MissionDataCounter best = null;
        float bestRatio = -1f;
        for (int i = 0; i < m_stage.Count; i++)
        {
            if (m_stage[i].m_state != MISSION_STATE.MISSION_STATE_START)
            {
                continue;
            }
            MissionDataCounter counter = m_stage[i].m_counter;
            float ratio = counter.CountGoal > 0 ? counter.CountNum / counter.CountGoal : 0f;
            if (ratio > bestRatio)
            {
                bestRatio = ratio;
                best = counter;
            }
        }
        return best;
    }

    // the first mission whose goal is reached and whose reward waits, left on stage
    public RoDMission PeekCompeleteMission()
    {
        for (int i = 0; i < m_stage.Count; i++)
        {
            if (m_stage[i].m_state == MISSION_STATE.MISSION_STATE_COMPLETE)
            {
                return m_stage[i];
            }
        }
        return null;
    }

    // gives the reward of the first completed mission (times the A/B test's multiplier of the claim)
    // and returns it (null when none waits)
    public RoDMission PopCompeleteMission()
    {
        RoDMission mission = PeekCompeleteMission();
        if (mission != null)
        {
            mission.m_state = MISSION_STATE.MISSION_STATE_REWARDED;
            Helper.AddCoin(mission.m_counter.RewardGold * Singleton<ABManager>.Instance().ABMissionReward());
            SaveStage();
        }
        return mission;
    }

    // the rewarded missions leave the stage and cool down; new ones fill it
    public void StageMissions()
    {
        for (int i = m_stage.Count - 1; i >= 0; i--)
        {
            if (m_stage[i].m_state == MISSION_STATE.MISSION_STATE_REWARDED)
            {
                MissionInfo info = m_stage[i].m_info;
                info.StartCooldown();
                PlayerPrefsX.SetInt(kKeyCooldown + info.m_id, info.m_cooldownNum);
                m_stage.RemoveAt(i);
            }
        }

        while (m_stage.Count < kStageSize)
        {
            MissionInfo info = DrawMission();
            if (info == null)
            {
                break;
            }
            int goal = UnityEngine.Random.Range(info.m_goal_min, info.m_goal_max + 1);
            int reward = UnityEngine.Random.Range(info.m_reward_gold_min, info.m_reward_gold_max + 1);
            m_stage.Add(new RoDMission(info, new MissionDataCounter(info, goal, reward), MISSION_STATE.MISSION_STATE_START));
        }
        SaveStage();
    }

    //------------------------------------------------ counting

    void CountEvent(MissionEvent missionEvent, object value)
    {
        GameController game = FindObjectOfType<GameController>();
        bool isPlaying = game != null && game.GetGameState() == GameController.eGameState.PLAYING;
        MissionInfo counted = null;
        for (int i = 0; i < m_stage.Count; i++)
        {
            RoDMission mission = m_stage[i];
            MissionInfo info = mission.m_info;
            if (mission.m_state != MISSION_STATE.MISSION_STATE_START || info.m_category != (int)missionEvent)
            {
                continue;
            }
            if (!IsInRequiredRoom(info, missionEvent, value) || !IsWithRequiredCharacter(info, game))
            {
                continue;
            }

            MissionDataCounter counter = mission.m_counter;
            if (missionEvent == MissionEvent.RoomAction)
            {
                MissionRoomActionData data = value as MissionRoomActionData;
                if (data == null || (int)data.roomAction != info.m_progress_indicator)
                {
                    continue;
                }
                if (data.countNum > 0)
                {
                    counter.CountNum = Mathf.Max(counter.CountNum, data.countNum);
                }
                else
                {
                    counter.CountNum += 1f;
                }
            }
            else if (info.m_progress_indicator == kIndicatorOneEvent)
            {
                counter.CountNum = counter.CountGoal;
            }
            else if (IsRunTotal(missionEvent))
            {
                counter.CountNum = Mathf.Max(counter.CountNum, Convert.ToSingle(value));
            }
            else if (missionEvent == MissionEvent.EnterRoom)
            {
                counter.CountNum += 1f;
            }
            else
            {
                counter.CountNum += Convert.ToSingle(value);
            }
            counted = info;

            if (counter.IsReached)
            {
                mission.m_state = MISSION_STATE.MISSION_STATE_COMPLETE;
                if (isPlaying)
                {
                    UIMissions.ShowCompleteMissionTip(mission);
                }
            }
        }
        if (counted == null)
        {
            return;
        }
        SaveStage();

        // during the run the icon of the mission that counted shows over the character's head
        if (isPlaying && game.GetCharacter() != null)
        {
            game.GetCharacter().ShowMissionTag(counted.m_icon);
        }
    }

    static bool IsRunTotal(MissionEvent missionEvent)
    {
        return missionEvent == MissionEvent.GetScore
            || missionEvent == MissionEvent.GetBonusScore
            || missionEvent == MissionEvent.GetCoinGoldOneRun
            || missionEvent == MissionEvent.GetCoinSilverOneRun
            || missionEvent == MissionEvent.GetCoinCopperOneRun;
    }

    bool IsInRequiredRoom(MissionInfo info, MissionEvent missionEvent, object value)
    {
        if (!info.m_isRoomRequired)
        {
            return true;
        }
        int roomId = m_currentRoomId;
        Room room = value as Room;
        if (missionEvent == MissionEvent.EnterRoom && room != null)
        {
            roomId = room.GetRoomID();
        }
        return info.m_required_roomId_list.Contains(roomId);
    }

    static bool IsWithRequiredCharacter(MissionInfo info, GameController game)
    {
        if (!info.m_isCharacterRequired)
        {
            return true;
        }
        CharacterBase character = game != null ? game.GetCharacter() : null;
        return character != null && info.m_required_charId_list.Contains(character.GetCharacterID());
    }

    //------------------------------------------------ table and stage

    void LoadTable()
    {
        m_missions.Clear();
        TextAsset table = Resources.Load<TextAsset>(kTablePath);
        if (table == null)
        {
            Debug.LogError("MissionManager: no mission table at " + kTablePath);
            return;
        }
        string[] lines = table.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            MissionInfo info = MissionInfo.GetInfoByRaw(line);
            if (info != null)
            {
                info.m_cooldownNum = PlayerPrefsX.GetInt(kKeyCooldown + info.m_id, 0);
                m_missions.Add(info);
            }
        }
    }

    MissionInfo FindMission(int missionId)
    {
        for (int i = 0; i < m_missions.Count; i++)
        {
            if (m_missions[i].m_id == missionId)
            {
                return m_missions[i];
            }
        }
        return null;
    }

    // by weight among the active missions that are playable (rooms and characters unlocked), not on
    // stage and not cooling down
    MissionInfo DrawMission()
    {
        List<MissionInfo> candidates = new List<MissionInfo>();
        int weightSum = 0;
        for (int i = 0; i < m_missions.Count; i++)
        {
            MissionInfo info = m_missions[i];
            if (!info.m_isActive || info.m_weight <= 0 || info.m_cooldownNum > 0 || info.IsLocked || IsOnStage(info.m_id))
            {
                continue;
            }
            candidates.Add(info);
            weightSum += info.m_weight;
        }
        if (candidates.Count == 0)
        {
            return null;
        }
        int pick = UnityEngine.Random.Range(0, weightSum);
        for (int i = 0; i < candidates.Count; i++)
        {
            pick -= candidates[i].m_weight;
            if (pick < 0)
            {
                return candidates[i];
            }
        }
        return candidates[candidates.Count - 1];
    }

    bool IsOnStage(int missionId)
    {
        for (int i = 0; i < m_stage.Count; i++)
        {
            if (m_stage[i]._missionID == missionId)
            {
                return true;
            }
        }
        return false;
    }

    // one "id,goal,reward,count,state" a mission, separated by ';'
    void SaveStage()
    {
        List<string> entries = new List<string>();
        for (int i = 0; i < m_stage.Count; i++)
        {
            RoDMission mission = m_stage[i];
            MissionDataCounter counter = mission.m_counter;
            entries.Add(mission._missionID + "," + counter.CountGoal + "," + counter.RewardGold + ","
                + counter.CountNum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + (int)mission.m_state);
        }
        PlayerPrefsX.SetString(kKeyStage, string.Join(";", entries.ToArray()));
        PlayerPrefsX.Save();
    }

    void LoadStage()
    {
        m_stage.Clear();
        string saved = PlayerPrefsX.GetString(kKeyStage, string.Empty);
        if (string.IsNullOrEmpty(saved))
        {
            return;
        }
        foreach (string entry in saved.Split(';'))
        {
            string[] fields = entry.Split(',');
            if (fields.Length != 5)
            {
                continue;
            }
            MissionInfo info = FindMission(int.Parse(fields[0]));
            if (info == null)
            {
                continue;
            }
            MissionDataCounter counter = new MissionDataCounter(info, int.Parse(fields[1]), int.Parse(fields[2]));
            counter.CountNum = float.Parse(fields[3], System.Globalization.CultureInfo.InvariantCulture);
            m_stage.Add(new RoDMission(info, counter, (MISSION_STATE)int.Parse(fields[4])));
        }
    }

    // cooldowns count down by the days gone since the last count
    void UpdateCooldownDays()
    {
        DateTime today = DateTime.Today;
        string saved = PlayerPrefsX.GetString(kKeyCooldownDay, string.Empty);
        PlayerPrefsX.SetString(kKeyCooldownDay, today.ToString("yyyyMMdd"));

        DateTime lastDay;
        if (!DateTime.TryParseExact(saved, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out lastDay))
        {
            return;
        }
        int days = (int)(today - lastDay).TotalDays;
        if (days <= 0)
        {
            return;
        }
        for (int i = 0; i < m_missions.Count; i++)
        {
            MissionInfo info = m_missions[i];
            if (info.m_cooldownNum > 0)
            {
                info.AddCooldownPeriod(days);
                PlayerPrefsX.SetInt(kKeyCooldown + info.m_id, info.m_cooldownNum);
            }
        }
    }
}
