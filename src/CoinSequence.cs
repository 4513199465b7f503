/*
 * Groups child coin slots, gathered once in Awake, into one collectable sequence. GenerateCoins
 * fills each slot a single time per Reset cycle, either through the slot's own InitCoin or with a
 * pooled coin whose tier is rolled from coinLevel. CoinTaken counts down from CoinNumber. When the
 * count hits zero it plays a sound, spawns a particle effect where the coin was taken, and sends a
 * player event, plus a mission event outside reward rooms. Reset and OnDestroy return every child
 * coin to the PoolManager. The static GenerateCoin is separate: it spawns a single coin in the
 * active room and picks its tier from the room ID.
 */
using UnityEngine;

public class CoinSequence : MonoBehaviour, Resettable
{
	/// <summary>
	/// Number of CoinTaken calls that completes the sequence; copied into the countdown on Awake
	/// and on every Reset.
	/// </summary>
	[SerializeField]public int CoinNumber;
	/// <summary>
	/// If left empty, this is loaded from Resources the first time the sequence completes, and the
	/// loaded prefab is kept for later completions.
	/// </summary>
	[SerializeField]private GameObject m_vfxAllCollected = null;

	/// <summary>
	/// Completion fires only at exactly zero; with CoinNumber 5, the fifth call fires it and a
	/// sixth call goes to -1 and fires nothing.
	/// </summary>
	private int CoinsInSequence;
	/// <summary>
	/// Cached once in Awake, so slots added later are never filled.
	/// </summary>
	private CoinInstantiate[] m_coinInstances = null;
	private bool m_isCreated = false;

	public void Reset()
	{
		// Includes inactive coins, so hidden coins are pooled too before generation is rearmed.
		DestroyCoin();
		m_isCreated = false;
		CoinsInSequence = CoinNumber;
	}

	void Awake()
	{
		CoinsInSequence = CoinNumber;
		m_coinInstances = this.GetComponentsInChildren<CoinInstantiate>();
		m_isCreated = false;
	}

	public void CoinTaken ( Collider2D other )
	{
		CoinsInSequence--;

		if ( CoinsInSequence == 0 )
		{
			SingletonBehaviour<AudioManager>.Instance().Play(
					cfgSounds.GetAudioClip(cfgSounds.SoundID.COIN_TAKEN), transform);

			if (m_vfxAllCollected == null)
			{
				m_vfxAllCollected = (GameObject)Resources.Load("VFX/VFXCoinSequenceCollected");
			}

			if(m_vfxAllCollected)
			{
				// Spawned with no parent, so it stays put after the coin is gone and ends after
				// the system's duration.
				ParticleSystem particle =GameObject.Instantiate(m_vfxAllCollected).GetComponent<ParticleSystem>();
				if(particle)
				{
					particle.transform.localScale = Vector3.one;
					particle.transform.position = other.transform.position;
					Destroy(particle.gameObject,particle.duration);
				}
			}

			// Add coin group event
			PlayerEventParam ppara = new PlayerEventParam ();
			ppara.pe = RoDPlayerEvent.PE_COINSEQUENCE;
			ppara.paramN = 1;
			Singleton<PlayerEventMgr>.Instance().SendEvent(ppara);

			// add mission event
			if(!(SingletonBehaviour<GameController>.Instance().GetActiveRoom() is RewardRoom))
			{
				MissionManager.OnEvent(MissionEvent.GetCoinGroup, 1);
			}
		}
	}

	public void GenerateCoins( int coinLevel )
	{
		// A second call before Reset returns at once, even with a different coinLevel.
		if(m_isCreated)
		{
			return;
		}
		m_isCreated = true;

		for (int index = 0; index < m_coinInstances.Length; index++) 
		{

			// Assigned slots clear their own subtree and build their coin themselves; other slots
			// get a random pooled coin.
			if(m_coinInstances[index].m_assignType == true)
			{
				DestroyCoin(m_coinInstances[index].transform);
				m_coinInstances[index].InitCoin();
			}
			else
			{
				GenerateCoin(coinLevel,m_coinInstances[index].transform);
			}
		}
	}
	
	private void GenerateCoin(int coinLevel,Transform kParent)
	{
		// 0 is copper, 1 SliverCoin, 2 gold. Example: coinLevel 4 with ratio 0.7 gives gold. Level
		// 5 or 6 is always gold, and any unlisted level is always copper.
		int coinType = 0; 
		float ratio = Random.Range ( 0.0f, 1.0f );

		if (coinLevel == 2) 
		{
			if(ratio <0.3f) coinType = 1;
		}
		else if(coinLevel == 3)
		{
			if(ratio < 0.8f) coinType = 1;
		}
		else if(coinLevel == 4)
		{
			if(ratio<0.6f) coinType = 1;
			else coinType = 2;
		}
		else if (coinLevel == 5) 
		{
			coinType =2;

		}
		else if(coinLevel == 6)
		{
			coinType = 2;
		}
		
		string coinName = "CopperCoin";
		if (coinType == 1)
		{
			coinName = "SliverCoin";
		}
		else if (coinType == 2)
		{
			coinName = "GoldCoin";
		}
		
		// Pools whatever the slot already holds, so each slot holds only the coin created here.
		DestroyCoin(kParent);
		Coin coin = SingletonBehaviour<PoolManager>.Instance().NewCoin(coinName);
		
		if (coin)
		{
			coin.transform.SetParent(kParent);
			coin.transform.position = kParent.transform.position;
		}	
	}
	
	/// <summary>
	/// Parents the coin to the active room at world position kPos. Returns null when there is no
	/// active room or the pool gives no coin.
	/// </summary>
	public static GameObject GenerateCoin(Vector3 kPos)
	{
		int coinType = 0; 
		Room activeRoom = Helper.GetGameController().GetActiveRoom();
		if (activeRoom == null) return null;
	
		int roomID = activeRoom.GetRoomID();

		float ratio = Random.Range ( 0.0f, 1.0f );
		// Rooms 4 to 6 also depend on how many rooms have been entered. In room 5 with 16 entered
		// and ratio 0.4 the coin is gold, but with 15 entered it is copper. Rooms 4 and 6 ignore
		// the roll.
		if (roomID == 2) 
		{
			if(ratio <0.3f) coinType = 1;
		}
		else if(roomID == 3)
		{
			if(ratio < 0.6f) coinType = 1;
		}
		else if(roomID == 4)
		{
			if(SingletonBehaviour<GameController>.Instance().GetEnteredRoom() > 20) coinType = 1;
		}
		else if (roomID == 5) 
		{
			if(SingletonBehaviour<GameController>.Instance().GetEnteredRoom() > 15 && ratio < 0.5f) coinType = 2;
		}
		else if(roomID == 6)
		{
			if( SingletonBehaviour<GameController>.Instance().GetEnteredRoom() > 10 ) coinType = 2;
		}
		
		string coinName = "CopperCoin";
		if (coinType == 1)
		{
			coinName = "SliverCoin";
		}
		else if (coinType == 2)
		{
			coinName = "GoldCoin";
		}

		Coin coin = SingletonBehaviour<PoolManager>.Instance().NewCoin(coinName);
		if (coin)
		{
			coin.transform.SetParent(activeRoom.transform);
			coin.transform.position = kPos;
		}	
		return coin ? coin.gameObject : null;
	}

	void OnDestroy()
	{
		DestroyCoin();
	}

	/// <summary>
	/// A null parent searches this whole sequence; inactive coins are included either way.
	/// </summary>
	void DestroyCoin(Transform parent = null)
	{
		Coin[] coins = null;

		if(parent==null)
		{
			coins = this.GetComponentsInChildren<Coin>(true);
		}
		else
		{
			coins = parent.GetComponentsInChildren<Coin>(true);
		}
		if (coins != null) 
		{
			for(int i =0;i < coins.Length;++i)
				SingletonBehaviour<PoolManager>.Instance().StoreCoin(coins[i]);
		}
	}
}
