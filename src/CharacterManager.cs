/*
 * Builds the character and skill data from two static tables and keeps each character's saved
 * progress: unlocked flag, level and skin, death count, and a rest period after a death. It also
 * keeps the selected character and a free wake-up flag. The private constructor turns SKILL_TABLE
 * into per-level attribute dictionaries, then makes a CharacterInfo for each CHARACTER_TABLE row,
 * loads its saved values and indexes it by character index. Each change writes its key to
 * PlayerPrefsX at once, and the manager-level methods then call PlayerPrefsX.Save. A CoolDownTimer
 * object ticks every character once a second, but the time left is worked out from a stored clock
 * time, so a rest keeps running while the game is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character table and the player's characters: unlocked, selected, level and skin, cooldown after
/// a death and the free wake-up. State is kept in PlayerPrefsX under the keys the cloud restore writes
/// (UserData.UpdateUserData).
/// </summary>
public class CharacterManager : Singleton<CharacterManager>
{
    #region Keys

    /// <summary>
    /// Keys without {0} get the character index appended, those with {0} are filled by
    /// string.Format, and KEY_SELECTED and KEY_FREE_REGEN are single global keys.
    /// </summary>
    const string KEY_OWNED = "CurrentOwnedCharacter_";
    const string KEY_LEVEL = "CharacterIndex_{0}_Level_";
    const string KEY_DEATHS = "NumberDeaths";
    const string KEY_SKIN = "CharacterSelectedSkin_";
    const string KEY_COLDDOWN_REMAINING = "CharacterIndex_{0}_ColdDowmRemaining";
    const string KEY_COLDDOWN_LASTTIME = "CharacterIndex_{0}_ColdDowmLastTime";
    const string KEY_SELECTED = "SelectedCharacter";
    const string KEY_FREE_REGEN = "CharacterFreeRegen";

    #endregion

    /// <summary>
    /// Levels run from 1 to MAX_LEVEL. Per-level arrays such as skill values and skin icons have
    /// this many entries, and each level brings one skin.
    /// </summary>
    public const int MAX_LEVEL = 3;
    const string RESOURCE_PATH_PREFIX = "Characters/";

    #region Table

    // index, name (also the prefab's), rarity, skill id, unlocked at start, rare room (0: none)
    static readonly object[][] CHARACTER_TABLE = new object[][]
    {
        new object[] { 101, "Proto",        1, 0,  true,  0 },
        new object[] { 102, "Sprinter",     1, 4,  false, 0 },
        new object[] { 103, "Hopper",       1, 2,  false, 0 },
        new object[] { 104, "Coiny",        1, 7,  false, 0 },
        new object[] { 105, "Guardian",     1, 1,  false, 0 },
        new object[] { 106, "Turbit",       2, 5,  false, 0 },
        new object[] { 107, "Proton",       1, 24, true,  0 },
        new object[] { 108, "Flower",       2, 8,  false, 0 },
        new object[] { 109, "Stone",        2, 6,  false, 0 },
        new object[] { 110, "Cutter",       3, 9,  false, 0 },
        new object[] { 111, "Duster",       3, 10, false, 11 },
        new object[] { 112, "Moose",        2, 15, false, 0 },
        new object[] { 113, "BirdNana",     3, 13, false, 0 },
        new object[] { 114, "IceQueen",     3, 14, false, 0 },
        new object[] { 115, "Matchstick",   2, 20, false, 0 },
        new object[] { 116, "OctopusBaby",  3, 21, false, 0 },
        new object[] { 117, "Cactus",       2, 22, false, 0 },
        new object[] { 118, "Fisher",       2, 25, false, 0 },
        new object[] { 119, "Shroom",       2, 26, false, 0 },
        new object[] { 120, "Magnet",       2, 23, false, 0 },
        new object[] { 127, "Monkey",       1, 3,  false, 0 },
        new object[] { 128, "HunFung",      3, 11, false, 9 },
        new object[] { 150, "QiXi",         3, 16, false, 0 },
        new object[] { 151, "Ghosty",       3, 12, false, 9 },
        new object[] { 155, "Gifty",        3, 17, false, 0 },
        new object[] { 158, "Santa",        3, 16, false, 0 },
        new object[] { 159, "Elf",          3, 18, false, 0 },
        new object[] { 121, "Beekeeper",    2, 27, false, 0 },
        new object[] { 122, "Minter",       2, 28, false, 0 },
        new object[] { 123, "Dreamer",      1, 29, false, 0 },
        new object[] { 124, "Keyholder",    1, 30, false, 0 },
        new object[] { 125, "Robo",         2, 31, false, 0 },
        new object[] { 126, "Midas",        3, 32, false, 0 },
        new object[] { 129, "Flapper",      1, 33, false, 0 },
        new object[] { 130, "Phoenix",      2, 34, false, 0 },
        new object[] { 131, "Bouncer",      1, 35, false, 0 },
        new object[] { 132, "Daredevil",    1, 36, false, 0 },
        new object[] { 133, "Static",       1, 37, false, 0 },
        new object[] { 134, "Sparkler",     1, 38, false, 0 },
        new object[] { 135, "Scatter",      2, 39, false, 0 },
        new object[] { 136, "Oldtimer",     1, 40, false, 0 },
        new object[] { 137, "Grayling",     1, 41, false, 0 },
        new object[] { 138, "Shouter",      1, 42, false, 0 },
        new object[] { 139, "Trickster",    3, 43, false, 0 },
        new object[] { 140, "Sailor",       2, 44, false, 0 },
        new object[] { 141, "Glutton",      3, 45, false, 0 },
        new object[] { 142, "Dasher",       3, 46, false, 0 },
        new object[] { 143, "Shrinker",     2, 47, false, 0 },
        new object[] { 144, "Slimer",       2, 19, false, 0 },
    };

    // skill id, attribute key, value at level 1..MAX_LEVEL (a skill may have several rows, or one with
    // no attribute); its component
    static readonly object[][] SKILL_TABLE = new object[][]
    {
        new object[] { 1,  "RoomCount",        new float[] { 1f, 2f, 3f } }, // SkillShield
        new object[] { 2,  "Count",            new float[] { 1f, 1f, 2f } }, // SkillAgainJump
        new object[] { 3,  "Count",            new float[] { 1f, 2f, 3f } }, // SkillEscapeChaser
        new object[] { 4,  "Ratio",            new float[] { 0.1f, 0.15f, 0.2f } }, // SkillSpeedUp
        new object[] { 5,  "NumberRange",      new float[] { 1f, 2f, 3f } }, // SkillShell
        new object[] { 6,  "NumberRange",      new float[] { 1f, 2f, 3f } }, // SkillStoneSkin
        new object[] { 7,  "Ratio",            new float[] { 2f, 2f, 3f } }, // SkillDoubleCoin
        new object[] { 8,  "Ratio",            new float[] { 0.1f, 0.2f, 0.3f } }, // SkillDropGift
        new object[] { 9,  "RatioRevive",      new float[] { 1f, 1f, 1f } }, // SkillRevive
        new object[] { 9,  "RatioExtraRevive", new float[] { 0f, 0.1f, 0.2f } }, // SkillRevive
        new object[] { 10, "NumberRange",      new float[] { 1f, 2f, 3f } }, // SkillEatDust
        new object[] { 11, "NumberRange",      new float[] { 2f, 3f, 4f } }, // SkillRepelGhost
        new object[] { 11, "BonusScore",       new float[] { 1f, 2f, 3f } }, // SkillRepelGhost
        new object[] { 12, "Count",            new float[] { 10f, 8f, 6f } }, // SkillGhostForm
        new object[] { 13, "RatioRevive",      new float[] { 0.5f, 0.6f, 0.7f } }, // SkillBirdNana
        new object[] { 13, "RatioExtraRevive", new float[] { 0f, 0.1f, 0.2f } }, // SkillBirdNana
        new object[] { 14, "NumberRange",      new float[] { 3f, 3f, 2f } }, // SkillIceQueen
        new object[] { 14, "NumberRoom",       new float[] { 1f, 2f, 3f } }, // SkillIceQueen
        new object[] { 15, "NumberRange",      new float[] { 2f, 3f, 4f } }, // SkillMoose
        new object[] { 16, "RatioPresent",     new float[] { 0.2f, 0.3f, 0.4f } }, // SkillEnemyChangePresent
        new object[] { 17, "NumberRange",      new float[] { 3f, 3f, 3f } }, // SkillCNYDog
        new object[] { 17, "BonusScore",       new float[] { 1f, 2f, 3f } }, // SkillCNYDog
        new object[] { 18, "Count",            new float[] { 1f, 2f, 3f } }, // SkillHoleUp
        new object[] { 19, "NumberRange",      new float[] { 2f, 3f, 4f } }, // SkillRepelSlime
        new object[] { 19, "Distance",         new float[] { 2f, 3f, 4f } }, // SkillRepelSlime
        new object[] { 20, "NumberRange",      new float[] { 1f, 2f, 3f } }, // SkillEatFire
        new object[] { 21, "Count",            new float[] { 1f, 1f, 2f } }, // SkillBirthKid, SkillKid
        new object[] { 22, "Count",            new float[] { 1f, 1f, 2f } }, // SkillCactus
        new object[] { 23, "Ratio",            new float[] { 0.3f, 0.5f, 0.7f } }, // SkillImproveCoin
        new object[] { 24, "BonusScore",       new float[] { 1f, 2f, 3f } }, // SkillScoreMultiple
        new object[] { 25, "NumberRange",      new float[] { 3f, 4f, 5f } }, // SkillEatFish
        new object[] { 26, "NumberRange",      new float[] { 1f, 2f, 3f } }, // SkillShroom
        new object[] { 27, "NumberRange",      new float[] { 1f, 2f, 3f } }, // SkillBefriendBee
        new object[] { 28, null,               null }, // SkillCreateCoin with its Launcher
        new object[] { 29, null,               null }, // SkillDreamland
        new object[] { 30, null,               null }, // SkillDropKey
        new object[] { 31, "NumberRange",      new float[] { 1f, 2f, 3f } }, // SkillEatRobot
        new object[] { 32, null,               null }, // SkillEnemyChangeCoin
        new object[] { 33, null,               null }, // SkillFlapBonus
        new object[] { 34, null,               null }, // SkillFreeRegen
        new object[] { 35, null,               null }, // SkillJumpBonus
        new object[] { 36, null,               null }, // SkillNoEasy
        new object[] { 37, null,               null }, // SkillNoiseEffect
        new object[] { 38, null,               null }, // SkillPlayFireworks
        new object[] { 39, null,               null }, // SkillScatterCoin
        new object[] { 40, null,               null }, // SkillSepiaToneEffect
        new object[] { 41, null,               null }, // SkillSetGray
        new object[] { 42, null,               null }, // SkillShout
        new object[] { 43, null,               null }, // Skill72ChangeFake
        new object[] { 44, "NumberRange",      new float[] { 1f, 2f, 3f } }, // SkillBoat
        new object[] { 45, "NumberRange",      new float[] { 1f, 2f, 3f } }, // SkillEatKiller
        new object[] { 46, null,               null }, // SkillGodMode
        new object[] { 47, null,               null }, // SkillScaleEnemy
    };

    // per rarity 1..3: bonus score percent per level, seconds of cooldown, coins to wake up
    static readonly float[] BONUS_PER_LEVEL = { 5f, 10f, 15f };
    /// <summary>
    /// Indexed by rarity minus one, so rarity must be 1, 2 or 3. A rarity 2 character rests 600
    /// seconds and costs 200 coins to wake up.
    /// </summary>
    static readonly float[] COLDDOWN_TIME = { 300f, 600f, 900f };
    static readonly int[] REVIVE_COST = { 100, 200, 300 };

    #endregion

    #region Nested types

    /// <summary>
    /// One skill's attributes per level. The constructor adds MAX_LEVEL entries before filling
    /// them, so entry 0 is level 1.
    /// </summary>
    public class CharacterSkill
    {
        public class SkillLevel
        {
            /// <summary>
            /// Attribute key to value at that level. It stays empty for skills whose table row has
            /// no attribute.
            /// </summary>
            public Dictionary<string, float> m_skillAttributes = new Dictionary<string, float>();
        }

        public List<SkillLevel> m_levels = new List<SkillLevel>();

        public SkillLevel GetLevel(int level)
        {
            // Clamps to the levels present: with three levels, level 0 reads level 1 and level 5
            // reads level 3.
            return m_levels[Mathf.Clamp(level, 1, m_levels.Count) - 1];
        }
    }

    /// <summary>
    /// One table character together with its saved progress. The constructor fills the table
    /// values, then Load overwrites the state from PlayerPrefsX.
    /// </summary>
    public class CharacterInfo
    {
        public delegate void CoolDownDelegate(float remainingTime);

        public int m_index;
        public string m_name;
        public string m_prefabName;
        public string m_uiTexture;
        public int m_skillId;
        public int m_level = 1;
        public bool m_isUnlocked;
        public bool m_isInitUnlocked;
        public int m_totalDeaths;
        /// <summary>
        /// Kept within 0..m_level-1 by Load and by the SelectedSkinIndex setter.
        /// </summary>
        public int _selectedSkinIdx;
        public int m_reviveCost;
        public float m_coldDownTime;
        /// <summary>
        /// While false, GetColdDownRemainingTime returns 0 whatever m_coldDownRemainingTime holds.
        /// </summary>
        public bool m_isColdDown;
        /// <summary>Seconds left at m_coldDownLastTime.</summary>
        public float m_coldDownRemainingTime;
        /// <summary>
        /// The moment m_coldDownRemainingTime was last set. If no saved time parses in Load, it
        /// keeps the construction time, so the stored remaining seconds count from load.
        /// </summary>
        public DateTime m_coldDownLastTime = DateTime.Now;
        protected int m_rarity = 1;
        /// <summary>
        /// One icon name per level, built in the constructor as name + "_skin" + level index.
        /// </summary>
        protected string[] m_skinIcons;

        /// <summary>
        /// OnCoolDownUpdate gets the seconds left on each tick while resting; OnCoolDownEnd fires
        /// when a rest is cleared.
        /// </summary>
        public event CoolDownDelegate OnCoolDownUpdate;
        public event System.Action OnCoolDownEnd;

        public int RarityLevel
        {
            get { return m_rarity; }
        }

        public string[] SkinIcons
        {
            get { return m_skinIcons; }
        }

        public int SelectedSkinIndex
        {
            get { return _selectedSkinIdx; }
            set
            {
                // Example: at level 2 a value of 2 becomes 1. The index is saved as a one-element
                // int array, the form Load reads back.
                _selectedSkinIdx = Mathf.Clamp(value, 0, m_level - 1);
                PlayerPrefsX.SetIntArray(KEY_SKIN + m_index, new int[] { _selectedSkinIdx });
            }
        }

        /// <summary>The skill level follows the character level.</summary>
        public int SkillLevel
        {
            get { return m_level; }
        }

        /// <summary>
        /// rarity must be 1..3 because it indexes the rarity arrays. The prefab and UI texture
        /// names both come from the table name.
        /// </summary>
        public CharacterInfo(int index, string name, int rarity, int skillId, bool initUnlocked)
        {
            m_index = index;
            m_name = name;
            m_prefabName = name;
            m_uiTexture = "UI/Characters/" + name;
            m_rarity = rarity;
            m_skillId = skillId;
            m_isInitUnlocked = initUnlocked;
            m_coldDownTime = COLDDOWN_TIME[rarity - 1];
            m_reviveCost = REVIVE_COST[rarity - 1];
            m_skinIcons = new string[MAX_LEVEL];
            for (int i = 0; i < MAX_LEVEL; ++i)
            {
                m_skinIcons[i] = name + "_skin" + i;
            }
        }

        public void Load()
        {
            // A character with no saved key falls back to the table's initial unlock flag.
            m_isUnlocked = PlayerPrefsX.GetInt(KEY_OWNED + m_index, m_isInitUnlocked ? 1 : 0) == 1;
            // A saved level outside 1..MAX_LEVEL is pulled back into range; no key gives level 1.
            m_level = Mathf.Clamp(PlayerPrefsX.GetInt(string.Format(KEY_LEVEL, m_index), 1), 1, MAX_LEVEL);
            m_totalDeaths = PlayerPrefsX.GetInt(KEY_DEATHS + m_index, 0);
            int[] skins = PlayerPrefsX.GetIntArray(KEY_SKIN + m_index);
            // A missing or empty skin array gives skin 0; otherwise the first entry is clamped to
            // the loaded level.
            _selectedSkinIdx = (skins != null && skins.Length > 0) ? Mathf.Clamp(skins[0], 0, m_level - 1) : 0;

            m_coldDownRemainingTime = PlayerPrefsX.GetFloat(string.Format(KEY_COLDDOWN_REMAINING, m_index), 0f);
            DateTime lastTime;
            // The string comes from SaveColdDown's DateTime.ToString. A value that does not parse
            // leaves m_coldDownLastTime unchanged.
            if (DateTime.TryParse(PlayerPrefsX.GetString(string.Format(KEY_COLDDOWN_LASTTIME, m_index), string.Empty), out lastTime))
            {
                m_coldDownLastTime = lastTime;
            }
            m_isColdDown = m_coldDownRemainingTime > 0f;
            // A rest that ran out while the game was closed is cleared here on load, which also
            // resets the saved keys.
            if (m_isColdDown && GetColdDownRemainingTime() <= 0f)
            {
                ClearColdDown();
            }
        }

        public string GetCharName()
        {
            return m_name;
        }

        /// <summary>Extra score in percent given at the end of a run.</summary>
        public float GetBonusNumber()
        {
            // Example: rarity 3 at level 2 gives 15 × 2 = 30 percent.
            return BONUS_PER_LEVEL[m_rarity - 1] * m_level;
        }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(m_prefabName);
        }

        public bool IsMaxLevel()
        {
            return m_level >= MAX_LEVEL;
        }

        public bool IsColdDown()
        {
            return m_isColdDown;
        }

        public float GetColdDownRemainingTime()
        {
            if (!m_isColdDown)
            {
                return 0f;
            }
            // Example: a rarity 2 death stores 600 seconds; 250 seconds later this returns 350.
            // Past the end it returns 0 rather than a negative value.
            float passed = (float)(DateTime.Now - m_coldDownLastTime).TotalSeconds;
            return Mathf.Max(0f, m_coldDownRemainingTime - passed);
        }

        public void ColdDown()
        {
            m_isColdDown = true;
            // Every death starts a full rest for the rarity, replacing any rest still running.
            m_coldDownRemainingTime = m_coldDownTime;
            m_coldDownLastTime = DateTime.Now;
            // The death count is raised only here and saved with its own key.
            m_totalDeaths++;
            PlayerPrefsX.SetInt(KEY_DEATHS + m_index, m_totalDeaths);
            SaveColdDown();
        }

        public void ClearColdDown()
        {
            // Remembered so OnCoolDownEnd fires only when a rest actually ends, not on a clear of
            // a character that was not resting.
            bool wasColdDown = m_isColdDown;
            m_isColdDown = false;
            m_coldDownRemainingTime = 0f;
            // Restamping the time with zero seconds left leaves a saved state that Load reads as
            // not resting.
            m_coldDownLastTime = DateTime.Now;
            SaveColdDown();
            if (wasColdDown && OnCoolDownEnd != null)
            {
                OnCoolDownEnd();
            }
        }

        /// <summary>Called each second by the cooldown timer while cooling down.</summary>
        public void UpdateColdDown()
        {
            if (!m_isColdDown)
            {
                return;
            }
            // Recomputed from the clock on each tick, so a tick that comes late does not change
            // the result.
            float remaining = GetColdDownRemainingTime();
            if (remaining <= 0f)
            {
                ClearColdDown();
                return;
            }
            if (OnCoolDownUpdate != null)
            {
                OnCoolDownUpdate(remaining);
            }
        }

        void SaveColdDown()
        {
            PlayerPrefsX.SetFloat(string.Format(KEY_COLDDOWN_REMAINING, m_index), m_coldDownRemainingTime);
            PlayerPrefsX.SetString(string.Format(KEY_COLDDOWN_LASTTIME, m_index), m_coldDownLastTime.ToString());
        }

        public void SetUnlocked(bool unlocked)
        {
            m_isUnlocked = unlocked;
            // Writes the key but does not flush it; the manager methods call PlayerPrefsX.Save
            // afterwards.
            PlayerPrefsX.SetInt(KEY_OWNED + m_index, unlocked ? 1 : 0);
        }

        /// <summary>One level up; each level brings its skin, which becomes the selected one.</summary>
        public bool LevelUp()
        {
            if (IsMaxLevel())
            {
                return false;
            }
            // Example: level 1 becomes 2 and the selected skin becomes index 1, the new skin. At
            // MAX_LEVEL nothing changes and false is returned.
            m_level++;
            PlayerPrefsX.SetInt(string.Format(KEY_LEVEL, m_index), m_level);
            SelectedSkinIndex = m_level - 1;
            return true;
        }
    }

    /// <summary>Ticks the cooldowns once a second of real time.</summary>
    public class CoolDownTimer : MonoBehaviour
    {
        float m_timer;

        void Update()
        {
            // Unscaled time keeps the ticks going while Time.timeScale is 0. Resetting to 0 drops
            // the overshoot, which is harmless because each tick reads the clock.
            m_timer += Time.unscaledDeltaTime;
            if (m_timer < 1f)
            {
                return;
            }
            m_timer = 0f;
            // A nested class may call the manager's private UpdateColdDown.
            Singleton<CharacterManager>.Instance().UpdateColdDown();
        }
    }

    #endregion

    /// <summary>
    /// Character index to rare room number, filled only from rows whose last column is above 0. For
    /// example, 111 maps to 11.
    /// </summary>
    public Hashtable raresList;

    /// <summary>
    /// Table order is kept in the list; the map gives lookup by character index.
    /// </summary>
    List<CharacterInfo> m_characters = new List<CharacterInfo>();
    Dictionary<int, CharacterInfo> m_characterMap = new Dictionary<int, CharacterInfo>();
    Dictionary<int, CharacterSkill> m_skills = new Dictionary<int, CharacterSkill>();
    int m_selectedCharacter;
    bool m_freeRegen;
    CoolDownTimer m_timer;

    /// <summary>Last character chosen by the player, or 0 when it is locked.</summary>
    public static int LastSelectedCharIndex
    {
        // Returns 0 when the saved selection is unknown or no longer unlocked.
        get
        {
            CharacterManager manager = Singleton<CharacterManager>.Instance();
            CharacterInfo info = manager.GetCharacterInfo(manager.m_selectedCharacter);
            if (info == null || !info.m_isUnlocked)
            {
                return 0;
            }
            return info.m_index;
        }
    }

    public bool FreeRegen
    {
        get { return m_freeRegen; }
    }

    private CharacterManager()
    {
        // Rows with the same skill id merge into one CharacterSkill. For example, skill 9's two
        // rows give each level both RatioRevive and RatioExtraRevive, and at level 2 these are 1
        // and 0.1.
        foreach (object[] row in SKILL_TABLE)
        {
            int skillId = (int)row[0];
            CharacterSkill skill;
            if (!m_skills.TryGetValue(skillId, out skill))
            {
                skill = new CharacterSkill();
                for (int i = 0; i < MAX_LEVEL; ++i)
                {
                    skill.m_levels.Add(new CharacterSkill.SkillLevel());
                }
                m_skills.Add(skillId, skill);
            }
            float[] values = (float[])row[2];
            // Rows with null values add nothing, so their skill exists with empty dictionaries at
            // every level.
            for (int i = 0; values != null && i < MAX_LEVEL; ++i)
            {
                skill.m_levels[i].m_skillAttributes[(string)row[1]] = values[i];
            }
        }

        raresList = new Hashtable();
        foreach (object[] row in CHARACTER_TABLE)
        {
            // Each character reads its saved state here, before the selection below is read.
            CharacterInfo info = new CharacterInfo((int)row[0], (string)row[1], (int)row[2], (int)row[3], (bool)row[4]);
            info.Load();
            m_characters.Add(info);
            // Dictionary.Add and Hashtable.Add throw on a repeated key, so character indexes in
            // the table must be unique.
            m_characterMap.Add(info.m_index, info);
            if ((int)row[5] > 0)
            {
                raresList.Add(info.m_index, (int)row[5]);
            }
        }

        // With no saved selection, the first table row's character is selected.
        m_selectedCharacter = PlayerPrefsX.GetInt(KEY_SELECTED, m_characters[0].m_index);
        m_freeRegen = PlayerPrefsX.GetBool(KEY_FREE_REGEN, false);
        StartTimer();
    }

    void StartTimer()
    {
        // Unity makes a destroyed component compare equal to null, so a timer whose object was
        // destroyed is created again here.
        if (m_timer == null)
        {
            GameObject go = new GameObject("CharacterCoolDownTimer");
            m_timer = go.AddComponent<CoolDownTimer>();
        }
    }

    void UpdateColdDown()
    {
        // Runs for every character; characters that are not resting return at once.
        for (int i = 0; i < m_characters.Count; ++i)
        {
            m_characters[i].UpdateColdDown();
        }
    }

    public string GetCharacterResourcePathPrefix()
    {
        return RESOURCE_PATH_PREFIX;
    }

    /// <summary>The table's characters before any saved data: the character prefabs are built from them.</summary>
    public static List<CharacterInfo> GetTableCharacters()
    {
        // Builds fresh objects that have not run Load, so they carry table values and default
        // state, apart from the manager's own list.
        return new List<object[]>(CHARACTER_TABLE).ConvertAll(row => new CharacterInfo((int)row[0], (string)row[1], (int)row[2], (int)row[3], (bool)row[4]));
    }

    public List<CharacterInfo> GetCharacterList()
    {
        // Returns the manager's own list, not a copy.
        return m_characters;
    }

    public CharacterInfo GetCharacterInfo(int characterIndex)
    {
        CharacterInfo info;
        // Returns null for an index not in the table.
        m_characterMap.TryGetValue(characterIndex, out info);
        return info;
    }

    public CharacterSkill.SkillLevel GetSkillLevelInfo(int index, int skillLevel)
    {
        CharacterInfo info = GetCharacterInfo(index);
        if (info == null)
        {
            return null;
        }
        CharacterSkill skill;
        if (!m_skills.TryGetValue(info.m_skillId, out skill))
        {
            return null;
        }
        // Looks the skill up through the character's skill id, then clamps the level as in
        // GetLevel. Returns null for an unknown character or skill.
        return skill.GetLevel(skillLevel);
    }

    public List<CharacterInfo> GetCharactersWithRarity(int level)
    {
        return m_characters.FindAll(c => c.RarityLevel == level);
    }

    #region Unlock

    public int GetCount()
    {
        return m_characters.Count;
    }

    public List<CharacterInfo> GetUnlockCharacterList()
    {
        // Builds a new list on each call, as do the counts and index lists built from it.
        return m_characters.FindAll(c => c.m_isUnlocked);
    }

    public List<int> GetUnlockedIndexes()
    {
        return GetUnlockCharacterList().ConvertAll(c => c.m_index);
    }

    public int GetUnlockedCount()
    {
        return GetUnlockCharacterList().Count;
    }

    public bool IsUnlocked(int index)
    {
        CharacterInfo info = GetCharacterInfo(index);
        return info != null && info.m_isUnlocked;
    }

    public bool IsInitUnlocked(int index)
    {
        CharacterInfo info = GetCharacterInfo(index);
        return info != null && info.m_isInitUnlocked;
    }

    public bool IsAllUnlocked()
    {
        return GetUnlockedCount() == GetCount();
    }

    public void Unlock(int index)
    {
        CharacterInfo info = GetCharacterInfo(index);
        if (info != null)
        {
            info.SetUnlocked(true);
            // Flushes the unlocked key written by SetUnlocked.
            PlayerPrefsX.Save();
        }
    }

    /// <summary>Characters unlocked at the start cannot be locked.</summary>
    public void Lock(int index)
    {
        CharacterInfo info = GetCharacterInfo(index);
        // Unknown characters and initially unlocked ones are left as they are.
        if (info == null || info.m_isInitUnlocked)
        {
            return;
        }
        info.SetUnlocked(false);
        if (m_selectedCharacter == index)
        {
            // Runs after the lock so the locked character cannot be picked again.
            SetSelectedCharacter(GetRandomAvailableCharacter().m_index);
        }
        PlayerPrefsX.Save();
    }

    public void UnlockAll()
    {
        foreach (CharacterInfo info in m_characters)
        {
            info.SetUnlocked(true);
        }
        PlayerPrefsX.Save();
    }

    public void LockAll()
    {
        foreach (CharacterInfo info in m_characters)
        {
            // Initially unlocked characters keep their current saved state.
            if (!info.m_isInitUnlocked)
            {
                info.SetUnlocked(false);
            }
        }
        // A new pick is made only when the current selection is no longer unlocked.
        if (!IsUnlocked(m_selectedCharacter))
        {
            SetSelectedCharacter(GetRandomAvailableCharacter().m_index);
        }
        PlayerPrefsX.Save();
    }

    #endregion

    #region Selection

    public int GetSelectedCharacter()
    {
        return m_selectedCharacter;
    }

    public void SetSelectedCharacter(int index)
    {
        // An index not in the table is ignored, and the selection and its key stay as they were.
        if (GetCharacterInfo(index) == null)
        {
            return;
        }
        m_selectedCharacter = index;
        PlayerPrefsX.SetInt(KEY_SELECTED, index);
        PlayerPrefsX.Save();
    }

    /// <summary>
    /// A random unlocked character that is not cooling down; if every one is resting, the one with the
    /// shortest rest left.
    /// </summary>
    public CharacterInfo GetRandomAvailableCharacter()
    {
        List<CharacterInfo> unlocked = GetUnlockCharacterList();
        List<CharacterInfo> available = unlocked.FindAll(c => !c.IsColdDown());
        if (available.Count > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so any list element can
            // be picked.
            return available[UnityEngine.Random.Range(0, available.Count)];
        }
        if (unlocked.Count == 0)
        {
            // With nothing unlocked, the first table row is returned.
            return m_characters[0];
        }
        CharacterInfo best = unlocked[0];
        foreach (CharacterInfo info in unlocked)
        {
            // Example: if A has 120 seconds left and B has 30, B is returned. On a tie, the
            // earlier one in table order stays.
            if (info.GetColdDownRemainingTime() < best.GetColdDownRemainingTime())
            {
                best = info;
            }
        }
        return best;
    }

    #endregion

    #region Level and skin

    /// <summary>Raises the level, which brings the next skin. False at max level.</summary>
    public bool LevelUp(int index)
    {
        CharacterInfo info = GetCharacterInfo(index);
        // False for an unknown character or one already at MAX_LEVEL; nothing is saved then.
        if (info == null || !info.LevelUp())
        {
            return false;
        }
        PlayerPrefsX.Save();
        return true;
    }

    /// <summary>A reward of one more skin for a character the player already has.</summary>
    public void UnlockOneSkins(int index)
    {
        // At MAX_LEVEL this does nothing.
        LevelUp(index);
    }

    #endregion

    #region Cooldown

    /// <summary>The character rests after a death.</summary>
    public void ColdDown(int index)
    {
        CharacterInfo info = GetCharacterInfo(index);
        if (info == null)
        {
            return;
        }
        info.ColdDown();
        PlayerPrefsX.Save();
        // Makes sure a ticking timer exists so the new rest gets updates.
        StartTimer();
    }

    /// <summary>The next wake-up is free (SkillFreeRegen on a death).</summary>
    public void SetFreeRegen()
    {
        // Written and flushed at once, so the free wake-up survives a restart.
        m_freeRegen = true;
        PlayerPrefsX.SetBool(KEY_FREE_REGEN, true);
        PlayerPrefsX.Save();
    }

    public void UseFreeRegen()
    {
        // Clears the flag the same way SetFreeRegen sets it.
        m_freeRegen = false;
        PlayerPrefsX.SetBool(KEY_FREE_REGEN, false);
        PlayerPrefsX.Save();
    }

    #endregion
}
