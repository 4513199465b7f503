/*
 * Shows a one-time skill introduction when the active character has id 106. CheckTutorial marks
 * the tutorial as seen and schedules StartTutorial. StartTutorial pauses both the game state and
 * time, then opens a message popup whose click restores both.
 */
using UnityEngine;

public class TutorialTeachSkill : MonoBehaviour
{
	const int TURBIT_CHARACTER_ID = 106;

	float m_timeScale;

	SkillEffectKiller m_skill;
	TutorialTeachSkill()
	{
	}

	public void CheckTutorial()
	{
		// Once the tutorial has been taught, only this component is removed, so later calls do
		// nothing.
		if (TutorialManager.IsTeachSkill)
		{
			Object.Destroy(this);
			return;
		}

		CharacterBase chara = SingletonBehaviour<GameController>.Instance().GetCharacter();
		if (chara == null)
		{
			return;
		}
		if (chara.GetCharacterID() != TURBIT_CHARACTER_ID)
		{
			return;
		}

		TutorialManager.SetTutorial(TutorialManager.eEventSequence.TEACH_SKILL, true);

		// スキル演出を見えるようにする
		Invoke("StartTutorial", 0.2f);
	}

	void DelayStartTutorial()
	{
		// Unsubscribing first keeps this handler from firing again on a later time scale event.
		m_skill.onTimeScaleOver -= DelayStartTutorial;

		TutorialManager.SetTutorial(TutorialManager.eEventSequence.TEACH_SKILL, true);
		StartTutorial();
	}

	void StartTutorial()
	{

		GameController gcon = SingletonBehaviour<GameController>.Instance();
		if (gcon == null)
		{
			return;
		}
		gcon.SetGameState(GameController.eGameState.COMMON_PAUSE);
		// The current scale is saved so the click handler can restore it instead of assuming 1.
		m_timeScale = Time.timeScale;
		Time.timeScale = 0.0f;
		UIScientistBottomMessage m_uiScientistMessageForRewindTutorial = SingletonBehaviour<UIManager>.Instance().CreateUIPopup<UIScientistBottomMessage>(
			"UIScientistBottomMessageBlackBG");
		if (m_uiScientistMessageForRewindTutorial)
		{
			m_uiScientistMessageForRewindTutorial.SetMessageKey("TXT_TURBIT_SKILL_INTRO");
			// Time stays frozen until this click handler runs; it restores the scale, removes the
			// popup and sets the game back to PLAYING.
			m_uiScientistMessageForRewindTutorial.OnClick = () =>
			{
				Time.timeScale = m_timeScale;
				SingletonBehaviour<UIManager>.Instance().DestroyUI(m_uiScientistMessageForRewindTutorial.gameObject, true);
				gcon.SetGameState(GameController.eGameState.PLAYING);
			};
		}
	}
};
