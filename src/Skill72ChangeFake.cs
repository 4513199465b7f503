using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Seventy-two changes: for the run the character passes itself off as another unlocked character
/// (its id is swapped, with a sign over its head). OnDie drops the disguise so the cooldown falls
/// on the real one, and a revived character takes the disguise over with TransferFakeSign.
/// </summary>
public class Skill72ChangeFake : SkillBase
{
    [SerializeField]
    private GameObject m_fakeSignPrefab;

    private int m_originalID = 0;
    private int m_fakeID = 0;
    private GameObject m_fakeSign;

    protected override void Start()
    {
        base.Start();
        if (m_character == null || m_originalID > 0)
        {
            return;
        }

        m_originalID = m_character.m_characterIndex;
        List<int> others = Singleton<CharacterManager>.Instance().GetUnlockedIndexes();
        others.Remove(m_originalID);
        if (others.Count > 0)
        {
            SetFake(m_originalID, others[UnityEngine.Random.Range(0, others.Count)]);
        }
    }

    void SetFake(int originalID, int fakeID)
    {
        m_originalID = originalID;
        m_fakeID = fakeID;
        if (m_character == null)
        {
            m_character = GetComponent<CharacterBase>();
        }
        m_character.m_characterIndex = fakeID;

        if (m_fakeSign == null && m_fakeSignPrefab != null)
        {
            m_fakeSign = Instantiate(m_fakeSignPrefab) as GameObject;
            if (m_fakeSign != null)
            {
                m_fakeSign.transform.SetParent(transform);
                m_fakeSign.transform.localPosition = Vector3.up * 3f;
            }
        }
    }

    public int GetOriginalID()
    {
        return m_originalID > 0 ? m_originalID : m_character.m_characterIndex;
    }

    public void OnDie()
    {
        if (m_fakeSign != null)
        {
            Destroy(m_fakeSign);
            m_fakeSign = null;
        }
        if (m_originalID > 0 && m_character != null)
        {
            m_character.m_characterIndex = m_originalID;
        }
        m_fakeID = 0;
    }

    public void TransferFakeSign(CharacterBase character)
    {
        if (m_fakeID <= 0)
        {
            return;
        }
        Skill72ChangeFake skill = character.GetComponent<Skill72ChangeFake>();
        if (skill == null)
        {
            skill = character.gameObject.AddComponent<Skill72ChangeFake>();
            skill.m_fakeSignPrefab = m_fakeSignPrefab;
        }
        skill.m_character = character;
        skill.SetFake(m_originalID, m_fakeID);
    }
}
