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
		Moving2D componentInChildren = base.GetComponentInChildren<Moving2D>();
		componentInChildren.SetSpeed(Vector2.zero);
		if (this.m_isFlashing)
		{
			base.GetComponent<Animator>().Play(0, 0, UnityEngine.Random.Range(0f, 1f));
		}
	}

	private void Update()
	{
		CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
		if (!this.isMoving && character != null)
		{
			float num = Mathf.Abs(character.transform.position.x - base.transform.position.x);
			if (this.needWarning)
			{
				if (this.isShowingWarning)
				{
					Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3((float)(Camera.main.pixelWidth - 20), (float)(Camera.main.pixelHeight / 2), 0f));
					Vector3 position = new Vector3(vector.x, base.transform.position.y, 0f);
					this.m_warning.transform.position = position;
				}
				else if (num <= 22f)
				{
					this.isShowingWarning = true;
					this.m_warning.SetActive(true);
				}
			}
			if (num <= 14f)
			{
				if (this.m_warning)
				{
					this.m_warning.SetActive(false);
				}
				Moving2D componentInChildren = base.GetComponentInChildren<Moving2D>();
				componentInChildren.SetSpeed(new Vector3(this.m_moveSpeed, 0f));
				this.isMoving = true;
			}
		}
		if (this.m_isFlashing)
		{
			this.m_sprite.color = Color.Lerp(Color.white, Color.black, Mathf.PingPong(Time.time, 0.5f));
		}
	}

	private void KilledTheCharacter(Killer killer)
	{
		this.PlayVfx();
	}

	private void PlayVfx()
	{
		GameObject gameObject = TriggerToAddVFXR.CreateAndPlayVFX(this.m_killedVfx1, false, 0f);
		if (gameObject)
		{
			CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
			if (character)
			{
				Rigidbody2D component = character.GetComponent<Rigidbody2D>();
				if (component)
				{
					Vector2 velocity = component.velocity;
					velocity.y = UnityEngine.Random.Range(-1f, 1f);
					velocity.x = UnityEngine.Random.Range(2f, 4f);
					component.velocity = velocity;
					component.constraints = RigidbodyConstraints2D.None;
					component.gravityScale = 0f;
					Vector2 vector = new Vector2(UnityEngine.Random.Range(this.m_inertiaMin.x, this.m_inertiaMax.x), UnityEngine.Random.Range(this.m_inertiaMin.y, this.m_inertiaMax.y));
					component.AddForceAtPosition(vector, component.position + Vector2.up, ForceMode2D.Force);
					Spine.Unity.SkeletonAnimation component2 = character.GetComponent<Spine.Unity.SkeletonAnimation>();
					if (component2)
					{
						component2.timeScale = 0.5f;
					}
				}
				gameObject.transform.position = character.GetComponent<Renderer>().bounds.center;
				Collider2D[] componentsInChildren = character.GetComponentsInChildren<Collider2D>();
				foreach (Collider2D collider2D in componentsInChildren)
				{
					collider2D.gameObject.layer = LayerMask.NameToLayer("HazardNoKill");
					collider2D.enabled = false;
				}
			}
			SingletonBehaviour<AudioManager>.Instance().Play(this.m_soundDisintegrate, gameObject.transform);
		}
	}

	public void OnMovingToPingPongPoint(GameObject sender)
	{
		if (sender == null)
		{
			return;
		}
		Moving2D component = sender.GetComponent<Moving2D>();
		if (component == null)
		{
			return;
		}
		if (component.Speed.x > 0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
