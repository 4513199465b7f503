/*
 * Makes the character jump with a set force the first time a Player-tagged object enters;
 * isTriggered blocks repeats until Reset clears it.
 */
using UnityEngine;

public class TriggerToJump : MonoBehaviour
{
    public Vector2 jumpForce = new Vector2(0, 350.0f);
    private bool isTriggered;

    // Use this for initialization
    void Start()
    {
        isTriggered = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isTriggered && other.gameObject.tag == "Player")
        {
            SingletonBehaviour<GameController>.Instance().CharacterJump(jumpForce);
            isTriggered = true;
        }
    }

    public void Reset()
    {
        isTriggered = false;
    }
}
