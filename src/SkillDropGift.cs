/*
 * Drops a pickup where the character stands. DropObject records a DropItem with the room manager,
 * holding the room, item kind, room-relative position and coin amount. One second later
 * CreateObject spawns the matching prefab two units left of the drop point. The coin amount comes
 * from BoxCoins, which scales the run's coin count by a ratio that Init reads once from the
 * character's skill level. A coin box is not dropped at all while the run has no coins.
 */
using UnityEngine;

public class SkillDropGift : SkillBase
{
    /// <summary>
    /// Share of the run's coins that goes into a box. It stays 0 unless Init finds a skill level
    /// and the item is a coin box, in which case BoxCoins yields 1.
    /// </summary>
    protected float m_ratio;
    public DropItem.DropItemID m_itemID = DropItem.DropItemID.DropItemCoinBox;
    protected Vector3 m_tmpPos = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    void Init()
    {
        CharacterBase character = GetComponent<CharacterBase>();
        CharacterManager.CharacterSkill.SkillLevel skillLevel = character.GetSkillLevelInfo();
        if (skillLevel != null && m_itemID == DropItem.DropItemID.DropItemCoinBox)
        {
            m_ratio = skillLevel.m_skillAttributes["Ratio"];
        }
    }

    public void DropObject()
    {
        // No record or object is made for a coin box while the run has zero coins; other item
        // kinds drop regardless.
        if (Helper.GetGameController().GetLevelCoinCount() == 0 &&
        m_itemID == DropItem.DropItemID.DropItemCoinBox)
        {
            return;
        }
        Room room = Helper.GetGameController().GetActiveRoom();
        if (room != null)
        {
            // An offset from the room's origin rather than a world position.
            Vector3 pos = transform.position - room.transform.position;
            DropItem item = new DropItem();
            item.m_roomID = room.GetRoomID();
            item.m_itemID = m_itemID;
            item.m_pos = pos;
            item.m_coin = BoxCoins();
            RoomManager rmgr = Helper.GetRoomManager();
            if (rmgr != null)
                rmgr.AddDropItem(item);
            // Captured now because CreateObject runs a second later, when the character may have
            // moved; subtracting Vector3.right * 2 places the object 2 world units to the left.
            m_tmpPos = transform.position - Vector3.right * 2f;
            Invoke("CreateObject", 1.0f);
        }
    }

    // the coins a dropped box holds: a share of the run's coins, and one more
    int BoxCoins()
    {
        // Example: 120 coins at ratio 0.25 gives (int)(30 + 1) = 31; the cast truncates, so 10
        // coins at 0.25 gives (int)3.5 = 3.
        return (int)(Helper.GetGameController().GetLevelCoinCount() * m_ratio + 1);
    }

    public static GameObject GetPrefab(DropItem.DropItemID itemID)
    {
        string prefabPath = string.Empty;
        switch (itemID)
        {
            case DropItem.DropItemID.DropItemRebirthFlower:
                prefabPath = "SceneObjects/Skills/RebirthFlower";
                break;
            case DropItem.DropItemID.DropItemCoinBox:
                prefabPath = "SceneObjects/Skills/DropCoinBox";
                break;
            case DropItem.DropItemID.DropItemHeart:
                prefabPath = "SceneObjects/Skills/OneRevive";
                break;
            case DropItem.DropItemID.DropItemPortal:
                prefabPath = "SceneObjects/Skills/ItemPortal";
                break;
        }
        // An item ID without a case leaves the path empty and yields null.
        if (prefabPath.Length > 0)
            return Resources.Load(prefabPath) as GameObject;
        else
            return null;
    }

    protected void CreateObject()
    {
        GameObject obj = (GameObject)Instantiate(GetPrefab(m_itemID));
        GameController controller = Helper.GetGameController();
        if (obj && controller != null)
        {
            obj.transform.SetParent(controller.GetActiveRoom().transform);
            obj.transform.position = m_tmpPos;
            obj.GetComponent<Collider2D>().enabled = false;
            RoomBase room = controller.GetActiveRoom() as RoomBase;
            if (room)
                room.RecycleBin(obj);
            CoinBox box = obj.GetComponent<CoinBox>();
            // The coin count is read again here, so the box's amount can differ from the one
            // stored in the drop record if coins changed during the one-second delay.
            if(box)
                box.SetCoin(m_itemID, BoxCoins());
        }
    }
}
