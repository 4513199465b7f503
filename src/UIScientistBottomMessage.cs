/*
 * Shows a scientist's speech line at the bottom of the UI. SetMessageKey puts a text key on the
 * label's TextKeySetting, plays a random talk animation, tells TutorialChecker which key was shown
 * and plays a random voice clip through AudioManager. Clicks are passed on to whatever delegate is
 * assigned to OnClick.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UIScientistBottomMessage : MonoBehaviour, IPointerClickHandler
{
	public const string ANI_NAME_SCIENTIST_IDLE = "mainscientist_idle";
	public const string ANI_NAME_SCIENTIST_TALK = "mainscientist_talk";

	// Unity's properties
	[SerializeField] Text m_text;
	[SerializeField] SkeletonAnimation m_scientist;
	[SerializeField] AudioClip[] m_scientistSounds;
	int lastSoundIndex = -1;
	public TextKeySetting m_textKeySetting;

	public delegate void ClickCallback();

	public ClickCallback OnClick;
		
	public void OnPointerClick (PointerEventData eventData)
	{
		if (OnClick != null)
			OnClick();
	}

	public void SetMessage(string msg)
	{
		if (m_text != null)
			m_text.text = msg;
	}

	public string GetMessageKey()
	{
		// Looks up the TextKeySetting on m_text the first time and keeps it for later calls.
		if (m_textKeySetting == null)
			m_textKeySetting = m_text.GetComponent<TextKeySetting>();
		
		return m_textKeySetting.Key;
	}

	public void SetMessageKey(string key)
	{
		if (m_text)
		{
			if (m_textKeySetting == null)
				m_textKeySetting = m_text.GetComponent<TextKeySetting>();
			
			if (m_textKeySetting)
				m_textKeySetting.Key = key;
		}
		
		if (m_scientist)
        {
            var track = m_scientist.state;

            if (track != null)
            {
                // The integer Random.Range leaves out its upper bound, so action is 1 to 4, giving
                // names such as "mainscientist_talk3". The clip plays once on track 0 and does not
                // loop.
                var action = UnityEngine.Random.Range(1, 5);

                track.SetAnimation(0, UIScientistBottomMessage.ANI_NAME_SCIENTIST_TALK + action, false);
            }
        }

		TutorialChecker.OnShowSpeechPopup (key);

		if (m_scientistSounds != null && m_scientistSounds.Length > 0) {
			int index;
			// Picks again until the clip differs from the one played last time. With only one clip
			// the loop ends at once, so that clip can repeat.
			do {
				index = UnityEngine.Random.Range (0, m_scientistSounds.Length);
			} while(index == lastSoundIndex && m_scientistSounds.Length > 1);

			SingletonBehaviour<AudioManager>.Instance ().Play (m_scientistSounds [index], transform);
			lastSoundIndex = index;
		}
	}


}
