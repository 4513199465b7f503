/*
 * Pickup that reacts to a Player-tagged trigger entry. It gives gold or a gold present, spawns a
 * particle effect that lasts 0.8 seconds, plays the pickup sound and turns off its parent object.
 * With the present room event on, a Santa variant rolls 1 to 3 gold and any other variant adds one
 * gold present. Otherwise gold is rolled and the matching coin effect is shown.
 */
using UnityEngine;

public class GoldPresent : MonoBehaviour
{
	[SerializeField]
	private GameObject m_vfxPrefab;      
    
	[SerializeField]
	private GameObject m_vfx1CoinPrefab;		
	[SerializeField]
	private GameObject m_vfx2CoinPrefab;		
	[SerializeField]
	private GameObject m_vfx3CoinPrefab;

	[SerializeField]
	private AudioClip m_sfxPresentPickUp;
	[SerializeField]
	private bool m_IsSanta;


	//--------------------
	// MonoBehaviour
	//--------------------

    void Start ()
	{	        
    }
	
	void Update ()
	{	    
	}	

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player")
		{							
			// add coin

			if (Global.ROOM_EVENT_PRESENT) {
				if (m_IsSanta) {
					// Range(0, 100) gives 0 to 99. Below 10 (10%) pays 3, 10 to 29 (20%) pays 2,
					// and the other 70% pays 1.
					int luck = UnityEngine.Random.Range (0, 100);
					int amount = 1;
					GameObject coinObj = m_vfx1CoinPrefab;
					if (luck < 10) {
						amount = 3;
						coinObj = m_vfx3CoinPrefab;
					} else if (luck < 30) {
						amount = 2;
						coinObj = m_vfx2CoinPrefab;
					}

					Helper.AddGold (amount);
				} else {
					Helper.AddGoldPresent (1);
				}

				// In event mode the generic m_vfxPrefab is shown, not the coin effect picked
				// above.
				GameObject vfxObj = Instantiate (m_vfxPrefab) as GameObject;            
				if (vfxObj != null) {
					vfxObj.GetComponent<ParticleSystem> ().Play ();				
					vfxObj.transform.position = gameObject.transform.position;
					Destroy (vfxObj, 0.8f);
				}
			} else {
				int luck = UnityEngine.Random.Range (0, 100);
				int amount = 1;
				GameObject coinObj = m_vfx1CoinPrefab;
				if (luck < 10) {
					amount = 3;
					coinObj = m_vfx3CoinPrefab;
				} else if (luck < 30) {
					amount = 2;
					coinObj = m_vfx2CoinPrefab;
				}

				Helper.AddGold (amount);

				GameObject vfxObj = Instantiate (coinObj) as GameObject;            
				if (vfxObj != null) {
					vfxObj.GetComponent<ParticleSystem> ().Play ();				
					vfxObj.transform.position = gameObject.transform.position;
					Destroy (vfxObj, 0.8f);
				}
			}

			SingletonBehaviour<AudioManager>.Instance().Play(m_sfxPresentPickUp, transform.position);
			// Turns off the parent rather than this object, so the whole pickup disappears. This
			// needs a parent transform.
			transform.parent.gameObject.SetActive(false);  
		}
	}	
}
