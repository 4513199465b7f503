/*
 * Forwards the two chimney drop notifications to the linked HolidayHut: an item drop completes its
 * chimney animation, a hazard drop its bubble animation.
 */
using UnityEngine;

public class Chimney : MonoBehaviour {
	
	[SerializeField] private HolidayHut m_room;
	
	public void NotifyDropItemThroughChimney ()
	{
		m_room.OnCompleteChimneyAnimation ();
	}
	
	public void NotifyDropHazardThroughChimney ()
	{
		m_room.OnCompleteChimneyBubbleAnimation ();
	}
}
