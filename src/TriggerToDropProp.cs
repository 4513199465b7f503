/*
 * When the player enters, casts the active room to GravityRoom and tells it to drop its prop.
 */
using UnityEngine;

public class TriggerToDropProp : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            GravityRoom room = (GravityRoom)SingletonBehaviour<GameController>.Instance().GetActiveRoom();
            if (room != null)
                room.DropTheProp();
        }
    }

}
