/*
 * A cloud save and load popup in which each Status value chooses which contentList panel is
 * visible. Saving waits one second, uploads the serialized user data and then shows success.
 * Loading takes two steps: a first load only checks the cloud data and fills the confirm texts,
 * and confirming loads again and overwrites the local data. A five-second Invoke timer switches to
 * the no-cloud panel and makes any load callback that arrives later return without effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupCloudSave : UIPopupConfirmBase
{
	[SerializeField]
	protected GameObject[] contentList;

	[SerializeField]
	protected Text[] confirmTextList;
	public enum Status
	{
		Info,
		SaveWait,
		LoadWait,
		LoadConfirm,
		SaveSuccess,
		LoadSuccess,
		NoCloudInfo
	}

	public UIPopupCloudSave.Status status;
	private Dictionary<string, object> confrimLoadDic;
	private bool timeout;

	public void InitStatus()
	{
		this.SetStatus(UIPopupCloudSave.Status.Info);
		StatisticsAnalytics.CustomEvent("Cloud_Open");
	}

	/// <summary>
	/// Maps each state to a contentList slot from 0 to 5, so the list needs at least six entries.
	/// SaveWait and LoadWait share slot 1.
	/// </summary>
	private void SetStatus(UIPopupCloudSave.Status status)
	{
		this.DisableContent();
		switch (status)
		{
		case UIPopupCloudSave.Status.Info:
			this.contentList[0].SetActive(true);
			break;
		case UIPopupCloudSave.Status.LoadConfirm:
			this.contentList[3].SetActive(true);
			break;
		case UIPopupCloudSave.Status.LoadSuccess:
			this.contentList[4].SetActive(true);
			break;
		case UIPopupCloudSave.Status.LoadWait:
			this.contentList[1].SetActive(true);
			break;
		case UIPopupCloudSave.Status.SaveSuccess:
			this.contentList[2].SetActive(true);
			break;
		case UIPopupCloudSave.Status.SaveWait:
			this.contentList[1].SetActive(true);
			break;
		case UIPopupCloudSave.Status.NoCloudInfo:
			this.contentList[5].SetActive(true);
			break;
		}
	}

	private void DisableContent()
	{
		GameObject[] array = this.contentList;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			gameObject.SetActive(false);
		}
	}

	public void ButtonClickSave()
	{
		base.StartCoroutine("WaitForCloudSave");
	}

	private IEnumerator WaitForCloudSave()
	{
		this.SetStatus(UIPopupCloudSave.Status.SaveWait);
		yield return new WaitForSeconds(1f);
		this.SaveToCloud();
		this.SetStatus(UIPopupCloudSave.Status.SaveSuccess);
		yield break;
	}

	public void ButtonClickSaveSuccess()
	{
		base.OnClickButtonCancel();
	}

	public void ButtonClickLoad()
	{
		this.SetStatus(UIPopupCloudSave.Status.LoadWait);
		this.LoadToCloud(false);
	}

	public void ButtonClickLoadConfirm()
	{
		// This is null when the check found no cloud data. In that case confirming only closes the
		// popup.
		if (this.confrimLoadDic != null)
		{
			this.SetStatus(UIPopupCloudSave.Status.LoadWait);
			this.LoadToCloud(true);
		}
		else
		{
			base.OnClickButtonCancel();
		}
	}

	public void ButtonClickLoadSuccess()
	{
		base.OnClickButtonCancel();
		// Reloads the current scene by name after closing, once LoadToCloudComplete has written
		// the loaded data.
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	public void ButtonClickCancel()
	{
		base.OnClickButtonCancel();
	}

	private void SaveToCloud()
	{
		string userData = Helper.GetUserData().GetUserData();
		Yodo1SDK.SaveToCloud(userData, "UserData");
		StatisticsAnalytics.CustomEvent("Cloud_Upload");
	}

	private void LoadToCloud(bool updateUserData = true)
	{
		this.timeout = false;
		// The timer starts before the request. If the callback arrives first, it cancels the
		// timer. Otherwise LoadTimeout sets timeout, and the late callback returns early.
		base.Invoke("LoadTimeout", 5f);
		if (updateUserData)
		{
			// true replaces the local data through LoadToCloudComplete. false only previews the
			// data through LoadToCloudCheck.
			Yodo1SDK.LoadToCloud(this, LoadToCloudComplete, "UserData");
		}
		else
		{
			Yodo1SDK.LoadToCloud(this, LoadToCloudCheck, "UserData");
		}
	}

	public void LoadToCloudCheck(string result)
	{
		if (this.timeout)
		{
			return;
		}
		base.CancelInvoke("LoadTimeout");
		// An empty dictionary means nothing usable was found. The texts then show placeholders,
		// and the field is set back to null so that confirming closes the popup instead of
		// loading.
		this.confrimLoadDic = Helper.GetUserData().CheckUserData(result);
		Debug.Log("Cloud Dictionary Count: " + this.confrimLoadDic.Count);
		if (this.confrimLoadDic.Count > 0)
		{
			this.confirmTextList[0].text = TextHelper.Text("TXT_CLOUDSAVE_TIME") + " " + this.confrimLoadDic["time"];
			this.confirmTextList[1].text = TextHelper.Text("TXT_COINS") + " " + this.confrimLoadDic["numCoins"];
			this.confirmTextList[2].text = TextHelper.Text("Minion") + " " + this.confrimLoadDic["characters"];
			this.confirmTextList[3].text = TextHelper.Text("TXT_ROOM") + " " + this.confrimLoadDic["rooms"];
		}
		else
		{
			this.confirmTextList[0].text = TextHelper.Text("TXT_CLOUDSAVE_TIME") + " --";
			this.confirmTextList[1].text = TextHelper.Text("TXT_COINS") + " 0";
			this.confirmTextList[2].text = TextHelper.Text("Minion") + " 0";
			this.confirmTextList[3].text = TextHelper.Text("TXT_ROOM") + " 0";
			this.confrimLoadDic = null;
		}
		this.SetStatus(UIPopupCloudSave.Status.LoadConfirm);
		StatisticsAnalytics.CustomEvent("Cloud_Check");
	}

	public void LoadToCloudComplete(string result)
	{
		if (this.timeout)
		{
			return;
		}
		base.CancelInvoke("LoadTimeout");
		Helper.GetUserData().UpdateUserData(result);
		// After the local data is replaced, tutorial progress is reset and the tutorial is hidden.
		SingletonBehaviour<TutorialManager>.Instance().Reset(true);
		SingletonBehaviour<TutorialManager>.Instance().SetActive(false);
		this.SetStatus(UIPopupCloudSave.Status.LoadSuccess);
		StatisticsAnalytics.CustomEvent("Cloud_Download");
	}

	private void LoadTimeout()
	{
		// Setting this flag makes any later load callback do nothing, so it cannot override the
		// no-cloud panel.
		this.timeout = true;
		this.SetStatus(UIPopupCloudSave.Status.NoCloudInfo);
	}
}
