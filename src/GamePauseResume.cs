/*
 * Toggles the game between paused and running through the GameController singleton: a paused state
 * resumes and any other state pauses, so one button serves both.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePauseResume : MonoBehaviour 
{
	private static readonly string TEXT_PAUSE = "Pause";
	private static readonly string TEXT_RESUME = "Resume";


	[SerializeField]
	private Text m_text;

	public void SetGamePauseOrResumeState()
	{
		if (SingletonBehaviour<GameController>.Instance().GetGameState() ==
			GameController.eGameState.PAUSE)
		{
			SingletonBehaviour<GameController>.Instance().GameResume();
		}
		else
		{
			SingletonBehaviour<GameController>.Instance().GamePause();
		}
	}
}
