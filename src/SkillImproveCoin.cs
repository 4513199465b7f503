using UnityEngine;

/// <summary>
/// Coins that come into the character's wider skill trigger (TriggerCallParent) may improve one
/// step, copper to silver and silver to gold, with the chance of skill attribute "Ratio".
/// </summary>
public class SkillImproveCoin : SkillBase
{
    [SerializeField]
    private CircleCollider2D m_collider;
    [SerializeField]
    private float m_defaultRatio = 0.3f;

    private float m_ratio;

    protected override void Start()
    {
        base.Start();
        m_ratio = GetSkillAttributes("Ratio");
        if (m_ratio < 0f)
        {
            m_ratio = m_defaultRatio;
        }
    }

    public CircleCollider2D GetCollider()
    {
        if (m_collider == null)
        {
            m_collider = GetComponentInChildren<CircleCollider2D>();
        }
        return m_collider;
    }

    public void OnTriggerCall(Collider2D other)
    {
        Coin coin = other.GetComponent<Coin>();
        if (coin == null || UnityEngine.Random.Range(0f, 1f) >= m_ratio)
        {
            return;
        }

        if (coin.CoinType == Coin.Type.CopperCoin)
        {
            coin.ReplaceCoin(Coin.Type.SliverCoin.ToString());
        }
        else if (coin.CoinType == Coin.Type.SliverCoin)
        {
            coin.ReplaceCoin(Coin.Type.GoldCoin.ToString());
        }
    }
}
