/*
 * Drives a gift-progress notice. OnEnable loads the saved reward step and picks either the
 * progress view or the finished view. It shows a buy button for a locked character, then starts a
 * coroutine that slides the progress icon toward the current gift count. When the slide ends,
 * CheckPresent asks popupTip to show the reward for the current step if its threshold is met, and
 * the popup saves the advanced step. Static fields keep the last animated position and count
 * between instances, so each opening animates only the new gain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class NoticeQiXi : MonoBehaviour
{
	/// <summary>
	/// Track width in local units. Together with initPosX it maps a fill fraction to an icon x: 0
	/// gives -435 and 1 gives 365.
	/// </summary>
	public static float barLength = 800f;
	public static float initPosX = -435f;
	/// <summary>
	/// Static, so the last icon position and gift count (progressStartGift, initially 0) outlive
	/// this instance, and the next opening starts from them.
	/// </summary>
	public static float progressStartPos = NoticeQiXi.initPosX;
	public static float progressStartGift;
	public UIPopupNoticeTip popupTip;
	public ProgressBar progress;
	[Header("progress label")]
	public List<Text> upLabel;
	public List<Text> downLabel;
	public GameObject progressVFX;
	public GameObject btnSantaBuy;
	public Text priceLabel;
	private int startAnimGift;
	private int endAnimGift;
	/// <summary>
	/// Per-step thresholds, taken from Global.GACHA_10_PRESENT_PERCENT and indexed by giftToReward.
	/// </summary>
	private int[] giftToRewardNums;
	[HideInInspector]
	public int giftToReward;
	/// <summary>
	/// CheckPresent passes entries 0 and 2 as gold amounts and entries 1 and 3 as ticket counts.
	/// </summary>
	private int[] rewardGold;
	private int buyCharId = 150;
	public GameObject fingerTutorial;
	public UIScientistBottomMessage scientistTutorial;
	public GameObject TipEndContent;
	public GameObject TipNowContent;
	public GameObject pageDotContent;
	public GameObject progressIcon;
	public List<GameObject> progressItem;
	public Text progressText;
	public GameObject progressOver;
	public GameObject progressContent;
	private void Awake()
	{
	}
	private void OnEnable()
	{
		if (this.progressVFX)
		{
			this.progressVFX.SetActive(false);
		}
		// Must be loaded before the view switch below and before the coroutine's CheckPresent,
		// since both index by it.
		this.giftToReward = PlayerPrefsX.GetInt("GiftToReward", 0);
		this.giftToRewardNums = Global.GACHA_10_PRESENT_PERCENT;
		this.rewardGold = new int[]
		{
			1500,
			12,
			4000,
			30,
			10
		};
		// An index above 4 means steps 0 to 4 are all claimed, so the finished view replaces the
		// progress content.
		if (this.giftToReward > 4)
		{
			this.progressOver.SetActive(true);
			this.progressContent.SetActive(false);
		}
		else
		{
			this.progressOver.SetActive(false);
			this.progressContent.SetActive(true);
		}

		// The buy button and its price appear only while character 150 is locked.
		if (!Singleton<CharacterManager>.Instance().IsUnlocked(this.buyCharId))
		{
			this.btnSantaBuy.SetActive(true);
			this.priceLabel.text = this.GetCharacterPrice();
		}
		else
		{
			this.btnSantaBuy.SetActive(false);
		}
		if (Global.FESTIVAL_EVENT)
		{
			this.TipEndContent.SetActive(true);
			this.TipNowContent.SetActive(false);
			this.pageDotContent.SetActive(false);
		}
		else
		{
			this.TipEndContent.SetActive(true);
			this.TipNowContent.SetActive(false);
			this.pageDotContent.SetActive(false);
		}
		// Starts the icon where the previous opening left it, keeping y and z.
		this.progressIcon.transform.localPosition = new Vector3(NoticeQiXi.progressStartPos, this.progressIcon.transform.localPosition.y, this.progressIcon.transform.localPosition.z);
		this.progressText.text = NoticeQiXi.progressStartGift + string.Empty;
		base.StartCoroutine(this.ShowCatProgressAnim());
	}
	public void EnableNoticeTutorial()
	{
		if (this.scientistTutorial != null)
		{
			this.scientistTutorial.gameObject.SetActive(true);
			this.scientistTutorial.SetMessageKey("TXT_TUTORIAL_RED_PACKET_1");
			this.scientistTutorial.OnClick = delegate
			{
				if (this.scientistTutorial)
				{
					if (this.scientistTutorial.m_textKeySetting.Key == "TXT_TUTORIAL_RED_PACKET_1")
					{
						this.scientistTutorial.SetMessageKey("TXT_TUTORIAL_RED_PACKET_2");
					}
					else
					{
						this.scientistTutorial.gameObject.SetActive(false);
						this.fingerTutorial.SetActive(true);
					}
				}
			};
		}
	}
	/// <summary>
	/// The gift count is capped at 1500 before mapping. Example: barValue 0.5 gives targetPos -435
	/// + 400 = -35. From -435 the speed is 40 per step, so ten steps of 0.1 s reach -35 in about a
	/// second, while the text counts up by a tenth of the gain per step.
	/// </summary>
	private IEnumerator ShowCatProgressAnim()
	{
		int gift = Helper.GetGift();
		if (gift > 1500)
		{
			gift = 1500;
		}
		float barValue = (float)gift / (float)Global.GACHA_10_PRESENT;
		float targetPos = NoticeQiXi.initPosX + NoticeQiXi.barLength * barValue;
		float targetGift = (float)gift;
		float giftSpeed = (targetGift - NoticeQiXi.progressStartGift) * 0.1f;
		float progressGift = NoticeQiXi.progressStartGift;
		float speed = (targetPos - NoticeQiXi.progressStartPos) * 0.1f;
		// Markers at or left of the icon, with a 5-unit tolerance, are shown and the rest hidden,
		// so passed milestones are visible before the move.
		foreach (GameObject current in this.progressItem)
		{
			if (current.transform.localPosition.x <= this.progressIcon.transform.localPosition.x + 5f)
			{
				current.SetActive(true);
			}
			else
			{
				current.SetActive(false);
			}
		}
		int i = 0;
		// Runs only when the target lies to the right of the start. When it is equal or lower, the
		// icon jumps straight to the target below.
		while (i < 10 && speed > 0f)
		{
			this.progressIcon.transform.localPosition += Vector3.right * speed;
			progressGift += giftSpeed;
			this.progressText.text = (int)progressGift + string.Empty;
			i++;
			yield return new WaitForSeconds(0.1f);
		}
		// Snaps to the exact target, dropping float drift from the ten additions.
		this.progressIcon.transform.localPosition = new Vector3(targetPos, this.progressIcon.transform.localPosition.y, this.progressIcon.transform.localPosition.z);
		foreach (GameObject item in this.progressItem)
		{
			if (item.transform.localPosition.x <= this.progressIcon.transform.localPosition.x + 5f)
			{
				item.SetActive(true);
			}
			else
			{
				item.SetActive(false);
			}
		}
		this.progressText.text = gift + string.Empty;
		// Saving the target here is what makes the next opening start from it.
		NoticeQiXi.progressStartPos = targetPos;
		NoticeQiXi.progressStartGift = targetGift;
		this.CheckPresent();
		yield break;
	}
	/// <summary>
	/// Fills the slider from startAnimGift to endAnimGift in steps of one fifteenth of the gap
	/// every 0.1 s, but only when the gap exceeds 10; otherwise it sets the final value at once. It
	/// then saves endAnimGift and offers gold for steps 0 and 1, or a ten-draw for later steps,
	/// once the threshold is met.
	/// </summary>
	private IEnumerator ShowProgressAnim()
	{
		float gap = (float)(this.endAnimGift - this.startAnimGift);
		float gapSeconds = gap / 15f;
		this.progress.maxValue = 1f;
		if (gap > 10f)
		{
			this.progressVFX.SetActive(true);
			this.progressVFX.transform.localPosition = new Vector3(-220f + 500f * this.progress.value, this.progressVFX.transform.localPosition.y);
			int i = 0;
			while (gap > 0f)
			{
				i++;
				this.progress.value = ((float)this.startAnimGift + gapSeconds * (float)i) / (float)Global.GACHA_10_PRESENT;
				gap -= gapSeconds;
				this.progressVFX.transform.localPosition = new Vector3(-280f + 500f * this.progress.value, this.progressVFX.transform.localPosition.y);
				yield return new WaitForSeconds(0.1f);
			}
		}
		this.progressVFX.SetActive(false);
		this.progress.value = (float)this.endAnimGift / (float)Global.GACHA_10_PRESENT;
		PlayerPrefsX.SetInt("NoticeUIGiftNum", this.endAnimGift);
		if (this.endAnimGift >= this.giftToRewardNums[this.giftToReward])
		{
			if (this.giftToReward < 2)
			{
				this.popupTip.ShowFestivalByType(NoticeRewardType.RewardGold, this.rewardGold[this.giftToReward]);
			}
			else
			{
				this.popupTip.ShowFestivalByType(NoticeRewardType.RewardGacha10, 0);
			}
		}
		yield break;
	}
	/// <summary>
	/// Uses the live, uncapped gift count. Steps 0 and 2 give gold (1500, 4000), steps 1 and 3 give
	/// tickets (12, 30), and any other step gives a ten-draw.
	/// </summary>
	private void CheckPresent()
	{
		if (Helper.GetGift() >= this.giftToRewardNums[this.giftToReward])
		{
			if (this.giftToReward == 1 || this.giftToReward == 3)
			{
				this.popupTip.ShowFestivalByType(NoticeRewardType.RewardTicket, this.rewardGold[this.giftToReward]);
			}
			else if (this.giftToReward == 0 || this.giftToReward == 2)
			{
				this.popupTip.ShowFestivalByType(NoticeRewardType.RewardGold, this.rewardGold[this.giftToReward]);
			}
			else
			{
				this.popupTip.ShowFestivalByType(NoticeRewardType.RewardGacha10, 0);
			}
		}
	}
	private void Update()
	{
	}
	/// <summary>
	/// Closing is refused while the progress effect is visible, whereas DestoryDailog destroys
	/// without that check.
	/// </summary>
	public void Close()
	{
		if (this.progressVFX && this.progressVFX.activeSelf)
		{
			return;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
	public void DestoryDailog()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
	/// <summary>
	/// Purchase callback: a success closes through Close, so the effect guard still applies.
	/// </summary>
	private void purchaserResult(bool result)
	{
		if (result)
		{
			this.Close();
		}
	}
	/// <summary>
	/// The purchase starts only when a main room is loaded, but the analytics event is sent either
	/// way.
	/// </summary>
	public void BtnBuy()
	{
		MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
		if (mainRoom != null)
		{
			mainRoom.m_charInfoPanel.PurchaseCharacter(this.buyCharId, new CharInfo.PurchaserResultDelegate(this.purchaserResult));
		}
		StatisticsAnalytics.CustomEvent("Notice_Santa_BtnBuy");
	}
	/// <summary>
	/// Looks up the store product "character" + buyCharId, e.g. "character150", and returns its
	/// formatted price.
	/// </summary>
	public string GetCharacterPrice()
	{
		string cashCode = "character" + this.buyCharId;
		return ProductData.FindProductCharacter(cashCode).formattedPrice;
	}
}
