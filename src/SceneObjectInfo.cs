/*
 * Exposes an inspector-set location type, read-only, for hazard placement code to query.
 */
using UnityEngine;

public class SceneObjectInfo : MonoBehaviour
{
	[SerializeField]
	SceneObjectLocationType m_locationType;
	public SceneObjectLocationType LocationType
	{
		get
		{
			return m_locationType;
		}
	}
}
