using System.Collections.Generic;
using UnityEngine;

// A pool of coins by kind (Coin.Type name: CopperCoin, SliverCoin, GoldCoin): a stored coin waits
// inactive under the pool and is handed out again before a new one is made from its prefab. Also
// the coin pickup effect, a few instances taken in turn.
public class PoolManager : SingletonBehaviour<PoolManager>
{
    private const string COIN_PREFAB_DIR = "SceneObjects/";
    private const string COIN_VFX_PREFAB = "VFX/VFXCoin";
    private const int COIN_VFX_COUNT = 8;

    private Dictionary<string, Stack<Coin>> m_coins = new Dictionary<string, Stack<Coin>>();
    private List<ParticleSystem> m_coinVFX = new List<ParticleSystem>();
    private int m_nextCoinVFX = 0;

    public Coin NewCoin(string name)
    {
        Stack<Coin> pool;
        if (m_coins.TryGetValue(name, out pool))
        {
            while (pool.Count > 0)
            {
                Coin stored = pool.Pop();
                if (stored != null)
                {
                    stored.transform.SetParent(null, true);
                    stored.gameObject.SetActive(true);
                    return stored;
                }
            }
        }

        GameObject prefab = Resources.Load(COIN_PREFAB_DIR + name) as GameObject;
        Coin prefabCoin = prefab != null ? prefab.GetComponent<Coin>() : null;
        if (prefabCoin == null)
        {
            Debug.LogError("PoolManager, NewCoin: no coin prefab " + COIN_PREFAB_DIR + name);
            return null;
        }
        Coin coin = Instantiate(prefabCoin) as Coin;
        coin.gameObject.name = name;
        return coin;
    }

    public void StoreCoin(Coin coin)
    {
        if (coin == null)
        {
            return;
        }
        string name = coin.CoinType.ToString();
        Stack<Coin> pool;
        if (!m_coins.TryGetValue(name, out pool))
        {
            pool = new Stack<Coin>();
            m_coins[name] = pool;
        }
        if (pool.Contains(coin))
        {
            return;
        }
        coin.gameObject.SetActive(false);
        coin.transform.SetParent(transform, false);
        coin.gameObject.name = name;
        pool.Push(coin);
    }

    // the next pickup effect, stopped, for the caller to place and play
    public ParticleSystem NewCoinVFX()
    {
        m_coinVFX.RemoveAll(vfx => vfx == null);
        ParticleSystem next;
        if (m_coinVFX.Count < COIN_VFX_COUNT)
        {
            next = CreateCoinVFX();
            m_coinVFX.Add(next);
        }
        else
        {
            m_nextCoinVFX %= m_coinVFX.Count;
            next = m_coinVFX[m_nextCoinVFX++];
        }
        next.Stop();
        return next;
    }

    private ParticleSystem CreateCoinVFX()
    {
        GameObject prefab = Resources.Load(COIN_VFX_PREFAB) as GameObject;
        GameObject go = prefab != null ? Instantiate(prefab) as GameObject : new GameObject(COIN_VFX_PREFAB);
        go.transform.SetParent(transform, false);
        ParticleSystem vfx = go.GetComponentInChildren<ParticleSystem>();
        if (vfx == null)
        {
            // an effect prefab with no particles still gives the caller a system to play
            vfx = go.AddComponent<ParticleSystem>();
        }
        return vfx;
    }
}
