/*
 * Exposes a read-only coin multiplier, set in the Inspector, defaulting to 2.
 */
using UnityEngine;

public class SkillDoubleCoin : SkillBase
{
	[SerializeField]
	private int m_multiple = 2;

	public int Multiple
	{
		get
		{
			return this.m_multiple;
		}
	}
}
