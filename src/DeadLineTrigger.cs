/*
 * Sends a Player-tagged collider that enters this trigger to the game controller's active room as
 * a dead-line crossing; nothing happens when no room is active.
 */
using UnityEngine;

public class DeadLineTrigger : MonoBehaviour
{
    void Awake()
    {
    }

	// Use this for initialization
	void Start ()
    {
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Room currntRoom = SingletonBehaviour<GameController>.Instance().GetActiveRoom();            
            if (currntRoom != null)
            {
                currntRoom.OnCrossDeadLine (other);
            }            
        }
    }    
}
