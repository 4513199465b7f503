using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class MissionInfo
{

	public const int DATA_COLUM_NUM 	= 10;

	public const string K_COMMON_CHAR_ID = "1000";
	public const string K_RARE_CHAR_ID = "2000";

	public string m_name;					// Name of the mission to be displayed
	public int m_id; 						// Unique ID of the mission to identfy in the system
	public int m_category; 					// To classify into the eventtype
	
	public int m_goal_min; 					// Minimum count to achieve the goal
	public int m_goal_max; 					// Maximum count to achieve the goal
	
	public int m_reward_gold_min; 				// Min reward if reward is gold
	public int m_reward_gold_max;				// Max reward if reward is gold

	public int m_cooldown_period; 					// Day of Cooldown period
	public int m_weight; 					// Weight for random generation
	
	public string m_desc_key;					// Description of the Mission
	public int m_progress_indicator;		// How to Calculate the Progress.
	
	public int m_icon;						// Which icon corresponds to the Mission Type

	public List<int>  m_required_charId_list;	// Character need to be unlock to take the Mission
	public List<int>  m_required_roomId_list;	// Room need to be unlock to take the Mission

	private string _m_desc_raw;
	public string m_language;
	
	public bool m_isCharacterRequired	= false;
	public bool m_isRoomRequired	    = false;
	
	private bool m_isLocked             = false;					// Is Not Suitable for Normal Mission
	public  bool m_isActive				= false;

	public int m_cooldownNum;									// RunTime Number of cooldown day

	public string m_desc_raw 
	{
		get
		{
			if (string.IsNullOrEmpty(_m_desc_raw) || m_language != TextHelper.language)
			{
				m_language = TextHelper.language;
				_m_desc_raw = TextHelper.Text (m_desc_key);
			}
			return _m_desc_raw;
		}
	}

	public bool IsLocked
	{
		get { 
			m_isLocked = IsCharLock || IsRoomLock;
			return m_isLocked; 
		}
		set	{ m_isLocked = value; }
	}
	public bool IsRoomLock
	{
		get {
			// Update and calculate
			bool isRoomLock = false;
			if (m_required_roomId_list.Count > 0)
			{
				isRoomLock = true;
				// Check Rooms
				for (int i = 0, endI = m_required_roomId_list.Count; i < endI; i++)
				{
					int roomId = m_required_roomId_list[i];
					if (roomId > 0 && RoomManager.Instance() != null &&  RoomManager.Instance().IsUnlocked(roomId))
					{
						isRoomLock = false;
						return isRoomLock;
					}
				}
			}
			return isRoomLock;
		}
	}
	public bool IsCharLock
	{
		get
		{

			
			// Update and calculate
			bool isCharLock = false;
			if (m_required_charId_list.Count > 0)
			{
				isCharLock = true;
				// Check Characters
				for(int i = 0, endI = m_required_charId_list.Count; i < endI; i++)
				{
					int charId = m_required_charId_list[i];
					if (charId > 0 && CharacterManager.Instance() != null && CharacterManager.Instance().IsUnlocked(charId))
					{
						isCharLock = false;
						return isCharLock;
					}
				} 
			}
			return isCharLock;
		}
	}
	
	public static MissionInfo GetInfoByRaw(string lineData)
	{
		if (!string.IsNullOrEmpty(lineData))
		{
			MissionInfo missionInfo = new MissionInfo();
			missionInfo.InitByRawText(lineData);
			return missionInfo;
		}
		return null;
	}
	
	public void InitByRawText(string raw)
	{
		string[] missionInfo = raw.Split(new char[]{','});
		
		if (missionInfo.Length > 12)
		{
			m_id 				= int.Parse(missionInfo[0]);
			m_category			= int.Parse(missionInfo[1]);
			m_cooldown_period    = int.Parse(missionInfo[6]);
			m_weight			= int.Parse(missionInfo[7]);
			m_isActive    		= int.Parse(missionInfo[8]) == 0 ? false : true;
			
			m_desc_key			= missionInfo[9];
			m_name				= missionInfo[DATA_COLUM_NUM];
			m_progress_indicator = int.Parse(missionInfo[11]);
			m_icon				= int.Parse(missionInfo[12]);
			
			GetRangeInt(missionInfo[2], out m_goal_min, out m_goal_max);
			GetRangeInt(missionInfo[3], out m_reward_gold_min, out m_reward_gold_max);
			
			GetListInt (missionInfo[5], out m_required_roomId_list);
			if (string.Equals(missionInfo[4], K_COMMON_CHAR_ID)) {
				// Match with Common Rarity
				m_required_charId_list = GetCharactersByRarity (1);
			} else if (string.Equals(missionInfo[4], K_RARE_CHAR_ID)) {
				// Match with Rare Rarity
				m_required_charId_list = GetCharactersByRarity (2);
			} else {
				GetListInt (missionInfo[4], out m_required_charId_list);
			}
			
			m_language = TextHelper.language;
			_m_desc_raw = TextHelper.Text(m_desc_key);
			
			// Check is Locked or Not
			m_isLocked = IsCharLock || IsRoomLock;
			
			m_isCharacterRequired = false;
			if (m_required_charId_list != null && m_required_charId_list.Count > 0 && m_required_charId_list[0] > 0)
			{
				m_isCharacterRequired = true;
			}
			
			m_isRoomRequired = false;
			if (m_required_roomId_list != null && m_required_roomId_list.Count > 0 &&  m_required_roomId_list[0] > 0)
			{
				m_isRoomRequired = true;
			}
		}
	}
	
	private bool GetRangeInt (string raw, out int min, out int max)
	{

		
		min = 0;
		max = 0;
		
		if (raw == "0" || string.IsNullOrEmpty(raw))
		{
			min = 1;
			max = 1;
			return true;
		}
		string[] rawCount = raw.Split(new char[]{'|'});
		
		if (rawCount.Length == 2)
		{
			// Index 0 the Minimum 
			min = int.Parse (rawCount[0]);
			// Index 1 the Maximum
			max = int.Parse (rawCount[1]);
			return true;
		}
		else if (rawCount.Length == 1)
		{
			max = min = int.Parse (rawCount[0]);
		}
		
		return false;
	}
	
	private bool GetListInt (string raw, out List<int> intList)
	{
		string[] rawIds = raw.Split(new char[]{'|'});
		intList = new List<int> ();
		
		if (rawIds.Length > 0)
		{   // Add to List
			for (int i = 0, endI = rawIds.Length; i < endI; i++) 
			{
				int id = int.Parse (rawIds[i]);
				if (id > 0 ) {
					intList.Add (id);
				}
			}
			return true;
		}
		// Return List Empty
		return false;
	}
	
	private List<int> GetCharactersByRarity (int level)
	{
		List<int> ids = new List<int> ();
		List<CharacterManager.CharacterInfo> CharInfos = CharacterManager.Instance ().GetCharactersWithRarity(level);
		for (int i = 0, endI = CharInfos.Count; i < endI; i++)
		{
			ids.Add (CharInfos[i].m_index);
		}
		return ids;
	}
	
	public void StartCooldown (){
		m_cooldownNum = m_cooldown_period;
	}

	public void AddCooldownPeriod(int ct = 1)
	{

		m_cooldownNum -= ct;
		
		if (m_cooldownNum <= 0)
		{
			m_cooldownNum = 0;
		}
	}
}
