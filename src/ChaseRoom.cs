using System.Collections.Generic;
using UnityEngine;

// 机器狗追逐: the dog wakes when the character is m_chaserDistanceX ahead of it; tap to jump.
// The dog food icon shows where the food is until the dog eats it.
public class ChaseRoom : RoomBase
{
    public float m_chaserDistanceX = 6f;

    [SerializeField]
    private GameObject m_dogFoodIcon;

    private bool m_isCaught = false;

    // 金币腿 (DogRoomCoinContainer): pooled in the room, handed out inactive
    [SerializeField]
    private GameObject m_coinLegPrefab;
    private List<GameObject> m_coinLegs = new List<GameObject>();

    public GameObject GetCoinLegs()
    {
        for (int i = 0; i < m_coinLegs.Count; i++)
        {
            if (m_coinLegs[i] != null && !m_coinLegs[i].activeSelf)
            {
                return m_coinLegs[i];
            }
        }
        GameObject leg = m_coinLegPrefab != null ? Instantiate(m_coinLegPrefab) as GameObject : new GameObject("CoinLeg");
        leg.SetActive(false);
        leg.transform.SetParent(transform);
        m_coinLegs.Add(leg);
        return leg;
    }

    public override void Reset()
    {
        for (int i = 0; i < m_coinLegs.Count; i++)
        {
            if (m_coinLegs[i] != null)
            {
                m_coinLegs[i].SetActive(false);
                m_coinLegs[i].transform.SetParent(transform);
            }
        }
        base.Reset();
    }

    public override void OnEnterRoom()
    {
        m_isCaught = false;
        if (m_dogFoodIcon != null)
        {
            m_dogFoodIcon.SetActive(true);
        }
        base.OnEnterRoom();
    }

    public void InVisibleDogFoodIcon()
    {
        if (m_dogFoodIcon != null)
        {
            m_dogFoodIcon.SetActive(false);
        }
    }

    // 被狗抓到了
    public void OnDeath()
    {
        m_isCaught = true;
        InVisibleDogFoodIcon();
    }

    public override void OnTouch(Vector3 position)
    {
        if (m_isCaught)
        {
            return;
        }
        base.OnTouch(position);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character)
        {
            character.Jump();
            BeginClick();
        }
    }

    public override void OnRelease(Vector3 position)
    {
        base.OnRelease(position);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character)
        {
            character.StopJump();
        }
    }
}
