/*
 * Abstract base for 2D trigger and collision handlers: each entering contact whose tag matches an
 * entry of m_targetTags (Player or Untagged by default) sets the triggered flag and passes the
 * object to the subclass's OnTriggerToDo. Only the first matching tag fires, once per contact.
 */
using UnityEngine;

public abstract class TriggerToDo : MonoBehaviour
{
	[SerializeField]
	string[] m_targetTags = { "Player", "Untagged" };

	private bool m_isTrigged = false;

	public delegate void DoAction(GameObject target);

	public DoAction Action;
	
    public void Reset()
    {
        m_isTrigged = false;
    }

	void OnTriggerEnter2D(Collider2D collider)
	{
		Check (collider.gameObject);
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		Check (coll.gameObject);
	}

	void Check(GameObject gObject)
	{
		if (gObject == null)
		{
			return;
		}

		foreach (var tag in m_targetTags)
		{
			if (gObject.CompareTag (tag))
			{
				m_isTrigged = true;
				
				OnTriggerToDo (gObject);
				break;
			}
		}
	}

	public abstract void OnTriggerToDo(GameObject gObject);

}
