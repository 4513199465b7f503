/*
 * Turns running counts into achievements that are each reached once. Prize and revive calls first
 * add to a saved per-kind count. Check then compares that kind's count with every goal in the
 * table and marks each goal that is newly met. Rooms entered are never added here; that count is
 * only read. A saved flag per achievement keeps its analytics event and log line from repeating.
 */
using UnityEngine;

// Achievements: each is reached when its count gets to its goal. Rooms entered in one run come from
// the single-run record GameController keeps (data_enter_rooms_single); prize boxes opened and
// revives are counted here. Counts and reached achievements are kept in PlayerPrefsX.
public class AchievementManager : Singleton<AchievementManager>
{
    enum eKind
    {
        ENTERED_ROOMS,
        OPEN_PRIZE,
        REVIVE,
    }

    struct Achievement
    {
        public string id;
        public eKind kind;
        public int goal;

        public Achievement(string id, eKind kind, int goal)
        {
            this.id = id;
            this.kind = kind;
            this.goal = goal;
        }
    }

    static readonly Achievement[] kAchievements =
    {
        new Achievement("EnterRooms_5", eKind.ENTERED_ROOMS, 5),
        new Achievement("EnterRooms_10", eKind.ENTERED_ROOMS, 10),
        new Achievement("EnterRooms_20", eKind.ENTERED_ROOMS, 20),
        new Achievement("EnterRooms_50", eKind.ENTERED_ROOMS, 50),
        new Achievement("OpenPrize_1", eKind.OPEN_PRIZE, 1),
        new Achievement("OpenPrize_10", eKind.OPEN_PRIZE, 10),
        new Achievement("OpenPrize_50", eKind.OPEN_PRIZE, 50),
        new Achievement("Revive_1", eKind.REVIVE, 1),
        new Achievement("Revive_10", eKind.REVIVE, 10),
        new Achievement("Revive_50", eKind.REVIVE, 50),
    };

    /// <summary>
    /// Count keys end in the kind's enum name, as in "Achievement_Count_REVIVE". Reached keys end
    /// in the achievement id, as in "Achievement_Revive_10".
    /// </summary>
    const string kKeyCount = "Achievement_Count_";
    const string kKeyReached = "Achievement_";

    private AchievementManager()
    {
    }

    // at the start of the game: whatever the saved counts already reach
    public void Init()
    {
        CheckEnteredRooms();
        Check(eKind.OPEN_PRIZE);
        Check(eKind.REVIVE);
    }

    public void CheckEnteredRooms()
    {
        Check(eKind.ENTERED_ROOMS);
    }

    public void CheckOpenPrize(int count)
    {
        AddCount(eKind.OPEN_PRIZE, count);
        Check(eKind.OPEN_PRIZE);
    }

    public void CheckRevive(int count)
    {
        AddCount(eKind.REVIVE, count);
        Check(eKind.REVIVE);
    }

    void AddCount(eKind kind, int count)
    {
        // Reads the count, adds to it and writes it back, then saves at once. A negative count
        // lowers the stored total, but flags that are already set stay set.
        PlayerPrefsX.SetInt(kKeyCount + kind, GetCount(kind) + count);
        PlayerPrefsX.Save();
    }

    int GetCount(eKind kind)
    {
        // This kind has no count of its own. Its value is the single-run room record stored under
        // this key.
        if (kind == eKind.ENTERED_ROOMS)
        {
            return PlayerPrefsX.GetInt("data_enter_rooms_single", 0);
        }
        return PlayerPrefsX.GetInt(kKeyCount + kind, 0);
    }

    void Check(eKind kind)
    {
        int count = GetCount(kind);
        for (int i = 0; i < kAchievements.Length; i++)
        {
            Achievement achievement = kAchievements[i];
            // Example: CheckOpenPrize(2) on a saved count of 9 makes it 11. OpenPrize_1 and
            // OpenPrize_10 pass this test, and OpenPrize_50 (goal 50) is skipped.
            if (achievement.kind != kind || count < achievement.goal)
            {
                continue;
            }
            // The saved flag makes each achievement fire only once across sessions, even as later
            // calls keep meeting its goal.
            if (PlayerPrefsX.GetBool(kKeyReached + achievement.id, false))
            {
                continue;
            }
            PlayerPrefsX.SetBool(kKeyReached + achievement.id, true);
            PlayerPrefsX.Save();
            StatisticsAnalytics.CustomEvent("Achievement_" + achievement.id);
            Debug.Log("Achievement reached: " + achievement.id);
        }
    }
}
