// popups that answer the back key; the value is their back priority (GameManager.BackFunction)
public enum PopupMenuType
{
    GameNotice = 50,
    UIPopupConfirm = 200,
}
