/*
 * Runs a bee-befriending skill. On launch, every Bee under the active room, inactive ones
 * included, gets FriendEffect and has all its renderers recorded. On end, each Bee gets
 * UnfriendEffect. ModifyLayer moves the host, the background effect, those bee renderers and every
 * coin renderer in the room onto skill sorting layers, and RevertLayer moves them back and empties
 * both collections. SprintUp and StopSprint change the host's animation only when a fly animation
 * is configured and the host exists and is alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBefriendBee : SkillEffectKiller
{
	[SerializeField]
	private string m_flyAnimation = string.Empty;
	
	[SerializeField]
	private string m_notFlyAnimation = string.Empty;
	
	/// <summary>
	/// Bee renderers gathered in OnLaunch; only RevertLayer clears this list.
	/// </summary>
	private List<Renderer> m_skillOthers = new List<Renderer>();
	
	/// <summary>
	/// Each coin renderer's sorting layer from before it was moved to SkillOther, read back by
	/// RevertLayer.
	/// </summary>
	private Dictionary<Renderer, string> m_coinLayers = new Dictionary<Renderer, string>();

	protected override void OnLaunch()
	{
		Room room = Helper.GetGameController().GetActiveRoom();
		if(room)
		{
			Bee[] bees = room.GetComponentsInChildren<Bee>(true);
			foreach(Bee bee in bees)
			{
				if(bee)
				{
					bee.FriendEffect();
					
					Renderer[] rs = bee.GetComponentsInChildren<Renderer>(true);
					for(int i = 0; i < rs.Length; ++ i)
					{
						m_skillOthers.Add(rs[i]);
					}
				}
			}
		}
		
		base.OnLaunch();
	}
	
	protected override void OnEffect(GameObject food)
	{
		base.OnEffect(food);
		
		Bee bee = food.GetComponent<Bee>();
		if(bee)
		{
			bee.FriendDances();
		}
	}
	
	public override void EndLaunch()
	{
		base.EndLaunch();
		
		Room room = Helper.GetGameController().GetActiveRoom();
		Bee[] bees = room.GetComponentsInChildren<Bee>(true);
		foreach(Bee bee in bees)
		{
			if(bee)
			{
				bee.UnfriendEffect();
			}
		}
	}
	
	protected override void ModifyLayer()
	{
		m_host.Render.sortingLayerName = "SkillPlayer";
		m_vfxBg.GetComponent<Renderer>().sortingLayerName = "SkillBG";
		for(int i = 0; i < m_skillOthers.Count; ++ i)
		{
			Renderer r = m_skillOthers[i];
			if(r)
			{
				r.sortingLayerName = "SkillOther";
			}
		}

		Room room = Helper.GetGameController().GetActiveRoom();
		if(room)
		{
			Coin[] coins = room.GetComponentsInChildren<Coin>(true);
			for(int i = 0; i < coins.Length; ++i)
			{
				Renderer r = coins[i].GetComponent<Renderer>();
				if(r)
				{
					// Only the first layer seen is stored, so a second ModifyLayer before
					// RevertLayer keeps the earlier layer rather than SkillOther.
					if(!m_coinLayers.ContainsKey(r))
					{
						m_coinLayers[r] = r.sortingLayerName;
					}
					r.sortingLayerName = "SkillOther";
				}
			}
		}
	}
	
	protected override void RevertLayer()
	{
		m_host.Render.sortingLayerName = "Player";
		for(int i = 0; i < m_skillOthers.Count; ++ i)
		{
			Renderer r = m_skillOthers[i];
			if(r)
			{
				// Bee renderers are set to FGObjects instead of a saved layer; only coins get
				// their recorded layers back.
				r.sortingLayerName = "FGObjects";
			}
		}
		
		m_skillOthers.Clear();
		
		foreach(KeyValuePair<Renderer, string> kv in m_coinLayers)
		{
			if(kv.Key)
			{
				kv.Key.sortingLayerName = kv.Value;
			}
		}
		m_coinLayers.Clear();
	}
	
	public void SprintUp()
	{
		if(m_flyAnimation != string.Empty && m_host && !m_host.IsDead())
		{
			m_host.SetAnimation(m_flyAnimation, true);
		}
	}
	
	public void StopSprint()
	{
		if(m_flyAnimation != string.Empty && m_host && !m_host.IsDead())
		{
			// With no not-fly animation configured, the host falls back to the looping stand
			// animation.
			if(m_notFlyAnimation != string.Empty)
			{
				m_host.SetAnimation(m_notFlyAnimation, true);
			}
			else
			{
				m_host.SetAnimation("stand", true);
			}
		}
	}
}
