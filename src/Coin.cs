/*
 * Handles a coin being picked up by the player or by an object with CoinCollecter. The pickup
 * plays a pooled particle effect and works out the coin's worth, including any SkillDoubleCoin
 * multiplier. It credits the currency matching the coin type, reports mission events, tells an
 * enclosing CoinSequence, and returns the coin to the pool. ReplaceCoin swaps this coin for a
 * pooled coin of another name at the same place.
 */
using UnityEngine;

/// <summary>
/// Coin.
/// </summary>
public class Coin : SceneObject
{
    public enum Type
    {
        CopperCoin,
        SliverCoin,
        GoldCoin
    }

    [SerializeField]
    private Type m_coinType;
    public Type CoinType 
    {
        get {return m_coinType;}
    }

    [SerializeField]
    private int m_value = 1;
    public int Value
    {
        get
        {
            return m_value;
        }
        set
        {
            m_value = value;
        }
    }

    /// <summary>
    /// The mission counter and the in-game coin count rise by 1 per coin, while the currency and
    /// the character get the multiplied value. For example, m_value 1 with Multiple 3 adds 3 to
    /// gold for a gold coin, but GetCoin_Gold still rises by 1.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player")
            || other.gameObject.GetComponent<CoinCollecter>()!= null)
        {
            // Rewards are given only when a GameController exists. The sequence notice and the
            // return to the pool below happen either way.
            GameController gameController = SingletonBehaviour<GameController>.Instance();
            if(gameController != null)
            {
                ParticleSystem loot = SingletonBehaviour<PoolManager>.Instance().NewCoinVFX();
                loot.transform.position = this.transform.position;
                loot.Play();

                int val = m_value;

                CharacterBase chara = other.GetComponentInParent<CharacterBase>();
                if (chara != null)
                {
                    SkillDoubleCoin skl = chara.GetComponent<SkillDoubleCoin>();
                    if (skl != null)
                    {
                        val *= skl.Multiple;
                    }
                }



                MissionManager.OnEvent(MissionEvent.GetCoin, 1);
                Helper.AddCoinInGame(1);
                switch (m_coinType)
                {
                    case Type.CopperCoin:
                        Helper.AddCopper(val);
                        MissionManager.OnEvent(MissionEvent.GetCoin_Copper, 1);
                        break;
                    case Type.SliverCoin:
                        Helper.AddSliver(val);
                        MissionManager.OnEvent(MissionEvent.GetCoin_Silver, 1);
                        break;
                    case Type.GoldCoin:
                        Helper.AddGold(val);
                        MissionManager.OnEvent(MissionEvent.GetCoin_Gold, 1);
                        break;
                    default:
                        break;
                }


                gameController.GetCharacter().GetCoin(val);

                // A coin pulled in by CoinFollow also sends a suck-in player event carrying the
                // value and the character id. It then clears the follow target and counts a skill
                // trigger.
                CoinFollow follow = GetComponent<CoinFollow>();
                if (follow!= null)
                {
                    if (follow.IsFollowingCoin)
                    {
                        PlayerEventParam param = new PlayerEventParam();
                        param.pe = RoDPlayerEvent.PE_SUCKINCOIN;
                        param.paramN = val;
                        param.chaid = gameController.GetCharacter().GetCharacterID();
                        Singleton<PlayerEventMgr>.Instance().SendEvent(param);

                        follow.ResetTarget();

                        MissionManager.OnEvent(MissionEvent.TriggerSkill, 1);
                    }
                }
            }


            // The coin must have a parent here, since the parent's GameObject is read directly.
            GameObject parent = gameObject.transform.parent.gameObject;
            if(parent)
            {
                CoinSequence coinSequence = parent.GetComponentInParent<CoinSequence>();
                if(coinSequence)
                {
                    coinSequence.CoinTaken(gameObject.GetComponent<Collider2D>());
                }
            }

            // A second child is deactivated and detached before pooling, so it is not stored along
            // with the coin.
            if (gameObject.transform.childCount > 1)
            {
                gameObject.transform.GetChild(1).gameObject.SetActive(false);
                gameObject.transform.GetChild(1).parent = null;

            }


            SingletonBehaviour<PoolManager>.Instance().StoreCoin(this);
        }
    }

    /// <summary>
    /// Coins are matched by GameObject name, so asking for the current name does nothing. This coin
    /// is returned to the pool even when no replacement could be placed.
    /// </summary>
    public void ReplaceCoin(string coinName)
    {
        if(gameObject.name == coinName)
        {
            return;
        }

        Coin newCoin = SingletonBehaviour<PoolManager>.Instance().NewCoin(coinName);
        Room room = Helper.GetGameController().GetActiveRoom();
        if (newCoin && room)
        {
            newCoin.transform.SetParent(transform.parent);
            newCoin.transform.position = transform.position;
        }

        SingletonBehaviour<PoolManager>.Instance().StoreCoin(this);
    }
}
