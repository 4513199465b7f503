/*
 * Create caches the sibling RatioGameObjects and hands off to the overridable OnCreate, returning
 * null if that component is missing.
 */
using UnityEngine;

public class HazardCreater : MonoBehaviour 
{
	protected RatioGameObjects m_ratioGameObjects;
	
	public Transform[] Create ()
	{
		m_ratioGameObjects = GetComponent<RatioGameObjects>();
		if (m_ratioGameObjects == null)
		{
			return null;
		}

		return OnCreate ();
	}

	protected virtual Transform[] OnCreate ()
	{
		return null;
	}

}
