/*
 * Drops objects from a fixed pool at intervals. Awake creates one hidden child per prefab. Start
 * hooks the child TriggerToDestroyOther so it hands objects back, then schedules the first drop.
 * Each DropSomething activates a random pooled object and schedules the next drop. Objects leave
 * the pool when dropped and return through Store.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstantiateInterval : MonoBehaviour
{
	/// <summary>
	/// Must match the DropSomething method name, since Invoke looks the method up by string.
	/// </summary>
	const string FUN_NAME_DROP_THING = "DropSomething";

	[SerializeField]
	private GameObject[] m_thingsPrefab;

	[SerializeField]
	private MinMax m_intervalTime;

	[SerializeField]
	private GameObject m_vfxPrefab;

	List<GameObject> m_targets = new List<GameObject>();
	private ParticleSystem m_vfx;

	void Awake()
	{
		if (m_thingsPrefab != null)
		{
			for (int i = 0; i < m_thingsPrefab.Length; i++)
			{
				GameObject instance = GameObject.Instantiate (m_thingsPrefab [i]) as GameObject;
				if (instance)
				{
					instance.transform.SetParentE (transform);
					instance.transform.localPosition = Vector2.zero;
					instance.SetActive (false);

					m_targets.Add (instance);
				}
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		if (m_thingsPrefab.Length < 1)
		{
			return;
		}

		if (m_vfxPrefab)
		{
			GameObject instance = GameObject.Instantiate (m_vfxPrefab) as GameObject;
			if (instance)
			{
				instance.transform.SetParentE (transform);
				instance.transform.localPosition = Vector2.zero;
				
				m_vfx = instance.GetComponentInChildren<ParticleSystem> ();
				m_vfx.Stop (true);
			}
		}

		var trigger2Destroy = GetComponentInChildren<TriggerToDestroyOther> ();
		if (trigger2Destroy)
		{
			trigger2Destroy.Action = Store;
		}
		// The delay in seconds is taken from m_intervalTime, and each DropSomething schedules the
		// next one the same way.
		Invoke (FUN_NAME_DROP_THING, m_intervalTime.RandomBetween ());
	}

	void DropSomething()
	{
		var instance = New ();
		// An empty pool yields null, so no effect plays, but the next drop is still scheduled.
		if (instance != null && m_vfx) m_vfx.Play (true);
		Invoke (FUN_NAME_DROP_THING, m_intervalTime.RandomBetween ());
	}
	
	GameObject New()
	{
		if (m_targets.Count > 0)
		{
			GameObject instance = m_targets [UnityEngine.Random.Range (0, m_targets.Count)];
			if (instance)
			{
				instance.SetActive (true);
				instance.transform.localPosition = Vector2.zero;

				SpriteRenderer self = this.gameObject.GetComponent<SpriteRenderer> ();
				if (self)
				{
					SpriteRenderer[] spriteRenderers = instance.GetComponentsInChildren<SpriteRenderer> ();
					for (int i = 0; i < spriteRenderers.Length; i++)
					{
						spriteRenderers [i].sortingLayerName = self.sortingLayerName;
						// Children draw on the spawner's layer one order below it, so the spawner
						// renders on top; for example, spawner order 5 puts them at 4.
						spriteRenderers [i].sortingOrder = self.sortingOrder - 1;
					}
				}

				m_targets.Remove (instance);
				return instance;
			}
		}

		return null;
	}

	void Store(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		target.SetActive (false);
		m_targets.Add (target);
	}
}
