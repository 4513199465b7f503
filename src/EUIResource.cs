// UI prefabs loaded by their name (ToString) through UIManager
public enum EUIResource
{
    UIScientistBottomMessageBlackBG,
    UISpeechBubble,
}
