/*
 * Base for confirm and cancel popups: Init runs from Start and replaces each button's click event,
 * so only this class's handlers stay attached. Either handler calls the matching public Action if
 * one is set, then HideView destroys the object or deactivates it, depending on IsAutoDestroy.
 * Escape goes through GameManager.BackFunction with the cancel path as its callback. Callers set
 * texts and callbacks through the properties and public fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UIPopupConfirmBase : MonoBehaviour
{
    [SerializeField] protected Button m_btnCancel;
    [SerializeField] protected Button m_btnConfirm;
    [SerializeField] protected Text m_txtTitle;
    [SerializeField] protected Text m_txtCountent;
    [SerializeField] protected Text m_txtButton;
    [SerializeField] protected Image m_bgImg;
    [SerializeField] protected Image m_confirmIcon;

    public System.Action onClickCancel;
    public System.Action onClickConfirm;

    [SerializeField] private bool m_isAutoDestroy;

    //. 属性.
    //////////////////////////////////////

    /// <summary>
    /// 确认按钮
    /// </summary>
    public Button BtnConfirm
    {
        get { return m_btnConfirm; }
    }

    public string TextTitle
    {
        get { return m_txtTitle.text; }
        set { m_txtTitle.text = value; }
    }

    public string TextContent
    {
        get { return m_txtCountent.text; }
        set { m_txtCountent.text = value; }
    }

    public string TextConfirmBtn
    {
        get { return m_txtButton.text; }
        set { m_txtButton.text = value; }
    }

    public bool IsAutoDestroy
    {
        get { return m_isAutoDestroy; }
        set { m_isAutoDestroy = value; }
    }

    public Image ConfirmIcon
    {
        get
        { return m_confirmIcon; }
    }

    public Button BtnCancel
    {
        get { return m_btnCancel; }
    }

    private void Start()
    {
        Init();
    }

    private void OnEnable()
    {
        var room = RoomLoader.Instance().GetMainRoom();
    }

    public virtual void Init()
    {
        if (m_btnConfirm)
        {
            // A new ButtonClickedEvent drops listeners set earlier, including any from the
            // Inspector, so calling Init again does not double the handlers.
            m_btnConfirm.onClick = new Button.ButtonClickedEvent();
            m_btnConfirm.onClick.AddListener(OnClickButtonConfirm);
        }

        if (m_btnCancel)
        {
            m_btnCancel.onClick = new Button.ButtonClickedEvent();
            m_btnCancel.onClick.AddListener(OnClickButtonCancel);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.Instance().BackFunction(PopupMenuType.UIPopupConfirm,()=>
            {
                OnClickButtonCancel();
            });
        }
    }

    /// <summary>
    /// 点击取消
    /// </summary>
    public void OnClickButtonCancel()
    {
        if (onClickCancel != null)
        {
            onClickCancel();
        }

        // The callback runs before hiding, so it still sees the popup active; if it throws,
        // HideView is not reached.
        HideView();
    }

    /// <summary>
    /// 点击确定
    /// </summary>
    public void OnClickButtonConfirm()
    {
        if (onClickConfirm != null)
        {
            onClickConfirm();
        }

        HideView();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public void HideView()
    {
        // When the object is only deactivated, the same instance can be shown again; Start does
        // not run a second time, so Init is not repeated on re-enable.
        if (IsAutoDestroy)
        {
            GameObject.Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
