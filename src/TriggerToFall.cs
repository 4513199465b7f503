/*
 * When the player enters, records this trigger as the active fall trigger and starts the character
 * falling at a speed shared by all instances. If the fall actually began, it shows the room's
 * teacher and hides the letterbox, and then it fires onPlayerEnter. CanSlowFall is set back to
 * true on every entry, and other code such as TriggerToStopFall turns it off.
 */
using UnityEngine;
using System;

public class TriggerToFall : MonoBehaviour {
	//--------------------------------------------------------------------------
	// Private variable
	//--------------------------------------------------------------------------
	private static float      m_speedFall = 1.0f; // speed fall per seconds
	private static TriggerToFall m_act_instance;
	private bool              m_canSlowFall = true;
	//--------------------------------------------------------------------------
	// Public variable
	//--------------------------------------------------------------------------
	public System.Action             onPlayerEnter;
	//--------------------------------------------------------------------------
	// Attribute
	//--------------------------------------------------------------------------
	public bool CanSlowFall
	{
		get { return m_canSlowFall; }
		set { m_canSlowFall = value; }
	}
	
	public static float SpeedFall
	{
		set { m_speedFall = value; }
	}
	
	public static TriggerToFall ActiveInstance
	{
		get {return m_act_instance;}
	}
	//--------------------------------------------------------------------------
	// Private Method
	//--------------------------------------------------------------------------
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.CompareTag("Player"))
		{
			// The last trigger entered wins, and ActiveInstance reports it until another one is
			// entered.
			m_act_instance = this;
			CanSlowFall = true;
			
			CharacterBase character = collider.gameObject.GetComponentInParent<CharacterBase>();
			SkillGodMode god = character ? character.GetComponent<SkillGodMode>() : null;
			
			// God-mode characters are pointed downward even when StartFall below is skipped.
			if (god && god.IsGod)
			{
				god.SetDirection(Vector3.down);
			}
			
			if( character && ! character.IsNotControl()) {
				character.StartFall( m_speedFall );
				
				if(character.GetState() == CharacterBase.eCharacterState.STATE_FALL) {
					RoomBase room = SingletonBehaviour<GameController>.Instance().GetActiveRoom() as RoomBase;
					if(room) {
						room.ShowTeacher();
					}
					SingletonBehaviour<UIManager>.Instance().InfoUI().HideLetterBox();
				}
			}
			
			if(onPlayerEnter != null) {
				onPlayerEnter();
			}
		}
	}
}
