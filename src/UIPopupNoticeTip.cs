/*
 * Shows and grants one notice reward. ShowFestivalByType activates the popup, records the reward
 * type and amount, shows the matching item view and plays a sound. OnClickBtnOK logs an analytics
 * event, grants the recorded reward, increments the saved "GiftToReward" step and has objParent
 * destroy the dialog.
 */
using System;
public class UIPopupNoticeTip : UnityEngine.MonoBehaviour
{
	public Notice objParent;
	public UnityEngine.AudioClip getGiftAudio;
	public UnityEngine.UI.Text ticketViewLable;
	public UnityEngine.UI.Text goldViewLable;
	public UnityEngine.GameObject itemTicketView;
	public UnityEngine.GameObject itemGoldView;
	public UnityEngine.GameObject itemGacha10View;
	public UnityEngine.GameObject itemCharacterView;
	private int rewardGold;
	private int sendCharId = 155;
	/// <summary>
	/// Set by ShowFestivalByType and read by OnClickBtnOK to pick how the reward is granted.
	/// </summary>
	private NoticeRewardType rewardType = NoticeRewardType.RewardGold;
	public void ShowFestivalByType(NoticeRewardType type, int gold = 0)
	{
		this.gameObject.SetActive(true);
		this.rewardType = type;
		this.rewardGold = gold;
		// Leaves exactly one of the four item views active. Only the ticket and gold views show
		// the amount, as "X" plus the number, e.g. "X1500".
		switch (type)
		{
		case NoticeRewardType.RewardTicket:
			this.itemTicketView.SetActive(true);
			this.itemGoldView.SetActive(false);
			this.itemGacha10View.SetActive(false);
			this.itemCharacterView.SetActive(false);
			this.ticketViewLable.text = "X" + gold;
			break;
		case NoticeRewardType.RewardGold:
			this.itemTicketView.SetActive(false);
			this.itemGoldView.SetActive(true);
			this.itemGacha10View.SetActive(false);
			this.itemCharacterView.SetActive(false);
			this.goldViewLable.text = "X" + gold;
			break;
		case NoticeRewardType.RewardGacha10:
			this.itemTicketView.SetActive(false);
			this.itemGoldView.SetActive(false);
			this.itemGacha10View.SetActive(true);
			this.itemCharacterView.SetActive(false);
			break;
		case NoticeRewardType.RewardSendCharacter:
			this.itemTicketView.SetActive(false);
			this.itemGoldView.SetActive(false);
			this.itemGacha10View.SetActive(false);
			this.itemCharacterView.SetActive(true);
			break;
		}
		SingletonBehaviour<AudioManager>.Instance().Play(this.getGiftAudio, base.transform);
	}
	public void OnClickBtnOK()
	{
		int giftTimes = PlayerPrefsX.GetInt("GetNoticeGiftTimes", 0);
		int rewardIndex = PlayerPrefsX.GetInt("GiftToReward", 0);
		// Month and day are zero-padded to two digits, so the concatenation parses to a fixed
		// yyyyMMdd-style integer.
		string text = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("D2") + DateTime.Now.Day.ToString("D2");
		int date = int.Parse(text);
		// Example: rewardIndex 0 and giftTimes 0 give "Notice_Activity_Progress_Gift1_1X_"
		// followed by the date number.
		StatisticsAnalytics.CustomEvent(string.Concat(new object[]
		{
			"Notice_Activity_Progress_Gift",
			rewardIndex + 1,
			"_",
			giftTimes + 1,
			"X_",
			date
		}));
		UIInfo uIInfo = SingletonBehaviour<UIManager>.Instance().InfoUI();
		// Each reward type increments and saves "GiftToReward", so the next NoticeQiXi opening
		// checks the following step.
		switch (this.rewardType)
		{
		case NoticeRewardType.RewardTicket:
			if (uIInfo != null)
			{
				uIInfo.ShowAddCardEffect(this.rewardGold);
			}
			rewardIndex++;
			PlayerPrefsX.SetInt("GiftToReward", rewardIndex);
			break;
		case NoticeRewardType.RewardGold:
			if (uIInfo != null)
			{
				uIInfo.ShowAddGoldEffect(this.rewardGold);
			}
			rewardIndex++;
			PlayerPrefsX.SetInt("GiftToReward", rewardIndex);
			break;
		case NoticeRewardType.RewardGacha10:
			SingletonBehaviour<UIManager>.Instance().MainUI().ShowCharacterGacha10();
			rewardIndex++;
			PlayerPrefsX.SetInt("GiftToReward", rewardIndex);
			break;
		case NoticeRewardType.RewardSendCharacter:
			// An already owned character gets its skins unlocked instead. If it was the trial
			// character, the trial globals are reset to 0.
			if (Singleton<CharacterManager>.Instance().IsUnlocked(this.sendCharId))
			{
				Singleton<CharacterManager>.Instance().UnlockOneSkins(this.sendCharId);
				if (this.sendCharId == Global.TRIAL_CHARID)
				{
					Global.TRIAL_CHARID = 0;
					Global.TRIAL_CHAR_TIME = 0;
					Global.TRIAL_EVENT_EVERY_PLAY_TIMES = 0;
				}
			}
			else
			{
				Singleton<CharacterManager>.Instance().Unlock(this.sendCharId);
			}
			Singleton<CharacterManager>.Instance().SetSelectedCharacter(this.sendCharId);
			MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
			if (mainRoom != null)
			{
				mainRoom.m_charsScroll.GoToTube(this.sendCharId, false);
			}
			// Removes one full GACHA_10_PRESENT from the gift count through a negative AddGift.
			Helper.AddGift(-1 * Global.GACHA_10_PRESENT);
			rewardIndex++;
			PlayerPrefsX.SetInt("GiftToReward", rewardIndex);
			break;
		}
		// Runs after any reward type, closing the dialog through objParent.
		this.objParent.DestoryDailog();
	}
}
