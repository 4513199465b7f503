/*
 * Runs the base Killer trigger handling first, then plays soundSpikeHit at this transform when the
 * collider is Player-tagged.
 */
using UnityEngine;

public class KillerSpikes : Killer
{
    public AudioClip soundSpikeHit;
    public override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);

        if (other.CompareTag("Player"))
        {
            SingletonBehaviour<AudioManager>.Instance().Play(soundSpikeHit, transform);            
        }
    }
}
