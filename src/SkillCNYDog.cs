/*
 * Counts tickets through CountTicket and allows spawning only while that count stays below the
 * BonusScore attribute read at Start.
 */
using UnityEngine;

public class SkillCNYDog : SkillBase
{
	[HideInInspector]
	public float bonusScore;

	[HideInInspector]
	public float numberRange;

	private int countTicket;

	protected override void Start()
	{
		base.Start();
		this.numberRange = this.GetSkillAttributes("NumberRange");
		this.bonusScore = this.GetSkillAttributes("BonusScore");
		this.countTicket = 0;
	}

	public void CountTicket()
	{
		this.countTicket++;
	}

	public bool IsCanSpawnTicket()
	{
		return (float)this.countTicket < this.bonusScore;
	}
}
