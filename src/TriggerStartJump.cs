/*
 * When a live, controllable player enters, enables jumping in the active room. A
 * BasementArtCollection room gets EnableJump. A LaserRoom gets touch input turned on and the
 * letterbox hidden. Any room that is not a LaserRoom but has ID 10 just hides the letterbox.
 */
using UnityEngine;

public class TriggerStartJump : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            CharacterBase character = collider.gameObject.GetComponentInParent<CharacterBase>();
            if (character)
            {
                // Dead or uncontrollable players are ignored, which leaves the room state
                // untouched.
                if(character.IsDead() || character.IsNotControl()) {
                    return;
                }

                BasementArtCollection artCollectionRoom = SingletonBehaviour<GameController>.Instance().GetActiveRoom() as BasementArtCollection;
                if (artCollectionRoom)
                {
                    artCollectionRoom.EnableJump();
                }

                LaserRoom laserRoom = SingletonBehaviour<GameController>.Instance().GetActiveRoom() as LaserRoom;
                if (laserRoom)
                {
                    laserRoom.m_isTouchAvailable = true;
                    SingletonBehaviour<UIManager>.Instance().InfoUI().HideLetterBox();
                }
                else if(SingletonBehaviour<GameController>.Instance().GetActiveRoom().GetRoomID() == 10) {
					SingletonBehaviour<UIManager>.Instance().InfoUI().HideLetterBox();
				}
            }
        }
    }
}
