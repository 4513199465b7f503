/*
 * A Unity popup that animates a gift progress bar from the last count shown to the player's
 * current count, then offers a reward popup for the current tier. OnEnable reads the saved reward
 * tier and picks which tier icon to show. It also shows a buy button if the fixed character is
 * still locked, clamps the gift counts and starts ShowProgressAnim. ShowProgressAnim ends by
 * calling CheckPresent. The static start values outlive each instance, so the next opening
 * animates only the gifts gained since then. Close does nothing while a progress effect is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Notice : MonoBehaviour
{
    /// <summary>
    /// Last animated counts, shared by every instance; each animation writes its end value back
    /// here when it finishes.
    /// </summary>
    public static int progressStartGoldGift = 0;
    public static int progressStartGift = 0;

	public UIPopupNoticeTip  popupTip;
	public ProgressBar progress;
	public ProgressBar progressMoonGirl;
	public GameObject progressVFX;
	public GameObject progressVFXMoonGirl;
    
	public static float barLength = (float)800;
	public static float initPosX  = (float)-435;
	
	public GameObject btnSantaBuy;
	public Text        priceLabel;
    /// <summary>
    /// Used for the unlock check, the price lookup and the purchase call.
    /// </summary>
    int buyCharId = 158; //聖誕禮物
    public GameObject gachaCharIcon;
    public GameObject gacha10Icon;


    int startAnimGift;
    int endAnimGift;

    int startAnimGoldGift;
    int endAnimGoldGift;

    int[] giftToRewardNums;

    /// <summary>
    /// Saved tier index into giftToRewardNums and rewardGold; OnEnable folds values above 4 back
    /// into 0–4.
    /// </summary>
    [HideInInspector] public int giftToReward = 0; //第幾種獎勵

    /// <summary>
    /// Indexed by tier: entries 0 and 2 are shown as gold rewards and entries 1 and 3 as ticket
    /// rewards; entry 4 is not read by CheckPresent.
    /// </summary>
    int[] rewardGold;

    public GameObject fingerTutorial;
    public UIScientistBottomMessage scientistTutorial;

    public GameObject TipEndContent;
    public GameObject TipNowContent;
    public GameObject progressContent;
    
	void Awake()
	{
	}

	// Use this for initialization
	void OnEnable()
    {
        if (progressVFX)
            progressVFX.SetActive(false);

        if (progressVFXMoonGirl)
            progressVFXMoonGirl.SetActive(false);

        giftToReward = PlayerPrefsX.GetInt("GiftToReward", 0);
        
        giftToRewardNums = Global.GACHA_10_PRESENT_PERCENT;

        rewardGold = new int[] {
            1500,
            12,
            4000,
            30,
            10
        };

        // The icon is chosen from the unwrapped value, before the modulo below. CheckPresent later
        // reads the icon to decide between a character reward and a ten-pull reward.
        if (giftToReward > 4)
        {
            gacha10Icon.SetActive(true);
            gachaCharIcon.SetActive(false);
        }
        else
        {
            gacha10Icon.SetActive(false);
            gachaCharIcon.SetActive(true);
        }

        // Wraps the tier so it fits the five-entry reward table, e.g. a saved 7 becomes 2.
        if (giftToReward > 4)
            giftToReward = giftToReward % 5;

		if(!Singleton<CharacterManager>.Instance().IsUnlocked(buyCharId))
		{
			btnSantaBuy.gameObject.SetActive(true);
			priceLabel.text = GetCharacterPrice();
		}
		else
			btnSantaBuy.gameObject.SetActive(false);
        


		//聖誕節
		//活動平反
		if(Global.FESTIVAL_EVENT)
		{
            
            TipEndContent.SetActive(true);
            TipNowContent.SetActive(false);
         
        }
		else 
		{
            TipEndContent.SetActive(true);
            TipNowContent.SetActive(false);
        }

		startAnimGift = progressStartGift;
		// Clamped so the bar value, end divided by GACHA_10_PRESENT, never exceeds 1.
		int gift =  Helper.GetGift();
		if(gift > Global.GACHA_10_PRESENT)
			gift = Global.GACHA_10_PRESENT;
		endAnimGift = gift;

        startAnimGoldGift = progressStartGoldGift;
        int goldGift = Helper.GetGoldGift();
        if (goldGift > Global.NUM_GIFTTOCHARACTER)
            goldGift = Global.NUM_GIFTTOCHARACTER;
        endAnimGoldGift = goldGift;
        StartCoroutine (ShowProgressAnim());
    }

    public void EnableNoticeTutorial()
    {
        if (scientistTutorial != null)
        {
            scientistTutorial.gameObject.SetActive(true);
            scientistTutorial.SetMessageKey("TXT_TUTORIAL_RED_PACKET_1");
            scientistTutorial.OnClick = () =>
            {
                if (scientistTutorial)
                {
                    if (scientistTutorial.m_textKeySetting.Key == "TXT_TUTORIAL_RED_PACKET_1")
                    {
                        scientistTutorial.SetMessageKey("TXT_TUTORIAL_RED_PACKET_2");
                    }
                    else
                    {
                        scientistTutorial.gameObject.SetActive(false);
                        fingerTutorial.SetActive(true);
                    }
                    
                }
            };
        }
    }
    
	/// <summary>
	/// Splits the gap into 15 steps, one every 0.1 s. For example, start 20 and end 50 give a gap
	/// of 30 and steps of 2. Gaps of 10 or less skip the animation and jump straight to the final
	/// value. The effect's x position is -360 + 720 × value, so a half-full bar puts it at 0.
	/// </summary>
	IEnumerator ShowProgressAnim()
	{
        
        float gap = endAnimGift - startAnimGift;
		var gapSeconds = (float)gap / (float)15;
		
		progress.maxValue = 1;

        if (gap > 10)
        {

            if (progressVFX)
            {
                progressVFX.SetActive(true);
                progressVFX.transform.localPosition = new Vector3(-360 + 720 * progress.value, progressVFX.transform.localPosition.y);
            }
            int i = 0;
            while (gap>0)
            {
                i++;
                progress.value = (startAnimGift + gapSeconds * i) / (float)Global.GACHA_10_PRESENT;
                gap -= gapSeconds;

                if (progressVFX)
                {
                    progressVFX.transform.localPosition = new Vector3(-360 + 720 * progress.value, progressVFX.transform.localPosition.y);
                }

                yield return new WaitForSeconds(0.1f);
            }
        }
        
        if (progressVFX)
            progressVFX.SetActive(false);

        progress.value = (float)endAnimGift / (float)Global.GACHA_10_PRESENT;
        // Stored before CheckPresent, so reopening the popup does not replay this gain.
        progressStartGift = endAnimGift;
        
        CheckPresent();
    }

    /// <summary>
    /// Same stepping as ShowProgressAnim, but it animates for any gap above 1 and normalises by
    /// NUM_GIFTTOCHARACTER.
    /// </summary>
    IEnumerator ShowMoonGirlProgressAnim()
    {
        
        float gap = endAnimGoldGift - startAnimGoldGift;
        var gapSeconds = (float)gap / (float)15;

        progressMoonGirl.maxValue = 1;
        if (gap > 1)
        {
            if (progressVFXMoonGirl)
            {
                progressVFXMoonGirl.SetActive(true);
                progressVFXMoonGirl.transform.localPosition = new Vector3(-360 + 720 * progressMoonGirl.value, progressVFXMoonGirl.transform.localPosition.y);
            }

            int i = 0;
            while (gap > 0)
            {
                i++;
                progressMoonGirl.value = (startAnimGoldGift + gapSeconds * i) / (float)Global.NUM_GIFTTOCHARACTER;
                gap -= gapSeconds;

                if (progressVFXMoonGirl)
                {
                    progressVFXMoonGirl.transform.localPosition = new Vector3(-360 + 720 * progressMoonGirl.value, progressVFXMoonGirl.transform.localPosition.y);
                }

                yield return new WaitForSeconds(0.1f);
            }
        }

        if (progressVFXMoonGirl)
            progressVFXMoonGirl.SetActive(false);

        progressMoonGirl.value = (float)endAnimGoldGift / (float)Global.NUM_GIFTTOCHARACTER;

        // Fires only when this run crosses the threshold. That works because progressStartGoldGift
        // still holds the old count here and is updated only afterwards.
        if (endAnimGoldGift >= Global.NUM_GIFTTOCHARACTER && progressStartGoldGift < Global.NUM_GIFTTOCHARACTER)
        {
            Debug.Log("==============送新角色===============");
            popupTip.ShowFestivalByType(NoticeRewardType.RewardSendCharacter, 0);
        }

        progressStartGoldGift = endAnimGoldGift;
    }

    void CheckPresent()
    {
        // Compares the unclamped gift count against the current tier's threshold. Tiers 1 and 3
        // give tickets, and tiers 0 and 2 give gold. Tier 4 gives a character if the character
        // icon is active in the hierarchy, otherwise a ten-pull.
        if ((Helper.GetGift()) >= giftToRewardNums[giftToReward])
        {
            if (giftToReward == 1 || giftToReward == 3)
            {
                popupTip.ShowFestivalByType(NoticeRewardType.RewardTicket, rewardGold[giftToReward]);
            }
            else if (giftToReward == 0 || giftToReward == 2)
            {
                popupTip.ShowFestivalByType(NoticeRewardType.RewardGold, rewardGold[giftToReward]);
            }
            else
            {
                //送10抽角色
                if (gachaCharIcon.activeInHierarchy)
                {
                    popupTip.ShowFestivalByType(NoticeRewardType.RewardSendCharacter, 0);
                }
                else
                {
                    popupTip.ShowFestivalByType(NoticeRewardType.RewardGacha10, 0);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
	{
        // Support android back key.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape, which is the Android back key, goes through GameManager with Close as the
            // callback.
            Singleton<GameManager>.Instance().BackFunction(100, () =>
            {
                Close();
            });
        }
	}

    /// <summary>
    /// Close is ignored while either effect object is active, which is only during an animation.
    /// DestoryDailog destroys unconditionally.
    /// </summary>
    public void Close()
	{
        //表示在動畫展示中
        if (progressVFX && progressVFX.activeSelf)
            return;
        //表示在動畫展示中
        if (progressVFXMoonGirl && progressVFXMoonGirl.activeSelf)
            return;

        Destroy (gameObject);
	}

    public void DestoryDailog()
    {
        Destroy(gameObject);
    }

	/// <summary>
	/// Only a successful purchase closes the popup; a failed one leaves it open.
	/// </summary>
	void purchaserResult (bool result)
	{
		if(result)
		{
			Close ();
		}
	}

	/// <summary>
	/// The purchase is attempted only when a main room exists, but the analytics event is logged
	/// either way.
	/// </summary>
	public void BtnBuy()
	{
		//購買上該原角色
		var room = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
		if(room != null)
		{
			room.m_charInfoPanel.PurchaseCharacter(buyCharId,purchaserResult);
		}

        StatisticsAnalytics.CustomEvent("Notice_Santa_BtnBuy");
    }

	public string GetCharacterPrice()
	{
		// Produces a name like "character158" and returns that product's store-formatted price
		// string.
		string productName   = "character" + buyCharId;
		ProductData.Product _product = ProductData.FindProductCharacter(productName);
		return _product.formattedPrice;
	}
}
