/*
 * Runs the random character tutorial as a bottom popup whose click records the tutorial as taught
 * and removes this component.
 */
using UnityEngine;

public class TutorialRandomCharacter : MonoBehaviour {

	#region Member Variables
	
	private UIScientistBottomMessage	m_popupBC;
	private UISpeechBubble				m_speechBubble;
	
	private bool isActivte;
	
	#endregion

	#region Event Method
	
	void Awake()
	{
		isActivte = false;
	}
	
	void OnEnable() {
		// Once the tutorial is taught, the component removes itself as soon as it is enabled.
		if(TutorialManager.IsTeachRandomCharacter) {
			OnFinished();
			return;
		}
	}
	#endregion
	#region User Method
	
	/// <summary>
	///	튜토리얼 실행
	/// </summary>
	public void RunTutorial()
	{
		// Nothing is shown while another scientist bottom message is up.
		if(Global.IsShowScientistBottom) {
			return;
		}
		
		if(m_popupBC == null) {
			// The popup is created only once and reused on later calls.
			m_popupBC	= SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UIScientistBottomMessage>(
				"UIScientistBottomMessageBlackBG"
				);
		}
		
		if(m_popupBC) {
			m_popupBC.SetMessageKey("TXT_TUTORIAL_RANDOM_CHARACTER");
			
			// 말풍선 오픈
			m_popupBC.OnClick	= () =>
			{
				if(m_speechBubble) {
					m_speechBubble.SetTextKey("TXT_TUTORIAL_RANDOM_CHARACTER");
				}
				
				if(m_popupBC) {
					// The popup is destroyed and its reference cleared before the tutorial is
					// marked finished.
					SingletonBehaviour<UIManager>.Instance().DestroyUI(m_popupBC.gameObject, true);
					m_popupBC	= null;
				}
				
				// 튜토리얼 완료
				FinishTutorial();
			};
		}
		
	}
	
	/// <summary>
	/// 튜토리얼 완료
	/// </summary>
	public void FinishTutorial()
	{
		// The taught flag is stored before the component goes away.
		TutorialManager.SetTutorial(
			TutorialManager.eEventSequence.TEACH_RANDOM_CHARACTER, true
			);
		OnFinished();
	}
	
	private void OnFinished() {
		isActivte	= true;
		// Only this component is destroyed; the GameObject stays.
		Destroy(this);
	}
	#endregion
}
