/*
 * Places coins at midpoints between consecutive hazard positions. GetPositionsBetween takes a
 * window of gaps, picks a random coin count and drops randomly chosen extra gaps; CreateAsync then
 * instantiates a prefab from Get at each spot, parents it here and tracks it so Reset can destroy
 * it. With a callback coins appear one every 0.1 s and the callback runs at the end; with no
 * positions the coroutine stops and the callback is not called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomCreateCoinBetweenHazard : RatioParameters<CoinParameter>, Resettable
{
    public delegate void CompletedCallback();

    [SerializeField] private MinMax m_coinCountRange;
    /// <summary>
    /// Gaps skipped at the right end, and 1-based index of the first left hazard used.
    /// </summary>
    [SerializeField] private int m_ignoreRightHazardCount = 0;
    [SerializeField] private int m_fromLeftHazardCount = 1;

    private List<GameObject> m_coinGameObjects = new List<GameObject>();

    public void Reset()
    {
        for (int i = 0; i < m_coinGameObjects.Count; i++)
        {
            Destroy(m_coinGameObjects[i]);
        }
        m_coinGameObjects.Clear();
    }

    public void Create(List<Vector3> sortedPositions, CompletedCallback callback)
    {
        StartCoroutine(CreateAsync(sortedPositions, callback));
    }

    private IEnumerator CreateAsync(List<Vector3> sortedPositions, CompletedCallback callback)
    {
        List<Vector3> coinPositions = GetPositionsBetween(sortedPositions);
        if (coinPositions == null)
        {
            yield break;
        }

        for (int i = 0; i < coinPositions.Count; i++)
        {
            Vector3 pos = coinPositions[i];
            CoinParameter parameter = Get();
            // A missing prefab skips that spot but still waits when a callback is given.
            if (parameter != null && parameter.target != null)
            {
                GameObject target = GameObject.Instantiate(parameter.target);
                m_coinGameObjects.Add(target);
                target.transform.SetParent(transform);
                target.transform.position = pos + parameter.positionOffset;
            }

            if (callback != null)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        if (callback != null)
        {
            callback();
        }

        yield return null;
    }

    public List<Vector3> GetPositionsBetween(List<Vector3> sortedPositions)
    {
        if (m_fromLeftHazardCount < 1)
        {
            m_fromLeftHazardCount = 1;
        }

        // Example: 6 positions, from-left 1, ignore-right 0 gives 5 gaps.
        int maxHazardCount = sortedPositions.Count - 1 - (m_fromLeftHazardCount - 1) - m_ignoreRightHazardCount;
        if (maxHazardCount <= 0)
        {
            return null;
        }

        // Too few gaps for the minimum returns null; fewer than the maximum lowers the maximum to
        // the gap count.
        MinMax coinCountRange = m_coinCountRange;
        if (maxHazardCount < m_coinCountRange.Min)
        {
            return null;
        }
        else if (maxHazardCount < m_coinCountRange.Max)
        {
            coinCountRange = new MinMax(m_coinCountRange.Min, maxHazardCount);
        }

        List<Vector3> positions = new List<Vector3>();
        for (int i = 0 + (m_fromLeftHazardCount - 1); i < sortedPositions.Count - 1 - m_ignoreRightHazardCount; i++)
        {
            positions.Add((sortedPositions[i] + sortedPositions[i + 1]) / 2.0f);
        }

        int coinCount = coinCountRange.RandomBetweenInt();
        // Continuing the example: a count of 3 removes 2 of the 5 midpoints at random.
        int removeCount = maxHazardCount - coinCount;
        while (removeCount-- > 0)
        {
            positions.RemoveAt(UnityEngine.Random.Range(0, positions.Count));
        }

        return positions;
    }
}
