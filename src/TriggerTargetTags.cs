/*
 * Reports whether a tag matches any entry in a serialized list, using an exact, case-sensitive
 * string comparison.
 */
using UnityEngine;

public class TriggerTargetTags : MonoBehaviour {
	[SerializeField]
	private string[] m_targetTags;
	
	public bool isTarget(string tagName) {
        foreach (string targetTag in m_targetTags)
        {
			if(targetTag.Equals(tagName)) {
				return true;
			}
		}
		
		return false;
	}
}
