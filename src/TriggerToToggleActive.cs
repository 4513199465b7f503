/*
 * Switches a laser between on and off once, when the player first enters its trigger. Init sets
 * the starting look and idle sound from isEnabledOnStart and remembers that value. The first
 * player contact then does the opposite: a laser that starts on deactivates m_target and darkens
 * its heads, and one that starts off plays the idle animation and lights them. Each case plays a
 * non-looping toggle sound, and later entries do nothing.
 */
using UnityEngine;

public class TriggerToToggleActive : MonoBehaviour {
	[SerializeField]
	private GameObject m_target;
	[SerializeField]
	private Animator m_animator;
	private bool isToggled;
	private bool m_isEnabledOnStart;

	private const string ANIM_ON_DEFECTIVE = "LaserOnDefective";
	private const string ANIM_OFF_DEFECTIVE = "LaserOffDefective";
	private const string ANIM_ON_IDLE = "LaserIdle";
	private const string TEXTURE_HEADOUTSIDE_LIT = "laser_headoutside";
	private const string TEXTURE_HEADOUTSIDE_DARK = "laser_headoutsidedark";
	private const string TEXTURE_HEADINSIDE_LIT = "laser_headinside";
	private const string TEXTURE_HEADINSIDE_DARK = "laser_headinsidedark";

	[SerializeField]
	private AudioClip m_turnOnAudioClip;
	[SerializeField]
	private AudioClip m_turnOffAudioClip;
	[SerializeField]
	private AudioClip m_idleOnAudioClip;
	[SerializeField]
	private AudioClip m_idleOffAudioClip;

	[SerializeField]
	private tk2dSprite m_headOutsideSprite;
	[SerializeField]
	private tk2dSprite m_headInsideSprite;

	void Start() {
		isToggled = false;
	}

	public void Init(bool isEnabledOnStart) {
		// The sprites change only when an animator is assigned; the audio below is set either way.
		if (m_animator != null) {
			if (isEnabledOnStart) {
				m_animator.Play(ANIM_ON_DEFECTIVE);
				m_headOutsideSprite.SetSprite(TEXTURE_HEADOUTSIDE_LIT);
				m_headInsideSprite.SetSprite(TEXTURE_HEADINSIDE_LIT);
			} else {
				m_animator.Play(ANIM_OFF_DEFECTIVE);
				m_headOutsideSprite.SetSprite(TEXTURE_HEADOUTSIDE_DARK);
				m_headInsideSprite.SetSprite(TEXTURE_HEADINSIDE_DARK);
			}
		}
		m_isEnabledOnStart = isEnabledOnStart;

		var audio = GetComponent<AudioSource>();
		if (audio != null) {
			if (isEnabledOnStart) {
				// Idle clips play with the AudioSource's own loop setting; only the toggle sounds
				// turn looping off.
				audio.clip = m_idleOnAudioClip;
				audio.Play();
			} else {
				audio.clip = m_idleOffAudioClip;
				audio.Play();
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "Player" && !isToggled) {
			if (m_isEnabledOnStart) {
				m_target.SetActive(false);
				m_headOutsideSprite.SetSprite(TEXTURE_HEADOUTSIDE_DARK);
				m_headInsideSprite.SetSprite(TEXTURE_HEADINSIDE_DARK);
				var audio = GetComponent<AudioSource>();
				if (audio != null) {
					audio.loop = false;
					audio.clip = m_turnOffAudioClip;
					audio.Play();
				}
			} else  {
				// Turning on changes only the animation, sprites and sound; m_target is not
				// reactivated here.
				m_animator.Play(ANIM_ON_IDLE);
				m_headOutsideSprite.SetSprite(TEXTURE_HEADOUTSIDE_LIT);
				m_headInsideSprite.SetSprite(TEXTURE_HEADINSIDE_LIT);
				var audio = GetComponent<AudioSource>();
				if (audio != null) {
					audio.loop = false;
					audio.clip = m_turnOnAudioClip;
					audio.Play();
				}
			}
			// Set after either branch, so each laser switches at most once.
			isToggled = true;
		}
	}
}
