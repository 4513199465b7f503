/*
 * Fires a random number of coins through the attached Launcher at random intervals while switched
 * on. The first TakeEffect fetches the Launcher and copies count and interval ranges from the
 * character's SkillCreateCoin, if there is one. LoseEffect turns the Launcher off.
 */
using UnityEngine;

[RequireComponent(typeof(Launcher))]
public class CreateCoin : MonoBehaviour
{
	/// <summary>
	/// Starts at 0, so the first burst fires on the first Update after TakeEffect.
	/// </summary>
	protected float m_timer;
	protected bool m_isEffective;
	protected Launcher m_launcher;

	public Vector2 m_direction = Vector2.right;
	public int m_minCoinNum = 1;
	public int m_maxCoinNum = 5;
	public float m_minInterval = 1f;
	public float m_maxInterval = 3f;

	private void Init()
	{
		CharacterBase target = Helper.GetGameController().GetCharacter();
		if (target != null)
		{
			SkillCreateCoin create = target.GetComponent<SkillCreateCoin>();
			if (create != null)
			{
				m_minCoinNum = create.m_minCoinNum;
				m_maxCoinNum = create.m_maxCoinNum;
				m_minInterval = create.m_minInterval;
				m_maxInterval = create.m_maxInterval;
			}
		}
	}
	
	private void Update()
	{
		if (m_isEffective)
		{
			m_timer -= Time.deltaTime;
			if (m_timer < 0)
			{
				m_timer = Random.Range(m_minInterval, m_maxInterval);
				// The integer Random.Range excludes its maximum, so adding 1 makes m_maxCoinNum
				// reachable; for example, 1 to 5 gives 1 to 5.
				int num = Random.Range(m_minCoinNum, m_maxCoinNum + 1);
				m_launcher.Shoot((Vector2)this.transform.position + m_direction, num);
			}
		}
	}

	public void TakeEffect()
	{
		if (m_launcher == null)
		{
			Init();
			m_launcher = GetComponent<Launcher>();
		}
		if (m_launcher != null)
		{
			m_launcher.SetON();
		}
		m_isEffective = true;
	}

	public void LoseEffect()
	{
		if (m_isEffective)
		{
			m_isEffective = false;
			if (m_launcher != null)
			{
				m_launcher.SetOFF();
			}
		}
	}

	public bool IsEffective()
	{
		return m_isEffective;
	}
}
