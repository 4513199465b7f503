/*
 * Runs the scientist introduction once the intro screen is over. After a delay it opens a bottom
 * message popup and steps through the configured message keys, one per click. Past the last key it
 * closes the popup and marks the tutorial finished with the tutorial manager. Update polls the
 * intro flag behind a one-shot guard, and Invoke finds StartTutorial by name, so the constant must
 * match the method name.
 */
using UnityEngine;

public class TutorialIntroduceScientist : MonoBehaviour {
    const string FUN_NAME_START_TUTORIAL = "StartTutorial";

    [SerializeField]
    private float m_delayTime;
    [SerializeField]
    private string[] m_messagesKey;

    private int m_indexMessage;
    private bool m_canRun = true;
    private UIScientistBottomMessage m_popupScientistBottomBC;

    // Update is called once per frame
    void Update () {
        if(UIIntroScreen.IsOver && m_canRun) {
            // Cleared before the check so it runs once per component instance, even when the
            // tutorial is already finished.
            m_canRun = false;

            CheckTutorial();
        }
    }

    public void CheckTutorial() {
        TutorialManager tutorialManager = SingletonBehaviour<TutorialManager>.Instance();
        if(!tutorialManager) return;

        // >> The tutorial was done.
        if(tutorialManager.IsTutorialFinished(TutorialManager.eEventSequence.INTRODUCE_SCIENTIST))
            return;
        
        Invoke(FUN_NAME_START_TUTORIAL, m_delayTime);
    }

    private void StartTutorial() {
        // Rewinds to the first key, and the popup is created before ShowNextMessage needs it.
        m_indexMessage = 0;

        ShowScientistMessagePopup();

        ShowNextMessage();
        if(m_popupScientistBottomBC) {
            m_popupScientistBottomBC.OnClick = ShowNextMessage;
        }
    }
    
    private void ShowNextMessage() {
        // With three keys, StartTutorial shows key 0, two clicks show keys 1 and 2, and the third
        // click ends the tutorial; an empty array ends it at once.
        if(m_indexMessage >= m_messagesKey.Length) {
            FinishedTutorial();
            return;
        }

        if(m_popupScientistBottomBC) {
            m_popupScientistBottomBC.SetMessageKey(m_messagesKey[m_indexMessage++]);
        }
    }

    private void FinishedTutorial() {
        HideScientistMessagePopup();

        TutorialManager tutorialManager = SingletonBehaviour<TutorialManager>.Instance();
        if(!tutorialManager) return;

        // >> The tutorial was done.
        if(tutorialManager.IsTutorialFinished(TutorialManager.eEventSequence.INTRODUCE_SCIENTIST))
            return;

        tutorialManager.SetTutorialFinished(TutorialManager.eEventSequence.INTRODUCE_SCIENTIST, true);
    }
    
    private void ShowScientistMessagePopup() {
        if(m_popupScientistBottomBC == null) {
            m_popupScientistBottomBC = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UIScientistBottomMessage>(EUIResource.UIScientistBottomMessageBlackBG.ToString());
        }
    }

    private void HideScientistMessagePopup() {
        if(m_popupScientistBottomBC)
            SingletonBehaviour<UIManager>.Instance().DestroyUI(m_popupScientistBottomBC.gameObject, true);
    }

}
