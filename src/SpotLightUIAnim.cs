/*
 * Fades in a sliced spotlight sprite and controls the visibility of a linked button.
 * ShowAnimByDelay cancels any pending or running fade, sets alpha to zero and schedules
 * ShowByAnim. ShowByAnim uses iTween to drive alpha from 0 to 0.6 over 0.6 seconds through
 * OnUpdateTween. The button is hidden on enable and on disable, and appears only through
 * ShowClickButton.
 */
using UnityEngine;

public class SpotLightUIAnim : MonoBehaviour {

    public tk2dSlicedSprite sprite;

    public GameObject button;

    private void OnEnable()
    {
        if(button)
        {
            button.SetActive(false);
        }
    }

    private void OnDisable()
    {
        tk2dSlicedSprite a = sprite.GetComponent<tk2dSlicedSprite>();
        a.color = new Color(a.color.r, a.color.g, a.color.b, 0);

        if (button)
        {
            button.SetActive(false);
        }
    }

    public void ShowByAnim()
    {
        // onupdatetarget sends each tweened value to OnUpdateTween on this object rather than on
        // the sprite's object.
        iTween.ValueTo(sprite.gameObject, iTween.Hash("from", 0, "to", 0.6, "time", 0.6f, "onupdate", "OnUpdateTween", "onupdatetarget", gameObject));
    }

    public void ShowAnimByDelay(float delay)
    {
        // Clearing both the scheduled call and the running tween keeps an earlier request from
        // restarting or overlapping the fade.
        CancelInvoke("ShowByAnim");
        iTween.Stop(sprite.gameObject);

        tk2dSlicedSprite a = sprite.GetComponent<tk2dSlicedSprite>();
        a.color = new Color(a.color.r, a.color.g, a.color.b, 0);
        Invoke("ShowByAnim", delay);
    }

    private void OnUpdateTween(float value)
    {
        tk2dSlicedSprite a = sprite.GetComponent<tk2dSlicedSprite>();
        a.color = new Color(a.color.r, a.color.g, a.color.b, value);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowClickButton()
    {
        if(button)
        {
            button.SetActive(true);
        }
    }
}
