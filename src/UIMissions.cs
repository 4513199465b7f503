/*
 * Static helpers that load, reuse and remove the mission screens through UIManager. Three cached
 * objects keep state between calls: one shared slot for the current full-screen view (complete,
 * end or pause), one for the start screen and one for the mid-game completion tip bar. The
 * full-screen methods destroy whatever is in the shared slot before loading a new screen, and they
 * place it at the main camera's position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMissions : MonoBehaviour
{
	private static GameObject _oPresentMissionScreen;

	private static GameObject _oStartScreen;

	private static GameObject _oCompleteMissionTipBar;

	public static void ShowCompleteMissionTip(RoDMission completeMission)
	{
		if (_oCompleteMissionTipBar == null) {
			// The tip bar is loaded once and kept. Later completions are enqueued onto the same
			// bar rather than opening another one.
			_oCompleteMissionTipBar = SingletonBehaviour<UIManager>.Instance().LoadUI("Missions/CompleteMidGameScreen");
		}
		if (_oCompleteMissionTipBar != null) {
			MissionCompleteTopBar component = _oCompleteMissionTipBar.GetComponent<MissionCompleteTopBar>();
			if (component != null) {
				component.EnqueueCompleteMission(completeMission);
			}
		}
	}

	public static void ShowGameoverScreen()
	{
		if (_oPresentMissionScreen != null) {
			UnityEngine.Object.Destroy(_oPresentMissionScreen);
		}
		SingletonBehaviour<UIManager>.Instance().LoadUI("UIGameOver");
	}

	public static void ShowCompeleteMissionScreen()
	{
		GameObject global = Singleton<GameManager>.Instance().GetGlobal();
		if ((bool)global) {
			MissionManager component = global.GetComponent<MissionManager>();
			if ((bool)component) {
				RoDMission roDMission = component.PeekCompeleteMission();
				// A null peek means no completed mission is waiting. The game-over screen appears
				// only when the game state is also GAMEOVER; otherwise the call does nothing.
				if (roDMission == null) {
					if (SingletonBehaviour<GameController>.Instance().GetCurrentGameState() == GameController.eGameState.GAMEOVER) {
						component.StageMissions();
						ShowGameoverScreen();
					}
				}
				else {
					if (_oPresentMissionScreen != null) {
						SingletonBehaviour<UIManager>.Instance().DestroyUI(_oPresentMissionScreen);
					}
					_oPresentMissionScreen = SingletonBehaviour<UIManager>.Instance().LoadUI("Missions/CompleteScreen");
					// Places the new screen at the main camera's position.
					_oPresentMissionScreen.transform.position = Camera.main.transform.position;
				}
			}
		}
	}

	public static void ShowEndScreen()
	{
		if (_oPresentMissionScreen != null) {
			UnityEngine.Object.Destroy(_oPresentMissionScreen);
		}
		_oPresentMissionScreen = SingletonBehaviour<UIManager>.Instance().LoadUI("Missions/EndScreen");
		_oPresentMissionScreen.transform.position = Camera.main.transform.position;
	}


	public static void ShowStartScreen()
	{
		// The start screen is created on the first call only. Later calls refresh that existing
		// instance.
		if (_oStartScreen == null) {
			_oStartScreen = SingletonBehaviour<UIManager>.Instance().LoadUI("Missions/StartScreen");
		}
		else {
			MissionStartScreen component = _oStartScreen.GetComponent<MissionStartScreen>();
			if (component != null) {
				component.Refresh();
			}
		}
	}

	public static void ShowPauseScreen()
	{
		if (_oPresentMissionScreen != null) {
			UnityEngine.Object.Destroy(_oPresentMissionScreen);
		}
		_oPresentMissionScreen = SingletonBehaviour<UIManager>.Instance().LoadUI("Missions/UIPauseScreen");
		_oPresentMissionScreen.GetComponent<UIPauseScreen>().RefreshView(UIPauseScreen.PauseType.None);
		_oPresentMissionScreen.transform.position = Camera.main.transform.position;
	}

	public static void DestoryPresentScreen()
	{
		if (_oPresentMissionScreen != null) {
			UnityEngine.Object.Destroy(_oPresentMissionScreen);
		}
	}
}
