/*
 * Shows the character gacha result popup and its follow-up buttons. Enabling the popup hides the
 * buttons. CaptureCamera stores the target Image and starts CaptureScreen. After 0.1 s, that
 * coroutine either runs onPopupShowOver and stops, or captures the screen into the Image and
 * reveals the buttons 0.5 s later. Disabling the popup stops the coroutine and hides the photo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using DG.Tweening;

public class UIPopupGachaChar : MonoBehaviour
{
    public GameObject btnPlay;
    public GameObject btnSpin;
    public GameObject btnShare;
    public GameObject photoObj;
    public GameObject photoBGWide;
    public GameObject photoBGNonWide;

    //中奖动画结束后的回调
    public System.Action onPopupShowOver;

    private UnityEngine.UI.Image photo;

    void OnEnable()
    {
        if (btnPlay)
            btnPlay.SetActive(false);
        if (btnSpin)
            btnSpin.SetActive(false);
        if (btnShare)
            btnShare.SetActive(false);
    }


    public void CaptureCamera(UnityEngine.UI.Image image)
    {
        photo = image;
        // Started by name so that OnDisable can stop it with the same string.
        StartCoroutine("CaptureScreen");
    }

    IEnumerator CaptureScreen()
    {
        yield return new WaitForSeconds(0.1f);
        // A set callback replaces the capture path entirely, so no screenshot is written and the
        // buttons stay hidden.
        if (onPopupShowOver != null)
        {
            onPopupShowOver();
            yield break;
        }

        CaptureCam.Instance.Capture();
        CaptureCam.Instance.WriteCapture("Rod.png", photo);

        yield return new WaitForSeconds(0.5f);
        ShowButtons();
    }

    void ShowButtons()
    {
        if (btnPlay)
            btnPlay.SetActive(true);

        if (btnSpin)
        {
            // Spin and share appear only after the regular tutorial steps end, while play is shown
            // regardless.
            if(TutorialManager.IsRegularStepEnd)
            {
                btnSpin.SetActive(true);

                //自适应高亮
                if(Helper.GetCoin() >= Global.CHARACTER_GACHA_COST)
                {
                    // Flash when the coin balance covers another character spin, Normal otherwise.
                    btnSpin.GetComponent<Animator>().SetTrigger("Flash");
                }
                else
                {
                    btnSpin.GetComponent<Animator>().SetTrigger("Normal");
                }
            }
        }

        if (btnShare)
        {
            if(TutorialManager.IsRegularStepEnd)
            {
                btnShare.SetActive(true);
                btnShare.GetComponent<Animator>().SetTrigger("Flash");
            }
        }
    }

    void OnDisable()
    {
        CancelInvoke("CaptureScreen");
        StopCoroutine("CaptureScreen");
        if (photoObj)
            photoObj.SetActive(false);
    }
}
