using UnityEngine;
using System.Collections.Generic;

// 鸟屎房间: birds aim at the character and drop poop; tap to jump aside.
public class BirdPoopRoom : RoomBase
{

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
    public List<BirdPoop> GetAllPoopingBirds()
    {
        return new List<BirdPoop>(GetComponentsInChildren<BirdPoop>());
    }

    public override void OnTouch(Vector3 position)
    {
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
