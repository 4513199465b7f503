using UnityEngine;

// 接住掉下来的东西: whatever enters (but the player) is handed to Action (InstantiateInterval stores it
// back in its pool), or destroyed when nobody takes it.
public class TriggerToDestroyOther : MonoBehaviour
{
    public System.Action<GameObject> Action;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            return;
        }
        if (Action != null)
        {
            Action(other.gameObject);
        }
        else
        {
            Destroy(other.gameObject);
        }
    }
}
