/*
 * Declares two public, parameterless click handlers for coin and key purchases, both with empty
 * bodies.
 */
using UnityEngine;

public class TestShop : MonoBehaviour {

	public void ClickBtnPurchaseCoin(){
	}

	public void ClickBtnPurchaseKey(){
	}
}
