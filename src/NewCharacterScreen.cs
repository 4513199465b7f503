using UnityEngine;
using UnityEngine.UI;

// 新角色界面 (UINewCharacterScreen): the character just unlocked, with its name and picture.
public class NewCharacterScreen : MonoBehaviour
{
    [SerializeField]
    private Text m_textName;
    [SerializeField]
    private Image m_imageCharacter;

    /// <summary>
    /// Fills the name and picture from CharacterManager's record for the character id. When there
    /// is no record, the screen keeps what it already showed.
    /// </summary>
    public void SetChaid(int chaid)
    {
        CharacterManager.CharacterInfo info = Singleton<CharacterManager>.Instance().GetCharacterInfo(chaid);
        if (info == null)
        {
            return;
        }
        if (m_textName != null)
        {
            m_textName.text = info.m_name;
        }
        if (m_imageCharacter != null)
        {
            // A failed load gives null, and an Image with a null overrideSprite falls back to its
            // own sprite.
            m_imageCharacter.overrideSprite = Resources.Load(info.m_uiTexture, typeof(Sprite)) as Sprite;
        }
    }

    public void ClickBtnOK()
    {
        // OK removes the whole screen through UIManager, not just hides it.
        SingletonBehaviour<UIManager>.Instance().DestroyUI(gameObject);
    }
}
