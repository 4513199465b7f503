/*
 * Builds the room selection screen. UIRooms clones the grid's first child for each room, and each
 * CellRoom shows the room's sprite and lock tint and forwards clicks to UIRooms.Click, which fills
 * the name, controls and level text. The cheat button locks or unlocks the selected room, and
 * UnlockAll toggles every room at once. Closing the screen makes sure at least one room is
 * unlocked, syncs the manager's current rooms and reloads the next room in the main room.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One grid entry, bound to a room by Init, that tints itself by lock state and forwards clicks to
/// the owning UIRooms.
/// </summary>
public class CellRoom : MonoBehaviour
{
    [SerializeField]
    private UIRooms m_uiRooms;

    private RoomManager.RoomInfo m_info;

    private void Start()
    {
    }

    /// <summary>
    /// Loads the room's sprite from Resources by path and applies the lock tint; a null info leaves
    /// the cell unbound.
    /// </summary>
    public void Init(RoomManager.RoomInfo info)
    {
        m_info = info;
        if (m_info == null)
        {
            return;
        }

        //set sprite
        Image img = GetComponent<Image>();
        if (img == null)
        {
            img = gameObject.AddComponent<Image>();
        }
        img.overrideSprite = Resources.Load(m_info.m_uiTexture, typeof(Sprite)) as Sprite;
        
        Refresh();
    }

    /// <summary>
    /// Locked rooms are drawn with (0.8, 0.8, 0.8, 0.5), which gives 80% brightness at half
    /// opacity.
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
        if (m_uiRooms != null)
        {
            m_uiRooms.Click(this);
        }
    }

    /// <summary>
    /// Init must already have run with a non-null info.
    /// </summary>
    public int Index()
    {
        return m_info.m_index;
    }

}

public class UIRooms : MonoBehaviour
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
    private Text m_textItemControls;
    [SerializeField]
    private GameObject m_btnCheatUnlock;
    
    /// <summary>
    /// Click ignores a cell equal to this one, so callers set it to null first to force a redraw.
    /// </summary>
    private CellRoom m_selectedCell;
    /// <summary>
    /// First generated room that is unlocked from the start; ClickBtnBack unlocks it when no room
    /// is unlocked.
    /// </summary>
    private CellRoom m_defaultCell;
    
    private CoinChangedSubject m_coinChangedSubject;

    /// <summary>
    /// True when the cheat button should unlock, false when it should lock.
    /// </summary>
    private bool m_isCheatUnlock = true;

    void Awake()
    {
        GenerateCells();
        m_coinChangedSubject = SingletonBehaviour<SubjectManager>.Instance().GetSubject<CoinChangedSubject>();
        
    }

    private void Start()
    {
        m_coinChangedSubject.OnNotify += OnCoinChanged;
        Refresh();
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive objects, so the hidden template is not refreshed.
    /// </summary>
    public void RefreshCells()
    {
        var cells = GetComponentsInChildren<CellRoom>();
        foreach (var cell in cells)
        {
            cell.Refresh();
        }
    }

    /// <summary>
    /// Clones the grid's first child once per room, named "Cell" plus the room name without spaces,
    /// and hides the template afterwards. The first clone whose room is unlocked from the start is
    /// clicked and kept as m_defaultCell.
    /// </summary>
    private void GenerateCells()
    {
        var gridTransform = transform.Find("ItemsView/ScrollView/ItemsGrid");
        var roomList = Helper.GetRoomManager().GetRoomList();

        if (gridTransform && roomList != null)
        {
            GameObject template = gridTransform.GetChild(0).gameObject;

            if (template)
            {
                Vector3 scale = template.transform.localScale;

                for (int i = 0; i < roomList.Count; i++)
                {
                    GameObject cell = GameObject.Instantiate(template);
                    cell.name = "Cell" + roomList[i].m_name.Replace(" ", string.Empty);
                    if (cell)
                    {
                        cell.transform.SetParent(gridTransform);
                        cell.transform.localScale = scale;
                        cell.transform.localPosition = Vector3.zero;

                        var component = cell.GetComponent<CellRoom>();
                        if (component != null)
                        {
                            component.Init(roomList[i]);
                            if (m_defaultCell == null)
                            {
                                if (Helper.GetRoomManager().IsInitUnlocked(component.Index()))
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
    
    private void Refresh()
    {
        RoomManager rM = Helper.GetRoomManager();
        if (rM != null)
        {
            m_textInfo.text = "Rooms Unlocked: " + rM.GetUnlockedCount() + "/" + rM.GetCount();
        }
    }

    /// <summary>
    /// Retints the cells and updates the counter each time the screen is enabled, so lock changes
    /// made elsewhere show when it reappears.
    /// </summary>
    private void OnEnable()
    {
        RefreshCells();
        Refresh();
    }

    private void OnDestroy()
    {
        if (m_coinChangedSubject != null)
        {
            m_coinChangedSubject.OnNotify -= OnCoinChanged;
        }
    }

    public void OnCoinChanged()
    {
        m_textCoinCount.text = Helper.GetCoinToShow();
    }

    /// <summary>
    /// Returns without change for null, the selected cell, a missing manager or a missing room.
    /// Otherwise it shows the name, "Controls: " plus the description, and the level, and sets the
    /// cheat button mode from the lock state.
    /// </summary>
    public void Click(CellRoom cell)
    {
        if (cell == null || cell == m_selectedCell)
        {
            return;
        }

        RoomManager rM = Helper.GetRoomManager();
        if (rM == null)
        {
            return;
        }

        var room = rM.GetRoomInfo(cell.Index());
        if (room == null)
        {
            return;
        }
        
        m_selectedCell = cell;
        m_textItemName.text = room.m_name;
        m_textItemControls.text = "Controls: " + room.m_desc; 
        m_textItemLevel.text = room.RoomLevel.ToString();

        m_isCheatUnlock = !room.m_isUnlocked;
        UpdateCheatUnlock();
    }

    /// <summary>
    /// Unlocks the selected room if it is locked, updates the counter and tint, then clears and
    /// re-clicks the selection so the panel and cheat button mode are redrawn.
    /// </summary>
    private void UnlockItem()
    {
        RoomManager rM = Helper.GetRoomManager();
        if (m_selectedCell != null && rM != null && !rM.IsUnlocked(m_selectedCell.Index()))
        {
            rM.Unlock(m_selectedCell.Index());
            Refresh();
            m_selectedCell.Refresh();
            var c = m_selectedCell;
            m_selectedCell = null;
            Click(c);
        }
    }

    /// <summary>
    /// Mirror of UnlockItem that runs only when the selected room is unlocked.
    /// </summary>
    private void LockItem()
    {
        RoomManager rM = Helper.GetRoomManager();
        if (m_selectedCell != null && rM != null && rM.IsUnlocked(m_selectedCell.Index()))
        {
            rM.Lock(m_selectedCell.Index());
            Refresh();
            m_selectedCell.Refresh();
            var c = m_selectedCell;
            m_selectedCell = null;
            Click(c);
        }
    }

    /// <summary>
    /// When no room is unlocked, it selects the default cell and unlocks it, so at least one room
    /// is unlocked. It then syncs the current rooms, reloads the next room, notifies the main room
    /// and closes the screen.
    /// </summary>
    public void ClickBtnBack()
    {
        //unlock first room
        RoomManager rM = Helper.GetRoomManager();
        if (rM != null && rM.GetUnlockedCount() == 0)
        {
            m_selectedCell = m_defaultCell;
            UnlockItem();
        }
        
        //sync current rooms
        rM.InitCurRooms();

        //reload next room
        SingletonBehaviour<GameController>.Instance().ReloadNextRoomInMainRoom(null);
        MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        if (mainRoom != null)
        {
            mainRoom.OnRoomSelected();
        }
        
        GameObject uiPowMask = GameObject.Find("BtnMask");
        if (uiPowMask != null)
        {
            uiPowMask.SetActive(false);
        }
        SingletonBehaviour<UIManager>.Instance().DestroyUI(this.gameObject);
        

    }
    /// <summary>
    /// Locks every room when all are unlocked and otherwise unlocks them all, setting the cheat
    /// button mode to match. Clearing the selection lets the next Click on any cell redraw the
    /// panel.
    /// </summary>
    public void UnlockAll()
    {
        if (Singleton<RoomManager>.Instance().IsAllUnlocked())
        {
            Singleton<RoomManager>.Instance().LockAll();
            m_isCheatUnlock = true;
        }
        else
        {
            Singleton<RoomManager>.Instance().UnlockAll();
            m_isCheatUnlock = false;
        }

        m_selectedCell = null;
        RefreshCells();
        Refresh();
        UpdateCheatUnlock();
    }

    /// <summary>
    /// Unlocks or locks the selected room, depending on the mode set by Click or UnlockAll.
    /// </summary>
    public void ClickCheatUnlock()
    {
        if (m_isCheatUnlock)
        {
            UnlockItem();
        }
        else
        {
            LockItem();
        }
    }

    private void UpdateCheatUnlock()
    {
        var txt = m_btnCheatUnlock.GetComponentInChildren<Text>();
        if (txt)
        {
            txt.text = m_isCheatUnlock ? "UNLOCK" : "LOCK";
        }
    }
}
