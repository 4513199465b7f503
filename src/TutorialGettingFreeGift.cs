using UnityEngine;

public class TutorialGettingFreeGift : MonoBehaviour {

	//==========================================================
	//
	//	일반 튜토리얼 함수
	//
	//==========================================================
	
	#region 일반 튜토리얼 함수
	
	public void TutorialFinished()
	{
		var tutorialManager	= SingletonBehaviour< TutorialManager >.Instance();
		if(tutorialManager)
		{
			// 선물 받기 튜토리얼을 완료하지 않았을 경우
			if(!tutorialManager.IsTutorialFinished(TutorialManager.eEventSequence.GETTING_FREE_GIFT))
			{
				tutorialManager.SetTutorialFinished(TutorialManager.eEventSequence.GETTING_FREE_GIFT, true);
			} // fi TutorialManager.eEventSequence.GETTING_FREE_GIFT
		} // fi TutorialManager
	} // TutorialFinished()
		
	#endregion
	
} // TutorialGettingFreeGift
