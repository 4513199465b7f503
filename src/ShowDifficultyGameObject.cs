/*
 * Activates whichever of the three assigned objects matches the parent room's difficulty and
 * deactivates the other two. Unassigned slots are skipped, so an empty slot simply shows nothing
 * for its difficulty.
 */
using UnityEngine;

public class ShowDifficultyGameObject : RoomDifficultyDo
{
	[SerializeField] GameObject m_easy;
	[SerializeField] GameObject m_medium;
	[SerializeField] GameObject m_hard;

	public override void OnRoomDifficultyDo ()
	{
		if( m_easy )
		{
			m_easy.SetActive( m_room.GetDifficulty() == eDifficulty.EASY );
		}
		if( m_medium )
		{
			m_medium.SetActive( m_room.GetDifficulty() == eDifficulty.MEDIUM );
		}
		if( m_hard )
		{
			m_hard.SetActive( m_room.GetDifficulty() == eDifficulty.HARD );
		}
	}
}
