/*
 * When a Coin-tagged object enters the trigger, it detaches and hides that object's second child,
 * plays the catch particles and returns the coin to the pool.
 */
using UnityEngine;

public class DogFood : MonoBehaviour
{
    [SerializeField] private ParticleSystem m_vfxCoinIn;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Coin")
        {
            // Index 1 exists only when the coin has at least two children.
            if (other.gameObject.transform.childCount > 1)
            {
                other.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                other.gameObject.transform.GetChild(1).parent = null;
            }
            if (m_vfxCoinIn != null)
            {
                m_vfxCoinIn.Play();
            }
            PoolManager.Instance().StoreCoin(other.GetComponent<Coin>());
        }

    }
}
