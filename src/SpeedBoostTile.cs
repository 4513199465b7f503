/*
 * Speeds up the player's character on contact with the tile. Entering applies the multiplier,
 * shows the boosted sprite and plays a sound. Leaving schedules the speed to revert after
 * speedBoostTime seconds.
 */
using UnityEngine;

public class SpeedBoostTile : MonoBehaviour
{

    public AudioClip soundBoost;
    public float speedMultiplier = 1.5f;
    public float speedBoostTime = 2.5f;


    /// <summary>
    /// Indices passed to tk2dSprite.SetSprite for the idle and boosted looks.
    /// </summary>
    private int spriteIDIdle = 8;
    private int spriteIDBoosted = 9;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
            character.ChangeSpeed(speedMultiplier);
            GetComponent<tk2dSprite>().SetSprite(spriteIDBoosted);
			AudioManager.Instance().Play(soundBoost, transform);
            // The sprite goes back to idle after half a second, whether or not the player is still
            // on the tile.
            Invoke("SpriteToNormal", 0.5f);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
            character.RevertSpeedInFuture(speedBoostTime);
        }
    }

    private void SpriteToNormal()
    {
        GetComponent<tk2dSprite>().SetSprite(spriteIDIdle);
    }
}
