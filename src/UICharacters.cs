/*
 * Builds the character selection screen. UICharacters clones a template cell for each entry in the
 * character manager's list. Each CellCharacter shows one character's level, sprite, lock tint and
 * revive countdown, and sends clicks back to UICharacters.Click. Click fills the detail panel and
 * sets up the select/revive and cheat lock buttons, with m_selectedCell holding the shared
 * selection. The select button either revives a character in cooldown, paid with gold or a free
 * regen, or makes it the selected character and reloads it in the main room. The coin text follows
 * CoinChangedSubject from Start until OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One grid entry, bound to a CharacterManager.CharacterInfo by Init, that keeps its visuals in
/// step with that info and forwards clicks to the owning UICharacters.
/// </summary>
public class CellCharacter : MonoBehaviour
{
    [SerializeField]
    private UICharacters m_uiCharacters;
    [SerializeField]
    private Text m_textLevel;
    [SerializeField]
    private Text m_textColdDownRemainingTime;

    /// <summary>
    /// Set by Init and null until then, which GetChaID treats as id 0.
    /// </summary>
    private CharacterManager.CharacterInfo m_info;

    private void Start ()
    {
        m_textLevel.gameObject.SetActive(true);
        m_textColdDownRemainingTime.gameObject.SetActive(false);
    }

    public int GetChaID()
    {
        if (m_info == null)
        {
            return 0;
        }
        return m_info.m_index;
    }

    /// <summary>
    /// Binds the cell to one character: it subscribes to the cooldown events, shows the level as
    /// e.g. "lvl3", loads the sprite from Resources by path and applies the lock tint. A null info
    /// leaves the cell unbound and unsubscribed.
    /// </summary>
    public void Init(CharacterManager.CharacterInfo info)
    {
        m_info = info;
        if (m_info == null)
        {
            return;
        }

        // Removing before adding keeps one subscription per handler even if Init runs again with
        // the same info, so each cooldown tick updates the text once.
        m_info.OnCoolDownUpdate -= OnCoolDownUpdate;
        m_info.OnCoolDownUpdate += OnCoolDownUpdate;

        m_info.OnCoolDownEnd -= OnCoolDownEnd;
        m_info.OnCoolDownEnd += OnCoolDownEnd;

        m_textLevel.text = "lvl" + m_info.m_level;

        //set sprite
        Image img = GetComponent<Image>();
        if (img == null)
        {
            img = gameObject.AddComponent<Image>();
        }
        // overrideSprite replaces the displayed sprite without touching the Image's own sprite; a
        // path that does not load as a Sprite yields null.
        img.overrideSprite = Resources.Load(m_info.m_uiTexture, typeof(Sprite)) as Sprite;

        Refresh();
    }

    /// <summary>
    /// Locked characters are drawn with white times (0.8, 0.8, 0.8, 0.5), which gives 80%
    /// brightness at half opacity; unlocked ones are plain white.
    /// </summary>
    public void Refresh()
    {
        Image img = GetComponent<Image>();
        if (img != null)
        {
            if (m_info.m_isUnlocked)
            {
                img.color = Color.white;
            }
            else
            {
                img.color = Color.white * new Color(0.8f, 0.8f, 0.8f, 0.5f);
            }
        }
    }

    public void Click()
    {
        if (m_uiCharacters != null)
        {
            m_uiCharacters.Click(this);
        }
    }

    /// <summary>
    /// Reads m_info with no null fallback, so Init must already have run with a non-null info.
    /// </summary>
    public int Index()
    {
        return m_info.m_index;
    }

    /// <summary>
    /// The float is truncated before formatting, so 12.7 remaining becomes 12.
    /// </summary>
    private void OnCoolDownUpdate(float remainingTime)
    {
        m_textColdDownRemainingTime.text = Utility.ConvertTime((long)remainingTime);
        m_textColdDownRemainingTime.gameObject.SetActive(true);
    }

    private void OnCoolDownEnd()
    {
        m_textColdDownRemainingTime.text = string.Empty;
        m_textColdDownRemainingTime.gameObject.SetActive(false);
    }

    /// <summary>
    /// Detaches both handlers so the character info no longer calls into this destroyed cell.
    /// </summary>
    private void OnDestroy()
    {
        if (m_info != null)
        {
            m_info.OnCoolDownUpdate -= OnCoolDownUpdate;
            m_info.OnCoolDownEnd -= OnCoolDownEnd;
        }
    }
}

/// <summary>
/// Screen controller that owns the generated cells and the current selection.
/// </summary>
public class UICharacters : MonoBehaviour
{
    [SerializeField]
    private Text m_textKeyCount;
    [SerializeField]
    private Text m_textCoinCount;
    [SerializeField]
    private Text m_textInfo;
    [SerializeField]
    private Text m_textItemName;
    [SerializeField]
    private Text m_textItemLevel;
    [SerializeField]
    private GameObject m_btnSelect;
    [SerializeField]
    private Text m_textReviveCurrency;
    [SerializeField]
    private int m_reviveCost;
    [SerializeField]
    private GameObject m_btnCheatUnlock;
        
    /// <summary>
    /// Label inside m_btnSelect, found in Awake; it switches between Select, Selected and Revive.
    /// </summary>
    private Text m_textBtnSelect;

    /// <summary>
    /// Cell shown in the detail panel. Click ignores a cell equal to this one, so callers set it to
    /// null first to force a redraw.
    /// </summary>
    private CellCharacter m_selectedCell;
    /// <summary>
    /// First generated cell whose character is unlocked from the start; ClickBtnInfo falls back to
    /// it and LockItem reselects it.
    /// </summary>
    private CellCharacter m_defaultCell;
    
    private CoinChangedSubject m_coinChangedSubject;

    /// <summary>
    /// True when the cheat button should unlock the selected character, false when it should lock
    /// it; Click sets it from the character's lock state.
    /// </summary>
    private bool m_isCheatUnlock = true;

    /// <summary>
    /// m_textBtnSelect must be found before GenerateCells, because GenerateCells may call Click,
    /// which writes that label.
    /// </summary>
    void Awake()
    {
        if (m_btnSelect)
        {
            m_textBtnSelect = m_btnSelect.GetComponentInChildren<Text>();
        }
        GenerateCells();
        m_coinChangedSubject = SingletonBehaviour<SubjectManager>.Instance().GetSubject<CoinChangedSubject>();
        
    }

    /// <summary>
    /// Subscribing here and removing in OnDestroy ties the coin handler to this object's lifetime.
    /// </summary>
    private void Start()
    {
        m_coinChangedSubject.OnNotify += OnCoinChanged;
        Refresh();
    }

    private void OnDestroy()
    {
        if (m_coinChangedSubject != null)
        {
            m_coinChangedSubject.OnNotify -= OnCoinChanged;
        }
    }
        
    /// <summary>
    /// The grid's first child serves as the template. Each character gets a clone named "Cell" plus
    /// its name without spaces ("Red Fox" gives "CellRedFox"), parented to the grid with the
    /// template's scale. After the loop the template is hidden. The first clone whose index is
    /// unlocked from the start is clicked and kept as m_defaultCell.
    /// </summary>
    private void GenerateCells()
    {
        var gridTransform = transform.Find("ItemsView/ScrollView/ItemsGrid");
        var characterList = Helper.GetCharacterManager().GetCharacterList();

        if (gridTransform && characterList != null)
        {
            GameObject template = gridTransform.GetChild(0).gameObject;

            if (template)
            {
                Vector3 scale = template.transform.localScale;

                for (int i = 0; i < characterList.Count; i++)
                {
                    GameObject cell = GameObject.Instantiate(template);
                    cell.name = "Cell" + characterList[i].m_name.Replace(" ", string.Empty);
                    if (cell)
                    {
                        cell.transform.SetParent(gridTransform);
                        cell.transform.localScale = scale;
                        cell.transform.localPosition = Vector3.zero;

                        var component = cell.GetComponent<CellCharacter>();
                        if (component != null)
                        {
                            component.Init(characterList[i]);
                            if (m_defaultCell == null)
                            {
                                if (Helper.GetCharacterManager().IsInitUnlocked(component.Index()))
                                {
                                    Click(component);
                                    m_defaultCell = component;
                                }
                            }
                        }
                    }
                }

                template.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Linear search over the cells under this object; returns null when no cell has that id.
    /// </summary>
    public CellCharacter GetCellByID(int chaid)
    {
        var cells = GetComponentsInChildren<CellCharacter>();
        foreach (var cell in cells)
        {
            if (chaid == cell.GetChaID())
            {
                return cell;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Writes the counter as e.g. "Characters Unlocked: 3/10".
    /// </summary>
    private void Refresh()
    {
        CharacterManager cM = Helper.GetCharacterManager();
        if (cM != null)
        {
            m_textInfo.text = "Characters Unlocked: " + cM.GetUnlockedCount() + "/" + cM.GetCount();
        }
    }

    public void OnCoinChanged()
    {
        m_textCoinCount.text = Helper.GetCoinToShow();
    }

    /// <summary>
    /// Returns without change for null, the already selected cell, a missing manager, or a missing
    /// or empty character. The select button shows only for unlocked characters. With cooldown left
    /// it reads Revive with a price of "Free", or "50 Gold" for a cost of 50; otherwise it reads
    /// Selected or Select, depending on the manager's chosen character.
    /// </summary>
    public void Click(CellCharacter cell)
    {
        if (cell == null || cell == m_selectedCell)
        {
            return;
        }

        CharacterManager cM = Helper.GetCharacterManager();
        if (cM == null)
        {
            return;
        }

        var character = cM.GetCharacterInfo(cell.Index());
        if (character == null || character.IsEmpty())
        {
            return;
        }

        m_selectedCell = cell;
        m_textItemName.text = character.m_name;
        m_textItemLevel.text = "level: " + character.m_level;
        m_btnSelect.SetActive(character.m_isUnlocked);

        if (character.m_coldDownRemainingTime > 0)
        {
            m_textBtnSelect.text = "Revive";
            m_textReviveCurrency.gameObject.SetActive(true);
            if (cM.FreeRegen)
            {
                m_textReviveCurrency.text = "Free";
            }
            else
            {
                m_textReviveCurrency.text = m_reviveCost + " Gold";
            }
        }
        else
        {
            m_textReviveCurrency.gameObject.SetActive(false);
            if (cM.GetSelectedCharacter() == m_selectedCell.Index())
            {
                m_textBtnSelect.text = "Selected";
            }
            else
            {
                m_textBtnSelect.text = "Select";
            }
        }
        m_isCheatUnlock = !character.m_isUnlocked;
        UpdateCheatUnlock();
    }

    /// <summary>
    /// Unlocks the selected character if it is locked, updates the counter and cell tint, then
    /// clears and re-clicks the selection so Click redraws the panel.
    /// </summary>
    private void UnlockItem()
    {
        CharacterManager cM = Helper.GetCharacterManager();
        if (m_selectedCell != null && cM != null && !cM.IsUnlocked(m_selectedCell.Index()))
        {
            cM.Unlock(m_selectedCell.Index());
            m_btnSelect.SetActive(true);
            Refresh();
            m_selectedCell.Refresh();
            var c = m_selectedCell;
            m_selectedCell = null;
            Click(c);
        }
    }

    /// <summary>
    /// After locking the selected character, it selects m_defaultCell, unlocks it if needed and
    /// makes it the chosen character through ClickBtnSelect. It then re-clicks the locked cell so
    /// the panel shows that cell again.
    /// </summary>
    private void LockItem()
    {
        CharacterManager cM = Helper.GetCharacterManager();
        if (m_selectedCell != null && cM != null && cM.IsUnlocked(m_selectedCell.Index()))
        {
            cM.Lock(m_selectedCell.Index());
            m_btnSelect.SetActive(false);
            Refresh();
            m_selectedCell.Refresh();
            var c = m_selectedCell;
            m_selectedCell = null;
            Click(m_defaultCell);
            UnlockItem();
            ClickBtnSelect();
            m_selectedCell = null;
            Click(c);
        }
    }

    /// <summary>
    /// During cooldown it first revives the character. Without a free regen the player needs at
    /// least m_reviveCost coins (30 coins against a cost of 50 returns with nothing changed). The
    /// cooldown is then cleared, a revive event is sent, and either the free regen or the coins are
    /// spent. Finally the character becomes the selected one and is loaded in the main room.
    /// </summary>
    public void ClickBtnSelect()
    {
        if (m_selectedCell == null)
        {
            return;
        }

        var cM = Helper.GetCharacterManager();
        if (cM == null)
        {
            return;
        }

        var character = cM.GetCharacterInfo(m_selectedCell.Index());
        if (character == null)
        {
            return;
        }

        if (character.m_coldDownRemainingTime > 0)
        {
            if (!cM.FreeRegen && Helper.GetCoin() < m_reviveCost)
            {
                return;
            }
            character.ClearColdDown();
            var playerEvent = new PlayerEventParam();
            playerEvent.pe = RoDPlayerEvent.PE_REVIVECHARACTER;
            Singleton<PlayerEventMgr>.Instance().SendEvent(playerEvent);
            m_textReviveCurrency.gameObject.SetActive(false);
            if (cM.FreeRegen)
            {
                cM.UseFreeRegen();
            }
            else
            {
                // The negative amount deducts the cost; the purchase is also reported to
                // analytics.
                Singleton<UserData>.Instance().AddCoin(-m_reviveCost);
                StatisticsAnalytics.Buy("revive_character", 1, m_reviveCost);
            }
            Refresh();
            Click(m_selectedCell);
        }

        cM.SetSelectedCharacter(m_selectedCell.Index());
        m_textBtnSelect.text = "Selected";

        GameController control = SingletonBehaviour<GameController>.Instance();
        if (control != null)
        {
            control.LoadCharacterInMainRoom();
        }
    }

    /// <summary>
    /// Opens the info screen for the selected cell, or for the default cell when nothing is
    /// selected.
    /// </summary>
    public void ClickBtnInfo()
    {

        var info = SingletonBehaviour<UIManager>.Instance().LoadUI("UICharacterInfo");

        if (info != null)
        {
            var infoScript = info.GetComponent<UICharactersInfo>();
            if (infoScript != null)
            {
                if (m_selectedCell != null)
                {
                    infoScript.SetChaID(m_selectedCell.Index());
                }
                else if (m_defaultCell != null)
                {
                    infoScript.SetChaID(m_defaultCell.Index());
                }
            }
        }
    }

    public void ClickBtnCharacterGacha()
    {
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIGachaCharacter");
    }

    /// <summary>
    /// Hides the active object named BtnMask, if there is one, before the UI manager removes this
    /// screen.
    /// </summary>
    public void ClickBtnBack()
    {
        GameObject uiPowMask = GameObject.Find("BtnMask");
        if (uiPowMask != null)
        {
            uiPowMask.SetActive(false);
        }
        SingletonBehaviour<UIManager>.Instance().DestroyUI(this.gameObject);
    }

    /// <summary>
    /// Locks every character when all are unlocked and otherwise unlocks them all. It then retints
    /// each cell, updates the counter and re-clicks the selection to redraw the panel.
    /// </summary>
    public void UnlockAll()
    {
        if (Singleton<CharacterManager>.Instance().IsAllUnlocked())
        {
            Singleton<CharacterManager>.Instance().LockAll();
        }
        else
        {
            Singleton<CharacterManager>.Instance().UnlockAll();
        }

        var cells = GetComponentsInChildren<CellCharacter>();
        foreach (var cell in cells)
        {
            cell.Refresh();
        }
        Refresh();
        var c = m_selectedCell;
        m_selectedCell = null;
        Click(c);
    }

    /// <summary>
    /// In unlock mode it makes the character the selected one, unlocks it, shows the new character
    /// screen for its id and reloads the main room character; in lock mode it hands off to
    /// LockItem.
    /// </summary>
    public void ClickCheatUnlock()
    {
        if (m_isCheatUnlock)
        {
            int chaid = m_selectedCell.Index();
            Singleton<CharacterManager>.Instance().SetSelectedCharacter(chaid);
            UnlockItem();
            var o = SingletonBehaviour<UIManager>.Instance().LoadUI("UINewCharacterScreen");
            if (o != null)
            {
                var screen = o.GetComponent<NewCharacterScreen>();
                if (screen)
                {
                    screen.SetChaid(chaid);
                }
            }
            GameController control = SingletonBehaviour<GameController>.Instance();
            if (control != null)
            {
                control.LoadCharacterInMainRoom();
            }
        }
        else
        {
            LockItem();
        }
    }

    /// <summary>
    /// The button reads UNLOCK when m_isCheatUnlock is true and LOCK otherwise.
    /// </summary>
    private void UpdateCheatUnlock()
    {
        var txt = m_btnCheatUnlock.GetComponentInChildren<Text>();
        if (txt)
        {
            txt.text = m_isCheatUnlock ? "UNLOCK" : "LOCK";
        }
    }
}
