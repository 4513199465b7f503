/*
 * A serializable list of key/value pairs. GetNameBaseTargetTag scans it in order and returns the
 * value of the first key equal to tagName, or null if no key matches.
 */
using UnityEngine;

[System.Serializable]
public struct ValuePairs
{
	[SerializeField]
	private ValuePair[] pairs;
	
	public string GetNameBaseTargetTag(string tagName)
	{
		for (int i = 0; i < pairs.Length; i ++)
		{
			if (pairs[i].Key.Equals(tagName))
			{
				return pairs[i].Value;
			}
		}

		return null;
	}
}
