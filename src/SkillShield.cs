/*
 * Tracks a shield that lasts a number of rooms. TakeEffect turns it on and shows the shield
 * object, CountRoom advances a counter and ends the shield once the counter reaches m_roomCout,
 * and LoseEffect hides it, plays a burst and destroys nearby Killer objects. IsEffective tells
 * whether the shield blocks a given death cause, and Start must run before use so that m_host is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillShield : SkillBase {
    
    public int m_roomCout = 1;
    public GameObject m_vfxShieldBurst;
    public GameObject m_prefabShield;

    protected bool m_isEffective = false;
    protected int m_counter = 0;
    protected CharacterBase m_host;
    protected GameObject m_shield;

    protected List<RoomManager.RoomType> m_effectiveRooms = new List<RoomManager.RoomType> { 
        RoomManager.RoomType.ART_GALLERY_ROOM,
        RoomManager.RoomType.CHASE_ROOM,
        RoomManager.RoomType.BARREL_ROOM
    };

    private void Start()
    {
        m_host = GetComponent<CharacterBase>();
        Init();
    }

    void Init () 
    {
        CharacterManager.CharacterSkill.SkillLevel skillLevel = m_host.GetSkillLevelInfo ();
        if (skillLevel != null) {
            // The room count comes from the skill level's "RoomCount" attribute, and a value of
            // zero or less is only logged.
            m_roomCout = (int)skillLevel.m_skillAttributes ["RoomCount"];
            if (m_roomCout <= 0) {
                Debug.LogError ("god mode skill count room is error, : " + m_roomCout);
            }
        }
    }

    public void CountRoom(RoomBase kRoom)
    {
        if(!m_isEffective)
        {
            return;
        }
        
        // With m_roomCout 1, the first call after TakeEffect sees 0 and moves the counter to 1.
        // The second call sees 1, ends the shield, and moves the counter to 2.
        if (m_counter >= m_roomCout)
        {
            LoseEffect();
        }

        m_counter++;
    }

    public void TakeEffect()
    {
        m_isEffective = true;
        // Resetting the counter gives each activation its full room count.
        m_counter = 0;
        // The shield object is created once and then reused by toggling its active state.
        if (m_shield == null)
        {
            m_shield = GameObject.Instantiate(m_prefabShield);
            if (m_shield != null)
            {
                m_shield.transform.SetParent(transform);
                m_shield.transform.localScale = Vector3.one * 3;
                m_shield.transform.localPosition = Vector3.up * 0.7f;
            }
        }
        else
        {
            m_shield.SetActive(true);
        }
    }

    public void LoseEffect()
    {   
        // This guard keeps repeated calls from spawning extra bursts or clearing Killers again.
        if (m_isEffective)
        {
            m_isEffective = false;

            GameObject obj = GameObject.Instantiate(m_vfxShieldBurst);
            if (obj != null)
            {
                obj.transform.SetParent(transform);
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.one * 0.5f;
                GameObject.Destroy(obj, 1);
            }

            if(m_shield != null)
            {
                m_shield.SetActive(false);
            }

            Room room = Helper.GetGameController().GetActiveRoom();
            Killer[] objchase = room.GetComponentsInChildren<Killer>();

            foreach(Killer obj1 in objchase)
            {
                // Killer objects within 2 units of the character are destroyed when the shield
                // drops.
                if( Vector2.Distance(obj1.transform.position,transform.position) < 2f)
                {
                    GameObject.Destroy(obj1.gameObject);
                }
            }
        }
    }

    public bool IsEffective(CharacterBase.eCharacterDeathCause deathCause)
    {
        // These death causes ignore the shield, even while it is active.
        if(deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE || 
           deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CHASER ||
           deathCause == CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GIANT)
        {
            return false;
        }

        return m_isEffective;
    }


    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        // This is the reverse of SkillAgainJump: the listed rooms return false and every other
        // room returns true.
        if(m_effectiveRooms.Contains(roomType))
        {
            return false;
        }

        return true;
    }


}
