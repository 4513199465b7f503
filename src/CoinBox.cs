/*
 * Pays the stored coins into the wallet the first time a Player-tagged collider enters, removes
 * the drop record under its id, plays the open sound and destroys the box.
 */
using UnityEngine;

// 掉落的金币箱 (SkillDropGift): holds the coins the character had; touching it pays them into the wallet.
public class CoinBox : MonoBehaviour
{
    [SerializeField]
    private AudioClip m_soundOpen;

    private DropItem.DropItemID m_itemID = DropItem.DropItemID.DropItemCoinBox;
    private int m_coin = 0;
    private bool m_isOpened = false;

    public void SetCoin(DropItem.DropItemID itemID, int coin)
    {
        m_itemID = itemID;
        m_coin = coin;
        m_isOpened = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (m_isOpened || !other.CompareTag("Player"))
        {
            return;
        }
        // Set before paying, so a second trigger arriving before the deferred Destroy takes effect
        // pays nothing.
        m_isOpened = true;

        Helper.AddCoin(m_coin);
        Singleton<RoomManager>.Instance().DeleteDropItem(m_itemID);
        SingletonBehaviour<AudioManager>.Instance().Play(m_soundOpen, transform);

        Destroy(gameObject);
    }
}
