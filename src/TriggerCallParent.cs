/*
 * Forwards each 2D trigger entry to a skill handler. Only the first non-null of m_parent,
 * m_secondParent and m_third, checked in that order, receives the call.
 */
using UnityEngine;

public class TriggerCallParent : MonoBehaviour 
{
	public SkillEatFish m_parent;
	public SkillEatKiller m_secondParent;
	public SkillImproveCoin m_third;
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(m_parent != null)
		{
			m_parent.OnTriggerCall(other);
		}
		else if(m_secondParent != null)
		{
			m_secondParent.OnTriggerCall(other);
		}
		else if (m_third != null)
		{
			m_third.OnTriggerCall(other);
		}
		
	}
}
