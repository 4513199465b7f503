/*
 * Spawns one copy of the bird-poop prefab as a child at local origin during Awake and passes it
 * the camera-fixing flag and the ratio, which the inspector limits to -1..1.
 */
using UnityEngine;

public class BirdPoopSettings : MonoBehaviour {
	
	[SerializeField] private Transform m_birdPoopPrefab;
	
	[SerializeField] private bool m_isFixedOnCamera;
	
	[SerializeField, Range(-1, 1)] private float m_ratioCamera;
	
	void Awake () {
		
		if (m_birdPoopPrefab) {
			
			Transform poop = Instantiate (m_birdPoopPrefab) as Transform;
			if (poop) {
				
				poop.parent = transform;
				poop.localPosition = Vector2.zero;
				
				BirdPoop birdPoop = poop.GetComponent<BirdPoop> ();
				
				if (birdPoop) {
					birdPoop.IsFixedOnCamera = m_isFixedOnCamera;
					birdPoop.RatioCamera = m_ratioCamera;
				}
			}
		}
	}
}
