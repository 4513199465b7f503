/*
 * Controls a coloured moving disc that kills the character. Start picks one colour and applies it
 * to the head sprite, the fading tail line and every particle system under m_vfx. On a kill,
 * PlayVfx spawns two effects. If both exist, it stops the character's vertical motion and frees
 * its rotation. It then adds an off-centre impulse, places one effect at the character's centre
 * and parents the other to it. It also moves the colliders to "HazardNoKill" and plays the sound.
 * OnMovingToPingPongPoint destroys the disc when its Moving2D reports a positive x speed.
 */
using UnityEngine;

/// <summary>
/// Trondiscの制御クラス.
/// </summary>
public class Trondisc : MonoBehaviour, Moving2DMessageListener
{
	private const string FUNCTION_NAME_PLAY_VFX = "PlayVfx";

	[SerializeField] private Transform m_head;
	[SerializeField] private Transform m_tail;
	[SerializeField] private Transform m_vfx;

	[SerializeField] private Color[] m_colors;

	[SerializeField] private GameObject m_killedVfx1;
	[SerializeField] private GameObject m_killedVfx2;
	[Range(0.0f, 1.0f)][SerializeField] private float m_tailEndAlpha;

	#region SE
	[SerializeField] private AudioClip m_soundDisintegrate;	//　分解して消える時の音
	#endregion

	[SerializeField] private Vector2 m_inertia;

	#region MonoBehaviour
	// Use this for initialization
	void Start()
	{
		// The int overload of Random.Range excludes its upper bound, so any index from 0 to
		// Length-1 can be picked. An empty array gives an out-of-range index.
		Color color = m_colors[Random.Range(0, m_colors.Length)];
		m_head.GetComponent<SpriteRenderer>().color = color;
		LineRenderer lineRenderer = m_tail.GetComponent<LineRenderer>();
		if (lineRenderer)
		{
			Color endColor = color;
			// Example: an m_tailEndAlpha of 0.2 fades the tail from full opacity to 20%.
			endColor.a = m_tailEndAlpha;
			lineRenderer.SetColors(color, endColor);
			lineRenderer.sortingLayerName = "MGObjects";
			lineRenderer.sortingOrder = 1;
		}
		// VFXも同じ色にしたい
		ParticleSystem[] particleSystems = m_vfx.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem obj in particleSystems)
		{
			obj.startColor = color;
		}
	}
	#endregion

	// トロンディスクが当たった時、キャラクターを破壊する
	void KilledTheCharacter(Killer killer)
	{
		PlayVfx();
	}

	/// <summary>
	/// トロンディスク接触時の破壊音＆VFXを再生.
	/// </summary>
	void PlayVfx()
	{
		GameObject obj1 = TriggerToAddVFXR.CreateAndPlayVFX(m_killedVfx1, false);
		GameObject obj2 = TriggerToAddVFXR.CreateAndPlayVFX(m_killedVfx2, true);
		// If either effect fails to spawn, the character is left unchanged and no sound plays.
		if (obj1 && obj2)
		{
			CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
			if (character)
			{
				// 上に跳ねる移動を消す
				Rigidbody2D rigidbody2D = character.GetComponent<Rigidbody2D>();
				if (rigidbody2D)
				{
					Vector2 vec = rigidbody2D.velocity;
					vec.y = 0.0f;
					rigidbody2D.velocity = vec;
					rigidbody2D.constraints = RigidbodyConstraints2D.None; // 前か後かランダムで回転するゲームみたいだから、回転OK
					// The impulse acts one unit below the body's position, so it adds torque as
					// well as a push and sets the character spinning.
					rigidbody2D.AddForceAtPosition(m_inertia, rigidbody2D.position + Vector2.down, ForceMode2D.Impulse);
				}
				obj1.transform.position = 
					character.GetComponent<Renderer>().bounds.center;
				Collider2D[] cols = character.GetComponentsInChildren<Collider2D>();
				foreach (Collider2D col in cols)
				{
					// Every child collider is moved, not just the root one.
					col.gameObject.layer = LayerMask.NameToLayer("HazardNoKill");
				}
				// 当たり判定を消して、VFXをつける
				obj2.transform.SetParentE(character.transform);
				// A zero local position centres the effect on the character's pivot.
				obj2.transform.localPosition = Vector3.zero;
			}
			// 鎌音
			SingletonBehaviour<AudioManager>.Instance().Play(m_soundDisintegrate, obj1.transform);
		}
	}

	/// <summary>
	/// PingPongに伴うメッセージ. @see Moving2DMessageListener
	/// move.SendMessage()でセットすると、呼ばれる.
	/// </summary>
	/// <param name="sender">Sender.</param>
	public void OnMovingToPingPongPoint(GameObject sender)
	{
		if (sender == null) { return; }
		Moving2D moving = sender.GetComponent<Moving2D>();
		// If the sender has no Moving2D, nothing happens. Otherwise, a negative or zero Speed.x
		// leaves the disc alive.
		if (moving == null) { return; }
		// 右方向へ移動中
		if (moving.Speed.x > 0.0f)
		{
			// 左への移動開始時のみ破棄する、ギミックの配置を変えたら棄却の条件も変える
			Destroy(gameObject);
		}
	}
}
