using UnityEngine;

/// <summary>
/// 감안사항
/// 생성될 위험 오브젝트 배열 중 가장 처음 불려진 위험 객체가 기준으로 작동한다.
/// 깊은 연관을 맺지 않기 위해서 HazardCreater 클래스 중 Create 함수가 리턴하는 값을 활용한다.
/// 
/// 로직 순서는 아래와 같다.
/// 1. 코인으로 등장하지 않는다.
/// 2. 코인이 이전에 등장했다.
/// 3. 등장할 개체수가 1개인 위험이어서, 등장하지 말고 지나가면 안된다.
/// 4. n만큼 위험이 등장했으나, 코인이 (n ~ 0)만큼 나왔다.
/// 위의 조건이 모두 만족해야 코인이 등장한다.
/// </summary>
public class PolicyCreateHazardsWithCoins : MonoBehaviour
{
    [SerializeField]
    private MinMax m_coinCountRange;
    [SerializeField]
    private MinMax m_coinGenerateRandom;

    private int m_coinGenerateCurrent;
    private bool m_isCoinPreviousHazard;
    private bool m_isCoinLastOne;
    private int m_hadHazardCount;
    private int m_hadCoinCount;
    private float m_distanceScope;
    [SerializeField]
    private float m_distanceAfterCoin;
    private Direction m_direction;

    public PolicyCreateHazardsWithCoins() { }

    /// <summary>
    /// distanceScope는 미니 맵범위를 고려해서, 특정 범위에서 코인 끝을 기준으로 다음 장애물이 스폰될것인지 아닌지를 판단한다.
    /// </summary>
    /// <param name="distanceScope"></param>
    /// <param name="direction"></param>
    public void Init(float distanceScope, Direction direction = Direction.RIGHT)
    {
        m_direction = direction;
        m_coinGenerateCurrent = m_coinGenerateRandom.RandomBetweenInt();
        m_isCoinPreviousHazard = false;
        m_isCoinLastOne = false;
        m_hadHazardCount = 0;
        m_hadCoinCount = 0;
        m_distanceScope = distanceScope;
    }

    /// <summary>
    /// 해저드 생성을 시도하면서, 이전 상태를 복구시켜줍니다.
    /// </summary>
    /// <param name="creater"></param>
    /// <param name="distanceNext"></param>
    /// <returns>다음 위험 생성까지의 거리</returns>
    public float CreateHazards(HazardCreater creater, float distanceNext, out Transform[] hazards)
    {
        // 호출되었다.
        m_hadHazardCount++;

        // 만약 다음 위험 소환 거리라도 리턴
        float distance = distanceNext;

        if (creater == null)
        {
            hazards = null;
            return distance;
        }
            
        // 리무브
        if (CannotCreateCoin())
        {
            HazardCreaterTool.RemoveRatioGameObjectCoinMarkers(creater);
        }
        else if (MustCreateCoin())
        {
            HazardCreaterTool.RemoveRatioGameObjectNOCoinMarkers(creater);
        }

        bool isCoinCreated = m_isCoinPreviousHazard;
        m_isCoinPreviousHazard = false;

        hazards = creater.Create();

        foreach (Transform hazard in hazards)
        {
            if (hazard.parent.gameObject.CompareTag("CoinMarker"))
            {
                // 기준되는 객체 (없어지진 않는다.)
                float referPosOnDirection = DirectionTool.isOnX(m_direction) ? creater.gameObject.transform.position.x : creater.gameObject.transform.position.y;

                // 코인의 끝을 기준으로 다음 객체가 생길수 없다면, 전부 생성하지 않습니다.
                distance = Mathf.Max(Mathf.Abs(GetNextCreaterPosAfterCoin(hazard.gameObject) - referPosOnDirection), distanceNext);
                if (CannotCreaterNextHazardSpawn(referPosOnDirection, distance))
                {
                    // 객체는 제거합니다.
                    Destroy(creater.gameObject);

                    // 리턴의 목적은 롤백이다.
                    m_isCoinPreviousHazard = isCoinCreated;
                    // 객체 제거후 증가했던 것을 복구시켜준다.
                    m_hadHazardCount--;
                    m_isCoinLastOne = true;
                    // 마무리 지응ㄹ 찍고 리턴한다.
                    hazards = null;

                    return 0;
                }

                m_isCoinPreviousHazard = true;
            }
        }

        if (m_isCoinPreviousHazard)
        {
            m_hadCoinCount++;
        }

        return distance;
    }

    private float GetNextCreaterPosAfterCoin(GameObject coinPrefab)
    {
        float pos = DirectionTool.isOnX(m_direction) ? coinPrefab.transform.position.x : coinPrefab.transform.position.y;

        CoinInstantiate[] coins = coinPrefab.gameObject.GetComponentsInChildren<CoinInstantiate>();
        foreach (CoinInstantiate coin in coins)
        {

            pos = DirectionTool.isPositive(m_direction) ? Mathf.Max(pos, DirectionTool.isOnX(m_direction) ? coin.transform.position.x : coin.transform.position.y) : Mathf.Min(pos, DirectionTool.isOnX(m_direction) ? coin.transform.position.x : coin.transform.position.y);
        }

        return pos + m_distanceAfterCoin;
    }

    /// <summary>
    /// 코인을 생성할수 없는 조건을 검사한다.
    /// </summary>
    /// <returns></returns>
    private bool CannotCreateCoin()
    {
        // 코인을 생성할수 없는 조건
        // 한파동에 2개 이상의 코인이 생성되어선 안됩니다.
        // 이전에 코인이 만들어졌다면 안됩니다.
        // 한마리만 출현하는 장애물은 코인을 생성해선 안됩니다.
        // -1 처리를 통해서 안전 방어망을 추가한다.
        bool b = true;
        return m_hadCoinCount >= (m_coinCountRange.MaxInt - 1) || m_isCoinPreviousHazard || m_hadHazardCount == 1 || m_isCoinLastOne == b;
    }

    /// <summary>
    /// 하나의 개별 장애물 파동에 대한 코인 생성을 미룰수있는 확률은 사라졌으며, 반드시 생성해야 함을 검사합니다.
    /// </summary>
    /// <returns></returns>
    private bool MustCreateCoin()
    {
        return m_hadHazardCount >= m_coinGenerateCurrent && m_hadCoinCount < m_coinCountRange.MinInt;
    }

    /// <summary>
    /// 스폰될 pos를 받아서 drection에 따라서 스폰 불가능할지 판면한다.
    /// </summary>
    /// <param name="spawnPos"></param>
    /// <param name="distance"></param>
    /// <returns></returns>
    private bool CannotCreaterNextHazardSpawn(float spawnPos, float distance)
    {
        if (DirectionTool.isNegative(m_direction))
        {
            return spawnPos - distance < m_distanceScope;
        }

        return spawnPos + distance > m_distanceScope;
    }
}
