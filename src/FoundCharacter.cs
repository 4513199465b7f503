/*
 * Compares the controller's character with this object by horizontal distance. Within 1 unit,
 * m_eye is shown; after that, once the character is more than 9 units away, this object destroys
 * itself.
 */
using UnityEngine;

public class FoundCharacter : MonoBehaviour 
{
	public GameObject m_eye;
	private GameObject m_target;
	private bool m_isFound;

	// Use this for initialization
	void Start () 
	{
		if (m_eye == null) {
			Debug.LogError ("Dog's eye is miss!");
		}
	
		m_target = SingletonBehaviour<GameController>.Instance().GetCharacter().gameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_target != null) {
			float interval = Mathf.Abs (m_target.transform.position.x - this.transform.position.x);
			// m_isFound latches, so the eye is turned on only once.
			if (m_isFound == false && interval < 1f) {
				m_eye.SetActive (true);
				m_isFound = true;
			}
			if (m_isFound && interval > 9f) {
				Destroy (this.gameObject);
			}
		}
	}
}
