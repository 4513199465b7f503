/*
 * Reports the pass-jellyfish room action to MissionManager the first time a living character's
 * Mission-tagged collider touches this object, by collision or by trigger. isTriggerMission limits
 * the report to once per instance.
 */
using UnityEngine;

public class JellyFishMissionTrigger : MonoBehaviour
{
    private bool isTriggerMission = false;
	// Use this for initialization
	void Start ()
    {
	
	}

    public virtual void OnCollisionEnter2D(Collision2D other)
    {
        Check(other.gameObject);
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        Check(other.gameObject);
    }

    void Check(GameObject other)
    {        
        CharacterBase character = other.GetComponentInParent<CharacterBase>();
        // The tag is checked on the touching object itself, while the character may be on that
        // object or one of its parents.
        if (character && !character.IsDead() && other.CompareTag("Mission") && !isTriggerMission)
        {
            isTriggerMission = true;
            
            MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.PassJellyfish));
        }
    }
}
