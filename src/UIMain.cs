using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 主界面 (UIMain): the main room's buttons. Play starts the run with the character in the capsule;
// the random button picks another rested character; the room gallery, select-room, character gacha
// and room gacha buttons open their screens. The tutorial (TutorialChecker) shows, hides, flashes
// and spotlights these buttons and hooks their clicks.
public class UIMain : MonoBehaviour
{
    public GameObject m_gamePlayButton;
    public GameObject m_randomCharButton;
    public GameObject m_roomGalleryButton;
    public GameObject m_selectRoomButton;
    public GameObject m_characterGachaButton;

    [SerializeField]
    private GameObject m_roomGachaButton;
    [SerializeField]
    private GameObject m_hud;
    [SerializeField]
    private Text m_textCoin;
    [SerializeField]
    private SpotLightUIAnim m_spotLight;

    private CoinChangedSubject m_coinChangedSubject;

    void Start()
    {
        m_coinChangedSubject = SingletonBehaviour<SubjectManager>.Instance().GetSubject<CoinChangedSubject>();
        m_coinChangedSubject.OnNotify += OnCoinChanged;
        OnCoinChanged();
    }

    // shown again on each return to the main room (UIManager keeps this screen)
    void OnEnable()
    {
        EnableButtonGachaRoom(TutorialManager.IsRegularStepEnd);
    }

    void OnDestroy()
    {
        if (m_coinChangedSubject != null)
        {
            m_coinChangedSubject.OnNotify -= OnCoinChanged;
        }
    }

    public void OnCoinChanged()
    {
        if (m_textCoin != null)
        {
            m_textCoin.text = Helper.GetCoinToShow();
        }
    }

    #region buttons

    // 开始游戏: only from the main room, and not with a character that is resting after a death
    public void ClickBtnPlay()
    {
        GameController gameController = SingletonBehaviour<GameController>.Instance();
        if (gameController.GetGameState() != GameController.eGameState.INIT)
        {
            return;
        }
        CharacterBase character = gameController.GetCharacter();
        if (character == null || character.IsDead())
        {
            return;
        }
        CharacterManager.CharacterInfo info = Singleton<CharacterManager>.Instance().GetCharacterInfo(character.GetCharacterID());
        if (info != null && info.IsColdDown())
        {
            return;
        }

        gameController.SetGameState(GameController.eGameState.PLAYING);
        character.StartRun();
    }

    // 随机角色: another unlocked character that is not resting
    public void ClickBtnRandomChar()
    {
        CharacterManager characterManager = Singleton<CharacterManager>.Instance();
        int currentId = characterManager.GetSelectedCharacter();
        List<CharacterManager.CharacterInfo> candidates = characterManager.GetUnlockCharacterList().FindAll(
            c => !c.IsColdDown() && c.m_index != currentId);
        if (candidates.Count == 0)
        {
            return;
        }
        int charId = candidates[Random.Range(0, candidates.Count)].m_index;
        characterManager.SetSelectedCharacter(charId);

        MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        if (mainRoom != null && mainRoom.m_charsScroll != null)
        {
            mainRoom.m_charsScroll.GoToTube(charId, true);
        }
        else
        {
            SingletonBehaviour<GameController>.Instance().LoadCharacterInMainRoom(false, charId);
        }
    }

    public void ClickBtnRoomGallery()
    {
        MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        if (mainRoom != null)
        {
            mainRoom.ShowRoomGallery(-1);
        }
    }

    public void ClickBtnSelectRoom()
    {
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIRooms");
    }

    public void ClickBtnCharacterGacha()
    {
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIGachaCharacter");
    }

    public void ClickBtnRoomGacha()
    {
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIRoomGacha");
    }

    // 十连抽 (a notice reward): the character gacha spins ten times for free
    public void ShowCharacterGacha10()
    {
        GameObject go = SingletonBehaviour<UIManager>.Instance().LoadUI("UIGachaCharacter");
        if (go == null)
        {
            return;
        }
        UIGacha gacha = go.GetComponent<UIGacha>();
        if (gacha != null)
        {
            gacha.SpinFree(10);
        }
    }

    #endregion

    #region HUD

    public void HideAllHUD()
    {
        SetVisible(m_gamePlayButton, false);
        SetVisible(m_randomCharButton, false);
        SetVisible(m_roomGalleryButton, false);
        SetVisible(m_selectRoomButton, false);
        SetVisible(m_characterGachaButton, false);
        SetVisible(m_roomGachaButton, false);
        SetVisible(m_hud, false);
    }

    public void ShiftHUDMain()
    {
        SetVisible(m_hud, true);
        OnCoinChanged();
    }

    public void ShowPlayButton(bool isShow)
    {
        SetVisible(m_gamePlayButton, isShow);
    }

    public void EnableButtonGachaRoom(bool enable)
    {
        SetVisible(m_roomGachaButton, enable);
    }

    private static void SetVisible(GameObject go, bool isVisible)
    {
        if (go != null && go.activeSelf != isVisible)
        {
            go.SetActive(isVisible);
        }
    }

    #endregion

    #region spot light

    // polled by the tutorial: a spot light already shown at that place is left as it is
    public void ShowSpotLight(Vector3 localPosition, float scale)
    {
        if (m_spotLight == null)
        {
            return;
        }
        Transform spot = m_spotLight.transform;
        if (m_spotLight.gameObject.activeSelf && spot.localPosition == localPosition)
        {
            return;
        }
        m_spotLight.gameObject.SetActive(true);
        spot.localPosition = localPosition;
        spot.localScale = Vector3.one * scale;
        m_spotLight.ShowAnimByDelay(0f);
    }

    public void ShowSpotButton()
    {
        if (m_spotLight != null)
        {
            m_spotLight.ShowClickButton();
        }
    }

    public void HideSpotLight()
    {
        if (m_spotLight != null && m_spotLight.gameObject.activeSelf)
        {
            m_spotLight.Hide();
        }
    }

    #endregion
}
