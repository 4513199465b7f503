/*
 * Shows a countdown from a whole number of seconds. A coroutine lowers the value by 0.1 every 0.1
 * seconds and prints it with one decimal, then hides the tag when the value reaches zero or below.
 */
using System.Collections;using System.Collections.Generic;
using UnityEngine;

public class MissionTimeTagInPlayer : MonoBehaviour {

	public tk2dTextMesh timeMesh;
	private float goalTime;

	public void ShowMissionTimeTag(int time)
	{
		goalTime = time;
		timeMesh.text = goalTime.ToString("0.0") + "s";
		gameObject.SetActive(true);
        // Stops any countdown already running, so two never tick at once.
        StopAllCoroutines();
        StartCoroutine(UpdateTextMesh());
    }

    public void StartUpdateTextMesh()
	{
		CancelInvoke("UpdateTextMesh");
		StopAllCoroutines();
		StartCoroutine(UpdateTextMesh());
	}

	private IEnumerator UpdateTextMesh()
	{
		while(goalTime > 0)
		{
			yield return new WaitForSeconds(0.1f);
			goalTime-=0.1f;
			timeMesh.text = goalTime.ToString("0.0") + "s";
		}
        HideMissionTimeTag();
	}

	public void HideMissionTimeTag()
	{
        StopCoroutine(UpdateTextMesh());
        gameObject.SetActive(false);
	}
}
