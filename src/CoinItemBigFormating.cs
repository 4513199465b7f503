/*
 * When item 1 is equipped at Start, randomly swaps child coins for copies of m_formatingTarget. If
 * no target is set, the first coin picked becomes the target, and only that first copy is scaled
 * to 1.5 and given m_newCoinValue.
 */
using UnityEngine;

//金幣隨機變大

public class CoinItemBigFormating : MonoBehaviour 
{
	public GameObject m_formatingTarget;
	public int m_ratio;
	public int m_newCoinValue;

	// Use this for initialization
	void Start ()
	{
		ItemManager item = Helper.GetItemManager ();
		if(item != null)
		{
			bool isEquip = item.IsItemEquipped(1);
			if(isEquip)
			{
				Formating();
			}
		}
	}

	private void Formating()
	{
		Coin[] coins = GetComponentsInChildren<Coin> ();
		foreach (var coin in coins)
		{			
			// Integer Random.Range excludes its max, so luck is 1 to 99. An m_ratio of 20 picks
			// about 20 of every 99 coins, and an m_ratio of 99 or more picks every coin.
			int luck = Random.Range(1, 100);
			if(luck <= m_ratio)
			{
				bool isFirstOne = false;
				if (m_formatingTarget == null)
				{
					m_formatingTarget = coin.gameObject;
					isFirstOne = true;
				}
				if (m_formatingTarget)
				{
					GameObject gObj = Instantiate (m_formatingTarget, coin.gameObject.transform.position, Quaternion.identity) as GameObject;
					if (gObj)
					{
						if (isFirstOne) {
							gObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
							Coin newCoin = gObj.GetComponent<Coin>();
							if(newCoin)
							{
								newCoin.Value = m_newCoinValue;
							}
						}
						// The copy takes the replaced coin's parent, so it stays in the same spot
						// of the hierarchy.
						gObj.transform.parent = coin.transform.parent;
					}
					Destroy (coin.gameObject);
				}
			}
		}
	}

}
