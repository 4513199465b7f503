/*
 * Shows the transition-room tutorial popup once. The last instance to start registers itself as a
 * static singleton. CheckTutorial destroys that instance if the tutorial was already taught, and
 * otherwise schedules the popup 1.6 seconds later. The popup pauses the game, and clicking it
 * closes the popup, resumes play and records the tutorial as done.
 */
using UnityEngine;

public class TutorialTeachTransitionRoom : MonoBehaviour {
    //--------------------------------------------------------------------------
    // Private variables
    //--------------------------------------------------------------------------
	private static TutorialTeachTransitionRoom m_instance;
    //--------------------------------------------------------------------------
    // Public Method
    //--------------------------------------------------------------------------
	public static TutorialTeachTransitionRoom Instance 
	{
		get { return m_instance; }
	}
	
	public static void CheckTutorial() {
		if(TutorialManager.IsTeachTransitionRoom) {
			if(m_instance != null) {
				// Destroy on the component removes only this script, not its GameObject.
				Destroy(m_instance);
				m_instance = null;
			}
		}
		else {
			if(m_instance != null) {
				m_instance.StartTutorial();
			}
		}
	}
	
	void Start () {
		// Registered in Start, so a CheckTutorial call made before Start finds no instance and
		// does nothing.
		m_instance = this;
	}
	
	public void StartTutorial() {
		// Invoke runs on scaled time, so the delay stretches or halts with Time.timeScale.
		Invoke("DelayShowTutorial", 1.6f);
	}
	
    //--------------------------------------------------------------------------
    // Private Method
    //--------------------------------------------------------------------------
	private void DelayShowTutorial() {
		GameController gcon = SingletonBehaviour<GameController>.Instance(); 
		if(gcon == null) {
			return;
		}
		
		gcon.SetGameState(GameController.eGameState.COMMON_PAUSE);

		UIScientistBottomMessage m_uiScientistMessageForRewindTutorial = 
			SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UIScientistBottomMessage>("UIScientistBottomMessageBlackBG");
		if(m_uiScientistMessageForRewindTutorial) {
			m_uiScientistMessageForRewindTutorial.SetMessageKey("TXT_TUTORIAL_TRANSITION_INTRO");
			// The handler captures gcon and the popup, so it can close the popup and resume play
			// after this method has returned.
			m_uiScientistMessageForRewindTutorial.OnClick = delegate () {
				SingletonBehaviour<UIManager>.Instance().DestroyUI(m_uiScientistMessageForRewindTutorial.gameObject, true);
				gcon.SetGameState(GameController.eGameState.PLAYING);
				TutorialManager.SetTutorial(TutorialManager.eEventSequence.TEACH_TRANSITION_ROOM, true);
			};
		}
	}
}
