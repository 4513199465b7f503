/*
 * Drives a thrown particle blob through its life. Awake caches the Rigidbody2D and Start launches
 * it with a force and torque relative to its own rotation. BackToNose is meant to be called each
 * frame: it moves the blob to a nose point, then shrinks its particles and returns true once they
 * reach zero. When the character is dead, KilledTheCharacter removes the character's Rigidbody2D,
 * lines it up with the blob, parents it to the blob and scales the particles to its size. Dissolve
 * freezes the physics and turns off the colliders.
 */
using UnityEngine;

public class Mucus : MonoBehaviour
{
	#region Member
	/// <summary>
	/// Applied in local space in Start, so the direction turns with any rotation set beforehand.
	/// </summary>
	[SerializeField] private Vector3 m_force;
	[SerializeField] private float m_torque;
	[SerializeField] private float m_scaleRatio; // 涙の拡大率.鼻と大きさが違うので
	private Rigidbody2D m_rigidbody2d;
	private Transform m_follower;
	#endregion

	#region Sound
	[SerializeField] private AudioClip m_soundHitThings;
	#endregion
	#region VFX
	[SerializeField] private ParticleSystem m_mainArt;
	#endregion

	#region Property
	[SerializeField] private float m_speedBack;
	[SerializeField] private float m_speedScale;
	#endregion

	#region Public Method
	// 鼻の先へ
	public bool BackToNose(Transform nosePos)
	{
		// MoveTowards moves at most m_speedBack * deltaTime per call, so it never overshoots.
		// Shrinking starts only within 0.0001 units of the nose and only when m_mainArt is set.
		// Without it, the method keeps returning false.
		transform.position = Vector2.MoveTowards(transform.position, nosePos.position, m_speedBack * Time.deltaTime);
		if (Vector2.Distance(transform.position, nosePos.position) < 0.0001f && m_mainArt)
		{
			float size = m_mainArt.startSize;
			// Example: startSize 0.5, m_speedScale 1 and deltaTime 0.02 give 0.48 this frame, so
			// it reaches zero in about 25 frames.
			size = Mathf.MoveTowards(size, 0.0f, m_speedScale * Time.deltaTime);
			SetSize(size);
			// パーティクルの方が先に消えて、オブジェクトだけ残ったら見えちゃうので
			if (MathTool.FloatEqual(size, 0.0f)) { return true; }
		}
		return false;
	}
	#endregion
	#region MonoBehaviour
	void OnCollisionEnter2D(Collision2D other)
	{
		// The hit sound plays at the first contact point of the collision.
		SingletonBehaviour<AudioManager>.Instance().Play(m_soundHitThings, other.contacts[0].point);
	}
	void Awake()
	{
		m_rigidbody2d = GetComponent<Rigidbody2D>();
	}
	#endregion

	#region Method
	// 発射角度を設定
	public void SetAngles(float eulerAngles)
	{
		// The sign is picked at random: an input of 30 gives either -30 or 30 degrees about Z.
		transform.localEulerAngles = new Vector3(0.0f, 0.0f, (Random.Range(0.0f, 1.0f) < 0.5f ? -1.0f : 1.0f) * eulerAngles);
	}

	public void SetSize(float size)
	{
		if (m_mainArt)
		{
			// こうしないと、大きさが反映されない
			m_mainArt.Stop(); m_mainArt.gameObject.SetActive(false);
			m_mainArt.startSize = size;
			m_mainArt.gameObject.SetActive(true); m_mainArt.Play();
		}
	}

	void Start()
	{
		m_rigidbody2d.AddRelativeForce(m_force);
		m_rigidbody2d.AddTorque(m_torque);
	}

	public void Dissolve()
	{
		// With no Rigidbody2D, the colliders stay enabled as well.
		if (m_rigidbody2d)
		{
			m_rigidbody2d.isKinematic = true;
			Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
			foreach (Collider2D collider in colliders)
			{
				collider.enabled = false;
			}
		}
	}

	// 癌をくらった時キャラクターを引っ付ける
	private void KilledTheCharacter(Killer killer)
	{
		CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
		if (character && character.IsDead())
		{
			m_follower = character.transform;
			// Removing the body stops the character falling on its own once it is parented to the
			// blob.
			Destroy(m_follower.GetComponent<Rigidbody2D>());
			PickingUpCharacter();
		}
	}

	// キャラクターを引っ付ける
	private void PickingUpCharacter()
	{
		if (m_follower == null) { return; }
		Collider2D col = GetComponent<Collider2D>();
		Renderer render = m_follower.GetComponent<Renderer>();
		if (col && render)
		{
			// 大きさを調整して、位置も調整する
			transform.localScale = Vector2.one; // 一旦、1倍にして正しくスケールを取れるように
			// The scale was first reset to 1 so the bounds are measured unscaled. The follower is
			// then moved by the gap between the two bounds centres. Example: a collider centre of
			// (2,1) and a renderer centre of (1,1) move it +1 on x.
			m_follower.position = 
				(col.bounds.center - render.bounds.center) + m_follower.position;
			if (m_mainArt)
			{
				// The particle size is the larger renderer extent times m_scaleRatio.
				SetSize(Mathf.Max(render.bounds.size.x, render.bounds.size.y) * m_scaleRatio);
			}
		}
		m_follower.SetParentE(transform, true);
		CharacterBase characterBase = m_follower.GetComponent<CharacterBase>();
		if (characterBase)
		{
			characterBase.SetAnimation("death", true);
		}
	}
	#endregion
}
