/*
 * Popup that shows the festival event's start and end dates and scrolls back to the top each time
 * it is enabled; Escape goes through GameManager.BackFunction, whose callback destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameNotice : MonoBehaviour {
    public Text m_timeTxt;
    public ScrollRect m_ScrollRect;
    public Scrollbar m_ScrollBar;
    void Awake () {
	
	}
    void OnEnable()
    {
        m_timeTxt.text = Global.FESTIVAL_EVENT_STARTTIME.ToShortDateString() + "--" +
            Global.FESTIVAL_EVENT_ENDTIME.ToShortDateString();
        // A vertical scrollbar value of 1 is the top of the view.
        m_ScrollRect.verticalScrollbar.value = 1;
        m_ScrollBar.value = 1;
    }

    void Update()
    {
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            GameManager.Instance().BackFunction(PopupMenuType.GameNotice,()=>
            {
                this.Close();
            });
        }
    }

    public void Close()
    {
        GameObject.Destroy(this.gameObject);
    }
}
