/*
 * When hazards load, fists are chosen by difficulty. Each smasher gets the level, a random prefab
 * from the chosen pool and its index. Smashers start working when the character enters the action
 * zone and stop on exit. Reset destroys their fists before the base reset.
 */
using UnityEngine;

// 拳击台 ("Boxing Brim"): smashers swing fists chosen by difficulty; run under them.
public class BoxingRing : RoomBase
{
    [SerializeField]
    private GameObject[] m_fistPrefabsEasy;
    [SerializeField]
    private GameObject[] m_fistPrefabsMedium;
    [SerializeField]
    private GameObject[] m_fistPrefabsHard;

    private Smasher[] m_smashers;

    private Smasher[] Smashers
    {
        get
        {
            if (m_smashers == null)
            {
                // Gathered once, inactive smashers included, and reused after that, so later
                // changes to the children are not seen.
                m_smashers = GetComponentsInChildren<Smasher>(true);
            }
            return m_smashers;
        }
    }

    protected override void LoadHazards(Difficulty difficulty)
    {
        // The level comes from GetDifficulty and picks the pool. Hard is used only for HARD with a
        // nonempty hard pool. Medium is used for any level other than EASY with a nonempty medium
        // pool. Otherwise easy is used. Example: HARD with an empty hard pool and two medium
        // prefabs uses medium.
        eDifficulty level = GetDifficulty();
        GameObject[] prefabs = m_fistPrefabsEasy;
        if (level == eDifficulty.HARD && m_fistPrefabsHard != null && m_fistPrefabsHard.Length > 0)
        {
            prefabs = m_fistPrefabsHard;
        }
        else if (level != eDifficulty.EASY && m_fistPrefabsMedium != null && m_fistPrefabsMedium.Length > 0)
        {
            prefabs = m_fistPrefabsMedium;
        }
        // When the chosen pool is empty, no smasher gets a level, a fist or Init.
        if (prefabs == null || prefabs.Length == 0)
        {
            return;
        }

        Smasher[] smashers = Smashers;
        for (int i = 0; i < smashers.Length; i++)
        {
            smashers[i].SetLevel(level);
            // Random.Range with ints excludes its maximum, so each smasher draws an index from 0
            // to Length-1 on its own. Two smashers can get the same prefab.
            smashers[i].CreateFist(prefabs[Random.Range(0, prefabs.Length)]);
            smashers[i].Init(i);
        }
    }

    // 点击冲刺: a tap sprints the character under the fists
    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        // Uses Unity's object-to-bool test, so a destroyed character also counts as missing.
        if (character)
        {
            character.Sprint();
            BeginClick();
        }
    }

    public override void OnEnterActionZone()
    {
        base.OnEnterActionZone();

        Smasher[] smashers = Smashers;
        for (int i = 0; i < smashers.Length; i++)
        {
            smashers[i].BeginWorking();
        }
    }

    public override void OnExitActionZone()
    {
        base.OnExitActionZone();

        Smasher[] smashers = Smashers;
        for (int i = 0; i < smashers.Length; i++)
        {
            smashers[i].OverActive();
        }
    }

    public override void Reset()
    {
        Smasher[] smashers = Smashers;
        for (int i = 0; i < smashers.Length; i++)
        {
            smashers[i].DestroyFist();
        }
        base.Reset();
    }

    // 一个拳头砸到底时, 其他移动中的拳头重新计时: one fist down at a time
    public void NotifySmasherStruckBottom()
    {
        Smasher[] smashers = Smashers;
        for (int i = 0; i < smashers.Length; i++)
        {
            // Only smashers in MOVING restart their period. Smashers in any other state carry on.
            if (smashers[i].State == Smasher.eState.MOVING)
            {
                smashers[i].ResetMovePeriod();
            }
        }
    }
}
