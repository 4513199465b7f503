/*
 * Like the coin variant, but it turns enemies and spike balls into a frozen present. The chance
 * comes from the skill attribute "RatioPresent", with a festival fallback. Killers are marked
 * scaled on first contact. Spike balls are not marked, so each new contact rolls again. The
 * present is placed under the bee's parent if there is a bee, otherwise under the active room. It
 * is left inert, handed to the room's recycle bin, and the source object is destroyed. Start
 * caches the parent's CharacterBase.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEnemyChangePresent : SkillCombo 
{	
	public GameObject m_vfxTurnToGold = null;
	[SerializeField]
	private AudioClip m_audioChangeCoin = null;
	[SerializeField]
	private GameObject m_presentPrefab = null;
	public bool m_IsFestvial = false;

	protected List<int> m_killerTypeList = null;
	protected List<RoomManager.RoomType> m_effectiveRooms = null;

	//-------------------------------------------
	public SkillEnemyChangePresent()
	{
		var killerTypeList = new List<int>();
		killerTypeList.Add((int)DoatingManager.DeathCause.DeathCause_Bee);
		killerTypeList.Add((int)DoatingManager.DeathCause.DeathCause_Owl);
		killerTypeList.Add((int)DoatingManager.DeathCause.DeathCause_WhiteGhost);
		killerTypeList.Add((int)DoatingManager.DeathCause.DeathCause_Alligator);
		killerTypeList.Add((int)DoatingManager.DeathCause.DeathCause_SpikeBall);
		m_killerTypeList = killerTypeList;
		
		var effectiveRooms = new List<RoomManager.RoomType>();
		effectiveRooms.Add(RoomManager.RoomType.BEE_HIVE_ROOM);
		effectiveRooms.Add(RoomManager.RoomType.FISH_TANK);
		effectiveRooms.Add(RoomManager.RoomType.GHOST_ROOM);
		effectiveRooms.Add(RoomManager.RoomType.ZIP_LINE_TOUR_ROOM);
		m_effectiveRooms = effectiveRooms;
	}
	protected override void Start()
	{
		base.Start();
		m_character = base.transform.parent.GetComponent<CharacterBase>();
		
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player")) return;
		
		Killer killer = other.GetComponentInChildren<Killer>();
		if(killer == null)
		{
			// Falls back to a parent search when the collider sits below the Killer in the
			// hierarchy.
			killer = other.GetComponentInParent<Killer>();
		}
		SpikeBall spikeBall = other.GetComponentInChildren<SpikeBall>();
		GameObject checkObj = null ;
		// The spike ball path is used only when no unscaled Killer was found.
		if(killer != null && !killer.IsScaled() )
		{
			if (m_killerTypeList.Contains((int)killer.DeathCause))
			{	
				killer.SetScaled();
				checkObj = killer.gameObject;
			}
		}
		else if(spikeBall != null)
		{
			checkObj = spikeBall.gameObject;
		}
		if(checkObj)
		{
			float ratio = Random.Range ( 0.0f, 1.0f );
			float m_effectProbability = this.GetSkillAttributes("RatioPresent");
			// The festival fallback applies only when the attribute is 0 or less; for example, 0
			// with both flags set becomes 0.3, while a positive attribute is used as is.
			if(m_IsFestvial && Global.FESTIVAL_EVENT && m_effectProbability <= 0)m_effectProbability = 0.3f;
			if (ratio <= m_effectProbability)
			{
				GameObject go = (GameObject)GameObject.Instantiate(m_presentPrefab);
				Bee bee = (Bee)checkObj.GetComponent<Bee>();
				if(bee)
				{
					go.transform.SetParent(bee.gameObject.transform.parent.transform); 
				}
				else
				{
					go.transform.SetParent(Helper.GetGameController().GetActiveRoom().transform);
				}
				// Collider off, kinematic and zero velocity, so the present stays where the enemy
				// was and cannot be touched yet.
				go.GetComponent<Collider2D>().enabled = false;
				go.transform.localPosition = Vector3.zero;
				go.transform.position = checkObj.transform.position;
				go.GetComponent<Rigidbody2D>().isKinematic = true;
				go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			
				GameObject vfx = GameObject.Instantiate(m_vfxTurnToGold) as GameObject;
				if(vfx !=null)
				{
					vfx.transform.position = checkObj.transform.position;
					Destroy(vfx,0.6f);
					SingletonBehaviour<AudioManager>.Instance().Play(m_audioChangeCoin, vfx.transform);
				}
				// A killer loses its whole host; a spike ball loses only its own object.
				if(killer)
				{
					Destroy (killer.Host);
				}
				else
				{
					Destroy(checkObj);
				}
				RoomBase	activeRoom = Helper.GetGameController().GetActiveRoom() as RoomBase;
				activeRoom.RecycleBin(go);
				
			}
		}
	}
	
	public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
	{
		if (m_effectiveRooms.Contains(roomType))
		{
			return true;
		}
		return false;
	}
	
}
