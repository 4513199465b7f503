/*
 * Activates the serialized objects one at a time in array order, every 0.1 seconds starting at
 * once, then cancels the repeating call.
 */
using UnityEngine;

public class DelayInstantiatePrefab : MonoBehaviour {
	private const string FUN_NAME_GENERATE = "Gener";
	[SerializeField]
	private GameObject[] m_prefabs;
	private float m_delayTime = 0.1f;
	private int i;
	void Start () {
		i = 0;
		InvokeRepeating (FUN_NAME_GENERATE, 0, m_delayTime);
	}

	void Gener() {
		if (i < m_prefabs.Length)
		{
			m_prefabs [i].SetActive (true);
			i++;
		} else {
			CancelInvoke (FUN_NAME_GENERATE);
		}
	}
}
