/*
 * Binds one store product to a UI row and performs its purchase. SetProductInfo stores the id and
 * formatted price, looks up the contents, then calls refresh to fill the texts, picture and
 * coin-event badge; it must run before Buy. Buy ignores taps while a purchase is pending and logs
 * a charge request. On success it grants any coins (doubled during the coin event), sets the VIP
 * preference, notifies onBuyProduct and logs the charge success.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System;
using UnityEngine.UI;
using UnityEngine;

public class UIProductItem : MonoBehaviour {

	[SerializeField]
	public Text TextItemDesc;

	[SerializeField]
	public Text TextPrice;


	[SerializeField]
	public Text TxtContentDesc;

	[SerializeField]
	public Image ImagePicture; 

	[SerializeField]
	public Text TextBonusTitle;

	[SerializeField]
	public Text TextBonusCount;

	[SerializeField]
	public GameObject goCoinEvent;

	public Action<ProductData.Product> onBuyProduct;

	string pid_;
	string price_;
	string formattedPrice_;
	Dictionary<string, int> contents_;
	public Action onBuySuccess;
	bool inPurchseLocked;

	public void SetProductInfo(string pid, string formattedprice) {
		pid_ = pid;
		formattedPrice_ = formattedprice;
		contents_ = ProductData.FindContents (pid_);

		this.refresh ();
	}

	public void Buy() {
		// The lock is set just before IAPurchaser.Purchase and cleared in its callback, so taps in
		// between do nothing.
		if(inPurchseLocked)
			return;

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Yodo1SDK.Message ("No network connection.");
		} else {
			var product = ProductData.FindProduct (pid_);

			double price = product.price;
			string currencyCode = product.currencyCode;
			int amount = 0;

			if (contents_ != null) {
				// When there is no Coins entry, amount stays 0; it is used only for the analytics
				// request.
				contents_.TryGetValue ("Coins", out amount);
			}

			var orderId = Helper.CreateOrderNumber (64);
			StatisticsAnalytics.ChargeRequest (orderId, pid_, price, currencyCode, amount);
			inPurchseLocked = true;
			IAPurchaser.Purchase (pid_, (bool result) => {
				if (result == true) {
					if(contents_.Count > 0 && contents_.ContainsKey("Coins")) {

						if (Global.COIN_EVENT){
							// For example, during the event a 500-coin pack grants 1000 coins and
							// reports 1000 as the reward.
							Helper.AddCoin (contents_["Coins"] * 2);
							StatisticsAnalytics.Reward (contents_["Coins"] * 2, 2);
						} else {
							Helper.AddCoin (contents_["Coins"]);
							StatisticsAnalytics.Reward (contents_["Coins"], 2);
						}

						// ショップ商品を購入済みにする（VIP商品購入済みとして）
						PlayerPrefs.SetInt ("ROD_VIP", 1);
						PlayerPrefs.Save ();

						if (onBuyProduct != null) {
							onBuyProduct (product);
						}
					}

					StatisticsAnalytics.CustomEvent("BuyCoins_" + pid_);
					StatisticsAnalytics.ChargeSuccess(orderId);
				}
				// This runs whether the result is true or false, so Buy works again after a failed
				// purchase.
				inPurchseLocked = false;
			});
		}
	}

	void refresh(){
		if (TextItemDesc != null) {
			TextItemDesc.text = TextHelper.Text (ProductData.FindProductName (pid_));
		}

		if (TextPrice != null) {
			TextPrice.text = formattedPrice_;
		}

		if (TxtContentDesc != null && contents_ != null && contents_.Count > 0) {
			// If both Skin and Coins are present, the Coins text is assigned second and replaces
			// the Skin text.
			if(contents_.ContainsKey("Skin")) {
				TxtContentDesc.text = contents_ ["Skin"].ToString ();
			}

			if(contents_.ContainsKey("Coins")) {
				TxtContentDesc.text = Utility.SetNumFormat(contents_ ["Coins"]) + " " + TextHelper.Text("TXT_COINS");
			}

			if (contents_.ContainsKey ("BonusAmount")) {
				// The bonus title and count are shown only for a positive bonus, but the count
				// text is filled in either way.
				TextBonusTitle.gameObject.SetActive (contents_ ["BonusAmount"] > 0);
				TextBonusCount.gameObject.SetActive (contents_ ["BonusAmount"] > 0);
				TextBonusCount.text = string.Format("{0:N0}", contents_ ["BonusAmount"]) + " " + TextHelper.Text("TXT_COINS");
			}
		}

		if (ImagePicture) {
			string imageRef = ProductData.FindPictureRef (pid_);
			ImagePicture.overrideSprite = Resources.Load (imageRef, typeof(Sprite)) as Sprite;
		}

		// The badge reflects Global.COIN_EVENT at the time refresh runs.
		goCoinEvent.SetActive (Global.COIN_EVENT);
	}
}
