/*
 * Every frame, in the editor as well, sets the renderer's sortingOrder to 100 times the world y,
 * truncated toward zero. For example, y = 1.257 gives 125.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingLayerYUpdate : MonoBehaviour {
	private Renderer				m_renderer;
	private Transform				m_transform;
	
	void Start () {
		m_renderer = GetComponent<Renderer>();
		m_transform = transform;
	}
	
	void Update () {
		if (m_renderer)
		{
			m_renderer.sortingOrder = (int)(100 * m_transform.position.y);
		}
	}
}
