/*
 * When the player touches this object, it becomes the player's child and sits 0.2 units above the
 * player's position.
 */
using UnityEngine;

public class Wings : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            transform.parent = other.gameObject.transform;
            Vector2 pos = other.gameObject.transform.position;
            pos.y += 0.2f;
            transform.position = pos;
        }
    }
}
