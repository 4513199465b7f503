/*
 * On enable, shows the back button only while the unlock-new-room tutorial flag is set;
 * FinishedTutorial sets that flag through the static setter when it is not already set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUnlockNewRoom : MonoBehaviour{
    [SerializeField]
    Button      m_back;
    [SerializeField]
    Button      m_share;
    [SerializeField]
    Button      m_play;
    float       m_playBtnInitPosX = 160;

    // Auto call back.
    void OnEnable()
    {
        CheckTutorial();
    }

    void CheckTutorial()
    {
        var tutorialManager = SingletonBehaviour<TutorialManager>.Instance();
        // Without a manager instance, the back button keeps its current state.
        if (!tutorialManager)
            return;

        var tutorialRunning = TutorialManager.IsUnlockNewRoom;

        if (m_back)
            m_back.gameObject.SetActive(tutorialRunning);
    }

    public void FinishedTutorial()
    {
        if (TutorialManager.IsUnlockNewRoom)
            return;

        TutorialManager.SetTutorial(TutorialManager.eEventSequence.UNLOCK_NEW_ROOM, true);
    }
}
