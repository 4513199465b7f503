/*
 * Waits until the player is close enough in X, then moves right at a constant speed for the rest
 * of its life, with no further checks.
 */
using UnityEngine;

public class MoveWhenPlayerNear : MonoBehaviour {

    bool isMoving;
    public float playerDistanceXBeforeMoving = 10f;
    public float moveSpeedX = 2f;

    // Use this for initialization
    void Start()
    {
        isMoving = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (!isMoving)
        {
            CharacterBase character = GameController.Instance().GetCharacter();
            if (character)
            {
                // This is a signed difference, so a player level with or past the object also
                // counts. For example, an object at 30 and a player at 22 give 8, which is within
                // the default 10.
                var distanceXFromPlayer = transform.position.x - character.gameObject.transform.position.x;

                if (distanceXFromPlayer <= playerDistanceXBeforeMoving)
                {
                    isMoving = true;
                }
            }
        }
        else
        {
            var position = transform.position;
            // Once started, the object is never stopped. A negative moveSpeedX would move it left
            // instead.
            position.x += moveSpeedX * Time.deltaTime;
            transform.position = position;
        }
	}
}
