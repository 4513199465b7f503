/*
 * Looks up a tag in serialized key/value pairs, passes the first matching pair's value to
 * TriggerToAddVFXR.CreateAndPlayVFX, and returns the result; when no pair matches it returns null.
 */
using UnityEngine;

public class TriggerTargetTagsAndVFXs : MonoBehaviour {
	[SerializeField]
	private ValuePair[] m_targetTagsAndVFXs;
	
	public GameObject GetVFXBaseTargetTag(string tagName) {
        foreach (ValuePair targetTagsAndVFX in m_targetTagsAndVFXs)
        {
			if(targetTagsAndVFX.Key.Equals(tagName)) {
				return TriggerToAddVFXR.CreateAndPlayVFX(targetTagsAndVFX.Value, false, 0f);
			}
		}
		
		return null;
	}
}
