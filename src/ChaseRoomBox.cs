/*
 * Hides the food icon, stops chase progress, plays a smash effect and launches reward coins when a
 * Player-tagged collider enters this box's 2D trigger. The stop call and the tier lookup both go
 * through the info UI, so both are skipped when InfoUI returns null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChaseRoomBox : MonoBehaviour
{
    public GameObject dogFoodIcon;
    public ParticleSystem vfxSmash;
    public int numCoinsRewardTier1 = 7;
    public int numCoinsRewardTier2 = 14;
    public int numCoinsRewardTier3 = 21;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Fetched on every trigger entry, before the tag check.
        UIInfo uiInfo = SingletonBehaviour<UIManager>.Instance().InfoUI();
        if (other.CompareTag("Player"))
        {
            // hide the dog food icon
            dogFoodIcon.SetActive(false);

            if (uiInfo != null)
            {
                uiInfo.m_chaseProgress.StopSetProgress();
            }

            // play the animation
            if (vfxSmash != null)
            {
                vfxSmash.Play();
            }

            // play the reward
            if (uiInfo != null)
            {
                int rewardTier = uiInfo.m_chaseProgress.GetRewardPointTier();
                int numCoins = numCoinsRewardTier1;
                // Tier 3 or 2 picks its field; any other tier, such as 1 or 0, keeps the tier 1
                // count.
                switch (rewardTier)
                {
                    case 3:
                        numCoins = numCoinsRewardTier3;
                        break;
                    case 2:
                        numCoins = numCoinsRewardTier2;
                        break;
                    default:
                        break;
                }

                // reward animation
                for (int i = 0; i < numCoins; i++)
                {
                    Debug.Log("generating coin " + i);
                    GameObject generatedCoin = CoinSequence.GenerateCoin(transform.position);
                    if (generatedCoin == null)
                        continue;
					generatedCoin.AddComponent<Rigidbody2D>();
					Rigidbody2D rb = generatedCoin.GetComponent<Rigidbody2D>();
					if (rb != null)
					{
						// A constant push of 500 along x, so the launch speed depends on the
						// coin's mass.
						Vector2 rewardVector = Vector3.right * 500f;
						rb.AddForce(rewardVector);
					}

                }
            }



        }
    }


}
