/*
 * An in-room tutorial popup that sets its message key and a Spine animation. It reports clicks
 * anywhere on itself through OnClick and closes through OnClickOK or the Escape key. For the
 * animation named "xmas" it listens to Spine events that move the message through a fixed
 * sequence. The OK button stays hidden until that sequence has been shown once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class UITeachInRoom : MonoBehaviour, IPointerClickHandler
{
    // teach text key setting
    [SerializeField]
    private TextKeySetting m_textKeySetting;

    // teach character
    [SerializeField]
    private SkeletonAnimation m_skeletonAnimation;
    [SerializeField]
    private SkeletonAnimation m_scientist;
    [SerializeField]
    private Text m_additionalText;
    [SerializeField]
    private Button m_OKButton;

	const string TEXT_DEFAULT = "text_default";
	const string TEXT_BUBBLE = "text_bubble";
	const string TEXT_PRESENTS = "text_presents";
		
    public delegate void ClickCallback();
    public ClickCallback OnClick;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
            OnClick();

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is passed to GameManager.BackFunction with the TeachPopup priority, together
            // with OnClickOK as the action.
            Singleton<GameManager>.Instance().BackFunction((int)GameManager.BackPriority.TeachPopup, delegate()
            {
                OnClickOK();
            });
        }
    }

    public void OnClickOK()
    {
        SingletonBehaviour<GameController>.Instance().HideUITeachInRoom();
    }

    public void SetMessageKey(string key)
    {
        if (m_textKeySetting)
        {
            m_textKeySetting.Key = key;
        }
        if (m_scientist)
        {
        }
    }

    public void SetTeachAnim(string aniName)
    {
        if (m_skeletonAnimation)
        {            
            Spine.Animation anime = m_skeletonAnimation.state.Data.skeletonData.FindAnimation(aniName);
            // An animation name the skeleton data does not contain hides the character instead of
            // playing anything.
            if (anime == null)
            {
                m_skeletonAnimation.gameObject.SetActive(false);
            }
            else
            {
                m_skeletonAnimation.gameObject.SetActive(true);
                m_skeletonAnimation.state.SetAnimation(0, aniName, true);
            }

            m_additionalText.text = string.Empty;
            if (aniName == "xmas")
            {
                // XmasEvent is subscribed only here. On the first showing, the OK button stays
                // hidden until XmasEvent turns it back on.
                m_skeletonAnimation.state.Event += XmasEvent;
                if (!Global.isXMasTutorialShownOnce)
                {
                    m_OKButton.gameObject.SetActive(false);
                }
                else
                {
                    m_additionalText.text = TextHelper.Text("TXT_HOLIDAY_HUT_TUTORIAL_1");
                }
			}
		}
	}
	
    /// <summary>
    /// text_presents shows tutorial step 2 and text_bubble shows step 3. text_default checks the
    /// current key before replacing it with the controls text: if step 3 was showing, the sequence
    /// is marked as seen and the extra text and OK button appear.
    /// </summary>
    void XmasEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
		if ( e.Data.Name.Equals(TEXT_DEFAULT)) {
			if ( m_textKeySetting.Key == "TXT_HOLIDAY_HUT_TUTORIAL_3" ) {
				Global.isXMasTutorialShownOnce = true;
				m_additionalText.text = TextHelper.Text("TXT_HOLIDAY_HUT_TUTORIAL_1");
				m_OKButton.gameObject.SetActive(true);
			}
			SetMessageKey("TXT_ROOM_BOXING_CONTROLS");
		} else if (e.Data.Name.Equals(TEXT_PRESENTS)) {
			SetMessageKey("TXT_HOLIDAY_HUT_TUTORIAL_2");
		} else if (e.Data.Name.Equals(TEXT_BUBBLE)) {
			SetMessageKey("TXT_HOLIDAY_HUT_TUTORIAL_3");
		}
    }
}
