/*
 * A popup that shows one fixed character's store price when enabled. Pressing buy hides the popup
 * and asks the main room's character panel to purchase that character, if a main room exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupHalloween : MonoBehaviour
{
	public Text popBuyPrice;

	private int buyCharId = 151;

	private void OnEnable()
	{
		this.popBuyPrice.text = this.GetCharacterPrice();
	}

	public void BtnCancel()
	{
		base.gameObject.SetActive(false);
	}

	public void BtnBuy()
	{
		base.gameObject.SetActive(false);
		MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
		if (mainRoom != null)
		{
			mainRoom.m_charInfoPanel.PurchaseCharacter(this.buyCharId, null);
		}
		StatisticsAnalytics.CustomEvent("Halloween_PumpkinActivity_BtnBuy");
	}

	public string GetCharacterPrice()
	{
		// Product ids are "character" followed by the character id, so 151 gives "character151".
		string itemId = "character" + this.buyCharId;
		return ProductData.FindProductCharacter(itemId).formattedPrice;
	}
}
