/*
 * Shows a two-message select-character tutorial on enable, but only when make-a-minion is done,
 * unlock-new-room is not running and select-character is not set. It waits one second through
 * Invoke by name and then creates a scientist popup. The first click swaps in the second message,
 * and the next click marks the tutorial finished and destroys the popup.
 */
using UnityEngine;

public class TutorialSelectCharacter : MonoBehaviour {
	private UIScientistBottomMessage m_popupScientistBottomBC;

    void OnEnable()
    {
        CheckTutorial();
    }

    void CheckTutorial()
    {
        // >> The tutorial is running unlock new room stage.
        if (TutorialManager.IsUnlockNewRoom)
            return;

        // >> Check tutorial make a minion is done
        if (!TutorialManager.IsMakeMinion)
            return;

        var selectedCharacter = TutorialManager.IsSelectCharacter;

        // >> Show tutorial about select character.
        if (selectedCharacter == false)
        {
			Invoke("ShowTutorial", 1.0f );
        }
    }

	void ShowTutorial() {
		CameraMove cameraMover = GameCamera.Instance.Mover;
		// No popup appears when the game camera has no mover.
		if (cameraMover != null) 
		{
			// >> create
			m_popupScientistBottomBC = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UIScientistBottomMessage>(EUIResource.UIScientistBottomMessageBlackBG.ToString());
            if (m_popupScientistBottomBC)
			{
				m_popupScientistBottomBC.SetMessageKey("TXT_TUTORIAL_NEW_MINION_A");
				m_popupScientistBottomBC.OnClick = () => { ShowNextMessage(); };
			}
		}
	}

	void ShowNextMessage() 
	{
		if (m_popupScientistBottomBC) 
		{
			// Progress is read back from the popup's current key: A moves on to B, and B finishes.
			string	key = m_popupScientistBottomBC.GetMessageKey();
			if( key == "TXT_TUTORIAL_NEW_MINION_B" )
			{
				TutorialFinished();
				return;
			}
			m_popupScientistBottomBC.SetMessageKey("TXT_TUTORIAL_NEW_MINION_B");
		}
	}

    public void TutorialFinished()
    {
        var tutorialManager = SingletonBehaviour<TutorialManager>.Instance();
        if (!tutorialManager)
            return;

        if (!tutorialManager.IsTutorialFinished(TutorialManager.eEventSequence.SELECT_CHARACTER))
        {
            tutorialManager.SetTutorialFinished(TutorialManager.eEventSequence.SELECT_CHARACTER, true);

            CheckTutorial();
        }

		// >> Destroy UI scientist message
		SingletonBehaviour<UIManager>.Instance().DestroyUI(m_popupScientistBottomBC.gameObject, true);
    }
}
