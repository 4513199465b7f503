/*
 * Takes a coin from the PoolManager, keyed by the name of m_coinType, and places it under this
 * object at the same world position.
 */
using UnityEngine;

public class CoinInstantiate : MonoBehaviour
{
	public GameObject m_target;
	public bool m_assignType = false;
	
	[SerializeField] private Coin.Type m_coinType;
	
	public void InitCoin()
	{
		string type = m_coinType.ToString();
		
		Coin coin = SingletonBehaviour<PoolManager>.Instance().NewCoin(type);
		
		if (coin)
		{	
			coin.gameObject.transform.SetParent(this.transform);
			coin.transform.position = this.transform.position;
		}
	}
}
