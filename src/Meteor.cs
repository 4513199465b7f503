/*
 * A hazard that waits in place until the player character comes within a horizontal distance, then
 * moves along x through its child Moving2D. With needWarning set, a marker appears once the
 * character is within 22 units and stays pinned near the right screen edge until the meteor starts
 * moving at 14 units. KilledTheCharacter spawns a kill effect, flings and slows the character,
 * disables its colliders and plays a sound. The meteor destroys itself when its mover reports a
 * ping-pong point while travelling in positive x.
 */
using System;
using UnityEngine;
public class Meteor : MonoBehaviour, Moving2DMessageListener
{
	[SerializeField]
	private Transform m_head;

	[SerializeField]
	private Transform m_tail;

	[SerializeField]
	private Transform m_vfx;

	[SerializeField]
	private bool m_isFlashing;

	[SerializeField]
	private tk2dSprite m_sprite;

	[SerializeField]
	private GameObject m_killedVfx1;

	[SerializeField]
	private GameObject m_killedVfx2;

	[Range(0f, 1f)]
	[SerializeField]
	private float m_tailEndAlpha;

	[SerializeField]
	private AudioClip m_soundDisintegrate;

	[SerializeField]
	private Vector2 m_inertiaMin;

	[SerializeField]
	private Vector2 m_inertiaMax;

	[SerializeField]
	private float m_moveSpeed;

	private bool isMoving;

	[SerializeField]
	private bool needWarning;

	private bool isShowingWarning;

	[SerializeField]
	private GameObject m_warning;

	private const float DIST_START_MOVING = 14f;

	private const float DIST_SHOW_WARNING = 22f;

	private const string FUNCTION_NAME_PLAY_VFX = "PlayVfx";

	private void Start()
	{
		this.isMoving = false;
		Moving2D moving = base.GetComponentInChildren<Moving2D>();
		// Zero speed holds the meteor still until Update starts it.
		moving.SetSpeed(Vector2.zero);
		if (this.m_isFlashing)
		{
			// Starting the default state at a random normalized time puts separate meteors out of
			// phase.
			base.GetComponent<Animator>().Play(0, 0, UnityEngine.Random.Range(0f, 1f));
		}
	}

	private void Update()
	{
		CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
		if (!this.isMoving && character != null)
		{
			float distanceX = Mathf.Abs(character.transform.position.x - base.transform.position.x);
			if (this.needWarning)
			{
				if (this.isShowingWarning)
				{
					// Once shown, the marker sits 20 pixels in from the right edge, at the
					// meteor's height, and only hides when movement starts.
					Vector3 rightEdge = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth - 20, Camera.main.pixelHeight / 2, 0f));
					Vector3 position = new Vector3(rightEdge.x, base.transform.position.y, 0f);
					this.m_warning.transform.position = position;
				}
				else if (distanceX <= 22f)
				{
					this.isShowingWarning = true;
					this.m_warning.SetActive(true);
				}
			}
			// Absolute x distance means a character on either side triggers movement, and isMoving
			// latches so this runs once.
			if (distanceX <= 14f)
			{
				// The marker may be unassigned when needWarning is false.
				if (this.m_warning)
				{
					this.m_warning.SetActive(false);
				}
				Moving2D moving = base.GetComponentInChildren<Moving2D>();
				moving.SetSpeed(new Vector3(this.m_moveSpeed, 0f));
				this.isMoving = true;
			}
		}
		if (this.m_isFlashing)
		{
			// PingPong over 0.5 gives t from 0 to 0.5, so the sprite fades from white to mid grey
			// and back every second.
			this.m_sprite.color = Color.Lerp(Color.white, Color.black, Mathf.PingPong(Time.time, 0.5f));
		}
	}

	private void KilledTheCharacter(Killer killer)
	{
		this.PlayVfx();
	}

	private void PlayVfx()
	{
		// If no effect is created, the character is left untouched and no sound plays.
		GameObject vfx = TriggerToAddVFXR.CreateAndPlayVFX(this.m_killedVfx1, false, 0f);
		if (vfx)
		{
			CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
			if (character)
			{
				Rigidbody2D rigidbody = character.GetComponent<Rigidbody2D>();
				if (rigidbody)
				{
					Vector2 velocity = rigidbody.velocity;
					velocity.y = UnityEngine.Random.Range(-1f, 1f);
					velocity.x = UnityEngine.Random.Range(2f, 4f);
					rigidbody.velocity = velocity;
					// Freeing rotation and removing gravity lets the force applied one unit above
					// the body spin the character as it drifts.
					rigidbody.constraints = RigidbodyConstraints2D.None;
					rigidbody.gravityScale = 0f;
					Vector2 inertia = new Vector2(UnityEngine.Random.Range(this.m_inertiaMin.x, this.m_inertiaMax.x), UnityEngine.Random.Range(this.m_inertiaMin.y, this.m_inertiaMax.y));
					rigidbody.AddForceAtPosition(inertia, rigidbody.position + Vector2.up, ForceMode2D.Force);
					Spine.Unity.SkeletonAnimation skeleton = character.GetComponent<Spine.Unity.SkeletonAnimation>();
					if (skeleton)
					{
						skeleton.timeScale = 0.5f;
					}
				}
				// The effect is centred on the character's renderer even when it has no
				// Rigidbody2D.
				vfx.transform.position = character.GetComponent<Renderer>().bounds.center;
				Collider2D[] componentsInChildren = character.GetComponentsInChildren<Collider2D>();
				foreach (Collider2D collider2D in componentsInChildren)
				{
					collider2D.gameObject.layer = LayerMask.NameToLayer("HazardNoKill");
					collider2D.enabled = false;
				}
			}
			SingletonBehaviour<AudioManager>.Instance().Play(this.m_soundDisintegrate, vfx.transform);
		}
	}

	public void OnMovingToPingPongPoint(GameObject sender)
	{
		if (sender == null)
		{
			return;
		}
		Moving2D moving = sender.GetComponent<Moving2D>();
		if (moving == null)
		{
			return;
		}
		// Only positive x speed destroys the meteor; zero or negative speed keeps it.
		if (moving.Speed.x > 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
