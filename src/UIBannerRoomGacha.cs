/*
 * Responds to animation events on a gacha banner: the start event idles the button, and the end
 * event launches fireworks, flashes the button and plays a sound.
 */
using UnityEngine;

public class UIBannerRoomGacha : MonoBehaviour
{

	public ParticleSystem	fxFirework;
	public Animator			animButton;
	public AudioSource		audioSource;

	public void OnAnimStart()
	{
		animButton.Play("ButtonGachaIdle");
	}

	public void OnAnimEnd()
	{
		fxFirework.Play();
		// The animator is re-enabled before Play so the flash clip can run even if the animator
		// was switched off earlier.
		animButton.enabled = true;
		animButton.Play("ButtonGachaFlash");		
		audioSource.Play();
	}
}
