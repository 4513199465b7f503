/*
 * A room that spawns a flying-painting hazard for the current difficulty, lets touches make the
 * character jump only while jumping is enabled, and passes room actions on so they can revive the
 * painting. LoadHazards picks a speed list by difficulty, instantiates the difficulty's hazard
 * creator and sets up the first created object's FlyPainting with speeds, a cycle interval and a
 * cycle count. EnableJump and entering the action zone turn input on. Leaving the zone turns it
 * off and shows the letterbox again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasementArtCollection : RoomBase
{
	private const string ROOM_ACTION_NAME_PAINTING_REVIVE = "PaintingRevive";
	
	/// <summary>
	/// One speed list per difficulty; LoadHazards hands exactly one of them to the FlyPainting,
	/// which draws its rotation speeds from it.
	/// </summary>
	[SerializeField]
	List<Vector3> m_easySpeeds, m_mediumSpeeds, m_hardSpeeds;
	public FlyPainting m_flyPainting;

	public GameObject aHazard;

	/// <summary>
	/// Gates OnTouch and OnRelease; set by EnableJump and OnEnterActionZone, cleared by
	/// OnExitActionZone.
	/// </summary>
	bool m_isJumpEnabled;
	/// <summary>
	/// Attribute keys read from the difficulty; FlyPainting clamps the min/max interval so both are
	/// at least 1 and max is not below min.
	/// </summary>
	const string ATTRIBUTE_KEY_INTERVAL_CYCLE_MIN = "MinIntervalCycleToChangeSpeed";
	const string ATTRIBUTE_KEY_INTERVAL_CYCLE_MAX = "MaxIntervalCycleToChangeSpeed";
	const string ATTRIBUTE_KEY_CYCLES = "Cycles";
	
	public override void OnEnterRoom()
	{
		base.OnEnterRoom();
	}
	
	/// <summary>
	/// While jumping is enabled, a touch goes to the base handler and then makes the current
	/// character jump; release stops the jump.
	/// </summary>
	public override void OnTouch(Vector3 position)
	{
		if( m_isJumpEnabled )
		{
			base.OnTouch(position);
			
			CharacterBase cb = SingletonBehaviour<GameController>.Instance().GetCharacter();
			if (cb)
			{
                cb.Jump();

                BeginClick();
            }
        }
    }
	
	public override void OnRelease(Vector3 position)
	{
		if( m_isJumpEnabled )
		{
			base.OnRelease(position);
			
			CharacterBase cb = SingletonBehaviour<GameController>.Instance().GetCharacter();
			if (cb)
			{
				cb.StopJump();
			}
		}
	}
	
	/// <summary>
	/// Sends every child RoomAction to RoomActionRunner, so actions such as the revive can reach
	/// the painting created in LoadHazards.
	/// </summary>
	public void EnableJump()
	{
		m_isJumpEnabled = true;
		
		RoomAction[] roomActions = this.GetComponentsInChildren<RoomAction>();
		foreach (RoomAction roomAction in roomActions)
		{
			roomAction.SetActionRunner(this.RoomActionRunner);
		}
		
		ShowTeacher();
		
		SingletonBehaviour<UIManager>.Instance().InfoUI().HideLetterBox();
	}
	
	protected override void LoadHazards(Difficulty difficulty)
	{
		List<Vector3> speeds;
		// The list is chosen from GetDifficulty(), not from the difficulty argument; any level
		// other than MEDIUM or HARD falls back to the easy speeds.
		if (GetDifficulty() == eDifficulty.MEDIUM)
			speeds = m_mediumSpeeds;
		else if (GetDifficulty() == eDifficulty.HARD)
			speeds = m_hardSpeeds;
		else
			speeds = m_easySpeeds;
		
		// The previous hazard is only deactivated here before the reference is replaced by the new
		// instance.
		if (aHazard != null)
			aHazard.gameObject.SetActive(false);
		
		aHazard = Instantiate(difficulty.HazardCreater) as GameObject;
		if (aHazard)
		{
			m_hazardGameObjects.Add(aHazard);
			aHazard.SetActive(true);
			aHazard.transform.SetParentE(this.transform);
			// Copies the template's world position after parenting, so the spawned creator sits
			// where the template is whatever this room's transform is.
			aHazard.transform.position = difficulty.HazardCreater.transform.position;
			HazardCreater creater = aHazard.GetComponent<HazardCreater>();
			if (creater)
			{
				Transform[] botsOnScene = creater.Create();
				// Only the first created transform is set up; its FlyPainting is the one
				// RoomActionRunner revives later.
				if (botsOnScene.Length > 0)
				{
					m_flyPainting = botsOnScene[0].GetComponent<FlyPainting>();
					m_flyPainting.IntervalChangeSpeed = new MinMax(difficulty.ValueInt(ATTRIBUTE_KEY_INTERVAL_CYCLE_MIN),
					                                               difficulty.ValueInt(ATTRIBUTE_KEY_INTERVAL_CYCLE_MAX));

					m_flyPainting.Speeds = speeds;
					m_flyPainting.Cycles = difficulty.ValueInt(ATTRIBUTE_KEY_CYCLES);
				}

			}
		}
	}
	
	public void RoomActionRunner (RoomAction roomAction)
	{
		// Only the PaintingRevive action is handled, and only once a painting exists; other action
		// names are ignored.
		if (ROOM_ACTION_NAME_PAINTING_REVIVE.Equals(roomAction.ActionName) && m_flyPainting)
		{
			m_flyPainting.Revive();
		}
	}

	public override void OnExitActionZone()
	{	
		base.OnExitActionZone();
		m_isJumpEnabled = false;
		
		SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
	}

	public override void OnEnterActionZone ()
	{
		base.OnEnterActionZone();
		m_isJumpEnabled = true;
	}
}
