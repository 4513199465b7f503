/*
 * Spawns one child copy of the assigned prefab on Awake; the context-menu entries create or remove
 * that copy by hand.
 */
using UnityEngine;

public class DynamicGenerator : MonoBehaviour
{
	public GameObject m_prefab;
	GameObject m_target;

	void Awake ()
	{	
		Create ();
	}

	[ContextMenu("Preview")]
	void Create ()
	{
		// Returning when a copy already exists keeps at most one spawned instance under this
		// object.
		if (m_prefab == null || m_target != null)
			return;
		m_target = (GameObject)Instantiate (m_prefab, transform.position, Quaternion.identity);
		if (m_target) {
			m_target.transform.parent = transform;
			m_target.transform.localScale = m_prefab.transform.localScale;
		}
	}

	[ContextMenu("Undo Preview")]
	void Destroy ()
	{

		DestroyImmediate (m_target);
		m_target = null;
	}

	void OnDrawGizmos ()
	{

	}
}
