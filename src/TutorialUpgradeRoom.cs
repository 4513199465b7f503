/*
 * Runs the upgrade-room tutorial, gated by the static CannotRunning flag. On enable it hides the
 * listed buttons and, after two seconds, opens a scientist popup whose clicks walk through the
 * message keys. Past the last key it destroys the popup, shows the buttons again and marks the
 * tutorial finished.
 */
using UnityEngine;

public class TutorialUpgradeRoom : MonoBehaviour
{
	const float TIME_DELAY = 2.0f;

    const string FUN_NAME_START_POPUP = "StartPopup";

	/// <summary>
	/// Static and public, so one switch covers every instance; it starts true, so nothing runs
	/// until other code clears it before enable.
	/// </summary>
	public	static	bool	CannotRunning = true;

    [SerializeField]
    GameObject[]    m_buttons;
    [SerializeField]
    string[]        m_messagesKey;

    int                         m_indexMessage;
    UIScientistBottomMessage    m_popupScientistBottomBC;

    // Auto call back.
    void OnEnable()
    {
		// Checked only on enable, so clearing the flag later has no effect until the object is
		// enabled again.
		if (CannotRunning)
			return;

		TutorialManager tutorialManager = SingletonBehaviour<TutorialManager>.Instance();
        if (tutorialManager == null)
            return;

        // >> The tutorial was done.
        if (tutorialManager.IsTutorialFinished(TutorialManager.eEventSequence.UPGRADE_ROOM))
            return;

        for (int nCnt = 0; nCnt < m_buttons.Length; nCnt++)
        {
            if (m_buttons[nCnt] != null)
                m_buttons[nCnt].SetActive(false);
        }

        Invoke(FUN_NAME_START_POPUP, TIME_DELAY);
    }

    void StartPopup()
    {
        m_indexMessage = 0;

		if( m_popupScientistBottomBC == null ) {
			m_popupScientistBottomBC = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UIScientistBottomMessage>(EUIResource.UIScientistBottomMessageBlackBG.ToString());
		}

        ShowNextMessage();
        if (m_popupScientistBottomBC)
        {
            m_popupScientistBottomBC.OnClick = ShowNextMessage;
        }
    }
    
    void ShowNextMessage()
    {
        // An empty key array ends the tutorial on the first call, so the buttons come back as soon
        // as the delay passes.
        if (m_indexMessage >= m_messagesKey.Length)
        {
            if (m_popupScientistBottomBC)
            {
				SingletonBehaviour<UIManager>.Instance().DestroyUI(m_popupScientistBottomBC.gameObject, true);
            }
            for (int nCnt = 0; nCnt < m_buttons.Length; nCnt++)
            {
                if (m_buttons[nCnt] != null)
                    m_buttons[nCnt].SetActive(true);
            }

            TutorialManager tutorialManager = SingletonBehaviour<TutorialManager>.Instance();
            if (tutorialManager != null)
            {
                tutorialManager.SetTutorialFinished(TutorialManager.eEventSequence.UPGRADE_ROOM, true);
            }
            return;
        }

        if (m_popupScientistBottomBC)
        {
            m_popupScientistBottomBC.SetMessageKey(m_messagesKey[m_indexMessage++]);
        }
    }
}
