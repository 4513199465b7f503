/*
 * A pickup that, on contact with a Player-tagged collider, clears the cooldown of the character
 * with the configured ID, plays a short effect, removes its drop-item entry from the room manager
 * and destroys itself.
 */
using UnityEngine;

public class Rebirth : MonoBehaviour {
    [SerializeField]
    int m_characterID = 108;

    public GameObject m_vfxDisappear;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            CharacterManager characterManager = Helper.GetCharacterManager();

            // If the manager or the character info is missing, the cooldown is left as is, but the
            // effect, drop removal and destruction still run.
            if (characterManager != null)
            {
                CharacterManager.CharacterInfo characterInfo = characterManager.GetCharacterInfo(m_characterID);

                if (characterInfo != null)
                {
                    characterInfo.ClearColdDown();
                }
            }

            GameObject vfx = (GameObject)Instantiate(m_vfxDisappear);
            if (vfx != null)
            {
                vfx.transform.position = transform.position;

                vfx.GetComponent<ParticleSystem>().Play();
                // The effect object is destroyed 0.2 seconds later.
                Destroy(vfx, 0.2f);
            }


            RoomManager roomManager = Helper.GetRoomManager();
            if (roomManager != null)
            {
                roomManager.DeleteDropItem (DropItem.DropItemID.DropItemRebirthFlower);
            }

            Destroy(gameObject);
        }
    }
}
