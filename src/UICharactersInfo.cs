/*
 * Fills an info panel for one character. SetChaID looks up the character's record through
 * CharacterManager and writes each value into whichever of the optional Text and Image fields is
 * assigned. The back button destroys the panel through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

// 角色信息 (UICharacterInfo): name, picture, level, bonus score, rest after a death and wake-up
// cost of one character.
public class UICharactersInfo : MonoBehaviour
{
    [SerializeField]
    private Text m_textName;
    [SerializeField]
    private Text m_textLevel;
    [SerializeField]
    private Text m_textBonus;
    [SerializeField]
    private Text m_textColdDown;
    [SerializeField]
    private Text m_textReviveCost;
    [SerializeField]
    private Image m_imageCharacter;

    public void SetChaID(int chaid)
    {
        CharacterManager.CharacterInfo info = Singleton<CharacterManager>.Instance().GetCharacterInfo(chaid);
        // An id with no record returns early and leaves whatever an earlier call wrote.
        if (info == null)
        {
            return;
        }
        if (m_textName != null)
        {
            m_textName.text = info.m_name;
        }
        if (m_textLevel != null)
        {
            m_textLevel.text = TextHelper.Text("TXT_LEVEL_SHORT") + info.m_level;
        }
        if (m_textBonus != null)
        {
            m_textBonus.text = "+" + info.GetBonusNumber() + "%";
        }
        if (m_textColdDown != null)
        {
            // The cooldown is cast to long before Utility.ConvertTime formats it.
            m_textColdDown.text = Utility.ConvertTime((long)info.m_coldDownTime);
        }
        if (m_textReviveCost != null)
        {
            m_textReviveCost.text = info.m_reviveCost.ToString();
        }
        if (m_imageCharacter != null)
        {
            // overrideSprite is used, so the Image's own sprite stays set underneath. A path that
            // loads nothing leaves overrideSprite null.
            m_imageCharacter.overrideSprite = Resources.Load(info.m_uiTexture, typeof(Sprite)) as Sprite;
        }
    }

    public void ClickBtnBack()
    {
        SingletonBehaviour<UIManager>.Instance().DestroyUI(gameObject);
    }
}
