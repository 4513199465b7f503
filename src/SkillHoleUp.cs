/*
 * A hiding skill with a limited number of uses, kept in m_count. Init reads m_count from the
 * host's "Count" skill attribute. IsEffect reports whether any uses remain; the overload that
 * takes a killer also requires that killer to be tagged "Poop". TakeEffect spends one use and
 * plays the surfacing animation when none are left. AddLock and SubtractLock keep a nesting
 * counter, so the hide animation starts with the first lock and the surfacing animation plays only
 * when the last lock is released. IsEffectiveNextRoom accepts only the bird poop room type.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SkillHoleUp : SkillBase 
{

    const string HIDEANIMATION = "run_hide";
    const string HIDEUPANIMATION = "run_hideend";

    const string HIDEINANIMATION = "run_hideingon";

    /// <summary>
    /// Number of overlapping hide requests currently open; only the changes from 0 to 1 and from 1
    /// to 0 switch animations.
    /// </summary>
    protected int m_lockCount = 0;		
	
    // character
    protected CharacterBase m_host;
    // default we can hide "10" breaks
    public int m_count = 10;
    //------------ Event Function -------------
    void Start()
    {
        m_host = GetComponent<CharacterBase>();
        Init();
    }

    private void Init()
    {
        m_host = GetComponent<CharacterBase>();

        // When the host has no skill level info, m_count keeps its inspector value, 10 by default.
        CharacterManager.CharacterSkill.SkillLevel skillLv = m_host.GetSkillLevelInfo();
        if (skillLv != null)
        {			
            m_count = (int)skillLv.m_skillAttributes["Count"];
        }
    }
    
    public bool IsEffect( Killer killer )
    {
        if( m_count > 0 && killer.gameObject.CompareTag("Poop") )
            return true;
        return false;
    }
    
    public bool IsEffect()
    {
        if( m_count > 0 )
            return true;
        return false;
    }

    public void AddLock()
    {
        if (m_count > 0)
        {
            // The first lock plays the hide animation once and then queues the looping in-hiding
            // animation, so extra locks only raise the count.
            if (m_lockCount == 0)
            {
				m_host.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL,HIDEANIMATION, false);
				m_host.AddAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL,HIDEINANIMATION, true, 0);
            }
            m_lockCount++;
        }
    }

    public void SubtractLock()
    {
        // With no uses left, neither AddLock nor SubtractLock changes the counter or the
        // animation.
        if (m_count > 0)
        {
            m_lockCount--;
            // Surfacing plays only when the last lock is released; for example two AddLock calls
            // need two SubtractLock calls.
            if (m_lockCount == 0)
            {
                m_host.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL,HIDEUPANIMATION, false);
                m_host.AddAnimation(CharacterBase.eAnimationPriority.PRIORITY_DEFAULT, "run", true, 0);
            }
        }
    }

    // ---------------------------------------------

    public void TakeEffect()
    {
        // Each call removes one use. At zero or below it plays the surfacing animation and then
        // queues the looping "run" animation at default priority.
        m_count--;
        if (m_count <= 0)
        {
            m_host.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_SKILL,HIDEUPANIMATION, false);
            m_host.AddAnimation(CharacterBase.eAnimationPriority.PRIORITY_DEFAULT, "run", true, 0);
            return;
        }
    }


    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        if (roomType == RoomManager.RoomType.BIRDPOOP_ROOM)
        {
            return true;
        }

        return false;
    }
}
