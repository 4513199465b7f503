/*
 * When a Player-tagged collider enters and a Whale transform is assigned, calls Navigate on its
 * Whale component with the player's character object.
 */
using UnityEngine;

public class WhaleTrigger : MonoBehaviour {

    [SerializeField]
    public Transform Whale;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && Whale)
        {
            // Searches upward, so a tagged child collider still resolves to its CharacterBase
            // owner.
            CharacterBase cha = other.gameObject.GetComponentInParent<CharacterBase>();
            if(cha != null)
				Whale.GetComponent<Whale>().Navigate(cha.gameObject);
        }
    }
}
