/*
 * Turns some enemies that touch this trigger into coins. An enemy qualifies when its Killer's
 * DeathCause is in the list built in the constructor. Each Killer is marked scaled on first
 * contact, so it is rolled only once. If the roll succeeds, a coin spawns at the enemy, the host
 * is destroyed, and a short effect and sound play. IsEffectiveNextRoom checks room types against a
 * fixed list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEnemyChangeCoin : SkillBase 
{	
	public float m_effectProbability = 1.0f;
	public GameObject m_vfxTurnToGold = null;
	[SerializeField]
	private AudioClip m_audioChangeCoin = null;

	protected List<int> m_killerTypeList = null;
	protected List<RoomManager.RoomType> m_effectiveRooms = null;

	//-------------------------------------------
	public SkillEnemyChangeCoin()
	{
		var killerTypeList = new List<int>();
		killerTypeList.Add((int)DoatingManager.DeathCause.DeathCause_Bee);
		killerTypeList.Add((int)DoatingManager.DeathCause.DeathCause_Owl);
		killerTypeList.Add((int)DoatingManager.DeathCause.DeathCause_WhiteGhost);
		killerTypeList.Add((int)DoatingManager.DeathCause.DeathCause_Alligator);
		m_killerTypeList = killerTypeList;
		
		var effectiveRooms = new List<RoomManager.RoomType>();
		effectiveRooms.Add(RoomManager.RoomType.BEE_HIVE_ROOM);
		effectiveRooms.Add(RoomManager.RoomType.FISH_TANK);
		effectiveRooms.Add(RoomManager.RoomType.GHOST_ROOM);
		effectiveRooms.Add(RoomManager.RoomType.ZIP_LINE_TOUR_ROOM);
		m_effectiveRooms = effectiveRooms;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// The player's own collider never triggers a conversion.
		if (other.CompareTag("Player")) return;
		
		Killer killer = other.GetComponentInChildren<Killer>();
		if(killer != null && !killer.IsScaled() )
		{
			if (m_killerTypeList.Contains((int)killer.DeathCause))
			{	
				// Marked before the roll, so a failed roll still uses up that enemy's only chance.
				killer.SetScaled();
				float ratio = Random.Range ( 0.0f, 1.0f );
				if (ratio <= m_effectProbability)
				{
					// Can yield no coin when there is no active room, but the enemy is still
					// destroyed.
					CoinSequence.GenerateCoin ( killer.transform.position );
					Destroy (killer.Host);
					GameObject vfx = GameObject.Instantiate(m_vfxTurnToGold) as GameObject;
					if(vfx !=null)
					{
						vfx.transform.position = killer.transform.position;
						// The effect object is removed after 0.6 seconds, and the sound is played
						// on it.
						Destroy(vfx,0.6f);
						SingletonBehaviour<AudioManager>.Instance().Play(m_audioChangeCoin, vfx.transform);
					}

				}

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
