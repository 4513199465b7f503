/*
 * A pickup that, when a Player-tagged collider enters its trigger, grants a reward, plays a
 * particle effect and a pickup sound, then deactivates its parent. With Global.ROOM_EVENT_PRESENT
 * set, the flags and the current character choose gold, a card or presents, and a present effect
 * plays. Otherwise it grants a card or a random one to three gold, and a coin effect matching the
 * rolled amount plays.
 */
using UnityEngine;

public class Present : MonoBehaviour {
    [SerializeField]
    private GameObject m_vfxPrefab = null;
    
    [SerializeField]
    private GameObject m_vfx1CoinPrefab = null;

    [SerializeField]
    private GameObject m_vfx2CoinPrefab = null;
    
    [SerializeField]
    private GameObject m_vfx3CoinPrefab = null;

    [SerializeField]
    private AudioClip m_sfxPresentPickUp = null;

    /// <summary>
    /// In the event branch m_IsSanta is tested before m_IsTicket, so Santa wins if both are set;
    /// outside the event only m_IsTicket matters.
    /// </summary>
    [SerializeField]
    bool m_IsSanta = false;

    [SerializeField]
    bool m_IsTicket = false;

    /// <summary>
    /// Amount of cards or presents granted, and the base for the festival bonus.
    /// </summary>
    [SerializeField]
    private int m_value = 1;
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        //キャラクタに当たった
        if(other.gameObject.tag == "Player"){

            if (Global.ROOM_EVENT_PRESENT)
            {
                if (m_IsSanta)
                {
                    // Random.Range with ints excludes the maximum, giving 0–99: 0–9 (10%) grants 3
                    // gold, 10–29 (20%) grants 2 gold, and the remaining 70% grants 1 gold.
                    int coinRandom = Random.Range(0, 100);
                    int coinAmount = 1;
                    GameObject coinPrefab = m_vfx1CoinPrefab;
                    if (coinRandom < 10)
                    {
                        coinAmount = 3;
                        coinPrefab = m_vfx3CoinPrefab;
                    }
                    else if (coinRandom < 30)
                    {
                        coinAmount = 2;
                        coinPrefab = m_vfx2CoinPrefab;
                    }

                    Helper.AddGold(coinAmount);
                }
                else if (m_IsTicket)
                {
                    Helper.AddCard(m_value);
                }
                else if (Global.FESTIVAL_EVENT && SingletonBehaviour<GameController>.Instance().GetCharacter().GetCharacterID() == 159)
                {
                    // The bonus is the selected skin index plus one; for example, value 1 with
                    // skin index 2 gives 1 + 3 = 4 presents.
                    int costumeIndex = Singleton<CharacterManager>.Instance().GetCharacterInfo(SingletonBehaviour<GameController>.Instance().GetCharacter().GetCharacterID()).SelectedSkinIndex + 1;
                    Helper.AddPresent(m_value + costumeIndex);
                }
                else
                {
                    Helper.AddPresent(m_value);
                }
                    

                // present
                GameObject vfx = Instantiate(m_vfxPrefab);
                // The effect is placed at the present and destroyed 0.8 seconds later.
                if (vfx != null)
                {
                    ParticleSystem ps = vfx.GetComponent<ParticleSystem>();
                    ps.Play();
                    vfx.transform.position = gameObject.transform.position;

                    Destroy(vfx, 0.8f);
                }
            }
            else
            {
                // The same 10/20/70 roll as the event branch; here it also picks the coin effect
                // shown.
                int coinRandom = Random.Range(0, 100);
                int coinAmount = 1;
                GameObject coinPrefab = m_vfx1CoinPrefab;
                if (coinRandom < 10)
                {
                    coinAmount = 3;
                    coinPrefab = m_vfx3CoinPrefab;
                }
                else if (coinRandom < 30)
                {
                    coinAmount = 2;
                    coinPrefab = m_vfx2CoinPrefab;
                }
                // 景品
                if (m_IsTicket)
                {
                    // A ticket grants a card instead of gold, but the coin effect from the roll
                    // still plays.
                    Helper.AddCard(m_value);
                }
                else
                {
                    Helper.AddGold(coinAmount);
                }
                    

                // coin
                GameObject vfx = (GameObject)Instantiate(coinPrefab);
                if (vfx != null)
                {
                    ParticleSystem ps = vfx.GetComponent<ParticleSystem>();
                    ps.Play();
                    vfx.transform.position = gameObject.transform.position;

                    // The coin effect is removed after 0.8 seconds regardless of which prefab was
                    // chosen.
                    Destroy(vfx, 0.8f);
                }
            }

            //Play pick up sound
            SingletonBehaviour<AudioManager>.Instance().Play(m_sfxPresentPickUp, transform.position);

            // The parent is deactivated rather than this object, so the present must sit under a
            // parent that represents the whole pickup.
            gameObject.transform.parent.gameObject.SetActive(false);
        }
    }
}
