using UnityEngine;

public class TutorialWakeUpCharacter : MonoBehaviour {

	#region Delegation
	
	public static event DelegateVV End = null;
	public static event DelegateVV Begin = null;
	
	#endregion
	#region Static Variables
	
	private static bool IsActived = false;
	
	public static bool IsRunning
	{
		get { return IsActived; }
	}
	#endregion

	#region Member Variables
	
	private CharacterManager.CharacterInfo		m_characterInfo;				//< 선택된 캐릭터
	private UIScientistBottomMessage			m_popupScientistBottomBC;		//< 과학자 튜토리얼
	private UISpeechBubble						m_speechBubble;					//< 말 풍선
	
	#endregion
	#region Event

	void Awake()
	{
		if(TutorialManager.IsTeachWakeUpCharacter)
		{
			return;
		}
		
		SingletonBehaviour< GameController >.Instance().OnLoadCharacterInMainRoom	+= OnLoadCharacter;
	}

	void OnDestroy()
	{
		SingletonBehaviour< GameController >.Instance().OnLoadCharacterInMainRoom	-= OnLoadCharacter;
		
		// 현재 선택된 캐릭터의 리스너 삭제
		OnLoadCharacter(null);
		
		if(m_popupScientistBottomBC)
		{
			SingletonBehaviour<UIManager>.Instance().DestroyUI(m_popupScientistBottomBC.gameObject, true);
			m_popupScientistBottomBC	= null;
		}
		
		if(m_speechBubble)
		{
			SingletonBehaviour<UIManager>.Instance().DestroyUI(m_speechBubble.gameObject, true);
			m_speechBubble	= null;
		}
		
		IsActived		= false;
		End				= null;
		Begin			= null;
	}

	#endregion
	#region User Method
	
	/// <summary>
	/// 튜토리얼로 선택된 캐릭터 정보변경
	/// </summary>
	/// <param name="info">선택된 캐릭터</param>
	private void OnLoadCharacter(CharacterManager.CharacterInfo info)
	{
		// 선택된 캐릭터가 있을시
		if(m_characterInfo != null) {
			m_characterInfo.OnCoolDownEnd	-= OnCoolDownEnd;
		}
		
		m_characterInfo		= info;
		
		// 선택된 캐릭터가 있을시
		if(m_characterInfo != null) {
			m_characterInfo.OnCoolDownEnd	+= OnCoolDownEnd;
		}
	}
	
	/// <summary>
	/// 메인룸 위치하는지 확인
	/// </summary>
	/// <value>판별</value>
	private bool IsInMainRoom {
		get {
			
			var mover	= GameCamera.Instance.Mover;
			if(!mover) {
				return false;
			}
			
			return mover.IsAtMainRoom();
		}
	}
	
	/// <summary>
	/// 등록된 아이템 쿨타임 종료시 호출
	/// </summary>
	private void OnCoolDownEnd() 
	{
		// 메인룸이 아닐시에는 실행하지 않음
		if(!IsInMainRoom) {
			return;
		}
		
		if(IsActived) {
			if(m_characterInfo != null) {
				m_characterInfo.OnCoolDownEnd	-= OnCoolDownEnd;
			}
			
			FinishTutorial();
		}
	}
	
	/// <summary>
	///	튜토리얼 실행
	/// </summary>
	public void RunTutorial()
	{
		if(m_popupScientistBottomBC == null) {
			m_popupScientistBottomBC = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UIScientistBottomMessage>(
				"UIScientistBottomMessageBlackBG"
				);
		}
		
		if(m_popupScientistBottomBC)
		{
			m_popupScientistBottomBC.SetMessageKey("TXT_COOLDOWN_INTRO");
			// 말풍선 오픈
			m_popupScientistBottomBC.OnClick	= () =>
			{
				if(m_speechBubble == null) {
					m_speechBubble = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UISpeechBubble>(
						"UISpeechBubble"
						);
				}
				
				if(m_speechBubble) {
					m_speechBubble.SetTextKey("TXT_TUTORIAL_SCIENTIST_WAKE_UP");
				}
				
				if(m_popupScientistBottomBC) {
					SingletonBehaviour<UIManager>.Instance().DestroyUI(
						m_popupScientistBottomBC.gameObject, true
						);
					m_popupScientistBottomBC = null;
				}
				
				// 튜토리얼 완료
				FinishTutorial();
			};
		}

		IsActived		= true;
		
		//시작했음을 알림
		if(Begin != null) {
			Begin();
		}
	}
	
	private void FinishTutorial()
	{
		// 튜토리얼 변경
		var tutorialManager		= SingletonBehaviour<TutorialManager>.Instance();
		if(!tutorialManager) {
			return;
		}
		
		if(tutorialManager.IsTutorialFinished(TutorialManager.eEventSequence.TEACH_WAKEUP_CHARACTER)) {
			// 예외처리
			Destroy(this); // taught at the click: the cooldown's end takes the speech bubble down
			return;
		}
		
		tutorialManager.SetTutorialFinished(TutorialManager.eEventSequence.TEACH_WAKEUP_CHARACTER, true);
		
		//완료했음을 알림
		if(End != null) {
			End();
		}
		
		// the speech bubble stays until the cooldown ends
		if(m_speechBubble == null) {
			Destroy(this);
		}
	}
	#endregion
}
