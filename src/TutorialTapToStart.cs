/*
 * Marks the tap-to-start tutorial finished if it is not already, then destroys the speech bubble
 * UI by its resource name.
 */
using UnityEngine;

public class TutorialTapToStart : MonoBehaviour
{
    public void FinishedTutorial()
    {
        var tutorialManager = SingletonBehaviour<TutorialManager>.Instance();
        // The speech bubble is destroyed even when no tutorial manager exists.
        if(tutorialManager && !tutorialManager.IsTutorialFinished(TutorialManager.eEventSequence.TAP_TO_START))
        {
            tutorialManager.SetTutorialFinished(TutorialManager.eEventSequence.TAP_TO_START, true);
        }

        // >> Destroy UI popup
        SingletonBehaviour<UIManager>.Instance().DestroyUI(EUIResource.UISpeechBubble.ToString(), true);
    }
}
