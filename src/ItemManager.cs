using UnityEngine;

// Items the character can own and wear, one at a time. Item 0 (plain coins) is owned and worn from
// the start; item 1 turns some coins of a row into one big coin (CoinItemBigFormating). Owned items
// and the one worn are kept in PlayerPrefsX.
public class ItemManager : Singleton<ItemManager>
{
    public class Item
    {
        public string name;
        public string desc;
        public bool isOwned;
        public bool isEquipped;

        public Item(string name, string desc)
        {
            this.name = name;
            this.desc = desc;
        }
    }

    const string kKeyOwned = "Item_Owned_";
    const string kKeyEquipped = "Item_Equipped";

    readonly Item[] m_items =
    {
        new Item("Plain Coins", "Coins as they come."),
        new Item("Big Coins", "Now and then a coin in a row grows into a big coin worth more."),
    };

    private ItemManager()
    {
    }

    public int GetItemsCount()
    {
        return m_items.Length;
    }

    public int GetUnlockedItemNum()
    {
        int num = 0;
        for (int i = 0; i < m_items.Length; i++)
        {
            if (IsUnlocked(i))
            {
                num++;
            }
        }
        return num;
    }

    public Item GetItemInfo(int itemType)
    {
        if (itemType < 0 || itemType >= m_items.Length)
        {
            return null;
        }
        Item item = m_items[itemType];
        item.isOwned = IsUnlocked(itemType);
        item.isEquipped = IsItemEquipped(itemType);
        return item;
    }

    public bool IsUnlocked(int itemType)
    {
        if (itemType < 0 || itemType >= m_items.Length)
        {
            return false;
        }
        return itemType == 0 || PlayerPrefsX.GetInt(kKeyOwned + itemType, 0) == 1;
    }

    public void UnlockItem(int itemType)
    {
        if (itemType < 0 || itemType >= m_items.Length)
        {
            return;
        }
        PlayerPrefsX.SetInt(kKeyOwned + itemType, 1);
        PlayerPrefsX.Save();
    }

    // only an owned item can be worn
    public void SetEquipItem(int itemType)
    {
        if (!IsUnlocked(itemType))
        {
            return;
        }
        PlayerPrefsX.SetInt(kKeyEquipped, itemType);
        PlayerPrefsX.Save();
    }

    public bool IsItemEquipped(int itemType)
    {
        return IsUnlocked(itemType) && PlayerPrefsX.GetInt(kKeyEquipped, 0) == itemType;
    }
}
