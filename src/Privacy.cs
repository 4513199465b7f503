/*
 * Accepting stores the acceptance flag in PlayerPrefs, destroys this popup and starts the game.
 * The link button opens the policy page in a browser.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Privacy : MonoBehaviour
{
	public Action onComplete;

	public void ClickBtnAccept()
	{
		PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
		UnityEngine.Object.Destroy(base.gameObject);
		SingletonBehaviour<GameController>.Instance().Begin();
	}

	public void ClickBtnLink()
	{
		Application.OpenURL("https://static.publisher.example/privacypolicy/en/privacypolicy.html");
	}
}
