using UnityEngine;

// Power-ups bought with coins, by the piece: a purchase takes the price from the wallet when it
// holds enough and adds one to the pieces owned, kept in PlayerPrefsX.
public class PowerupManager : Singleton<PowerupManager>
{
    public class Powerup
    {
        public string _Name;
        public string _Desc;
        public int _Price;
        public int _NumOwned;

        public Powerup(string name, string desc, int price)
        {
            _Name = name;
            _Desc = desc;
            _Price = price;
        }
    }

    const string kKeyOwned = "Powerup_Owned_";

    readonly Powerup[] m_powerups =
    {
        new Powerup("Heart", "A spare heart.", 1000),
        new Powerup("Shield", "A shield.", 500),
    };

    private PowerupManager()
    {
    }

    public Powerup GetItemInfo(int itemType)
    {
        if (itemType < 0 || itemType >= m_powerups.Length)
        {
            return null;
        }
        Powerup powerup = m_powerups[itemType];
        powerup._NumOwned = PlayerPrefsX.GetInt(kKeyOwned + itemType, 0);
        return powerup;
    }

    public void PurchaseItem(int itemType)
    {
        Powerup powerup = GetItemInfo(itemType);
        if (powerup == null || Helper.GetCoin() < powerup._Price)
        {
            return;
        }
        Helper.AddCoin(-powerup._Price);
        PlayerPrefsX.SetInt(kKeyOwned + itemType, powerup._NumOwned + 1);
        PlayerPrefsX.Save();
    }
}
