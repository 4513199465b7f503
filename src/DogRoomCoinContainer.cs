using UnityEngine;

public class DogRoomCoinContainer : MonoBehaviour
{
    CharacterBase m_character;

    [SerializeField]
    GameObject m_coinLegPrefab;

    [SerializeField]
    GameObject m_coinGroupInhabitants;

    [SerializeField]
    RoomBase m_room;

    [SerializeField]
    ParticleSystem m_vfxCoinOut;

    CircleCollider2D m_characterSkillCollider;

    //Character의 시작을 체크하고 코인에 대한 물리 충돌을 무시한다
    public void Init()
    {
        if (m_character == null)
        {
            m_character = GameController.Instance().GetCharacter();

            //해당 땅 속은 Index를 추가하여 충돌 체크를 한다.
            SkillImproveCoin improvedSkill = m_character.GetComponent<SkillImproveCoin>();
            if (improvedSkill != null)
            {
                //캐릭터의 강화 플러그 생성시 하는 추가 접촉범위 Collider를 가져온다.
                m_characterSkillCollider = improvedSkill.GetCollider();
            }
        }

        //코인 묶음들에서 각 코인들을 찾아 Physics2D.IgnoreCollision을 걸어줘 무시당한다.
        Coin[] coins = m_coinGroupInhabitants.GetComponentsInChildren<Coin>();
        for (int i = 0; i < coins.Length; i++)
        {
            //캐릭터의 CCollider(철망)와 충돌 체크 무시
            //캐릭터의 CCollider와, 코인의 CCollider의 충돌을 체크 안 함 여기서!
            Physics2D.IgnoreCollision(m_character.CCollider, coins[i].gameObject.GetComponent<CircleCollider2D>(), true);

            //캐릭터의 강화 기능 Collider와 코인의 Collider의 충돌을 체크 안 함 여기서!
            if (m_characterSkillCollider != null)
            {
                Physics2D.IgnoreCollision(m_characterSkillCollider, coins[i].gameObject.GetComponent<CircleCollider2D>(), true);
            }

            //코인 각각의 Sprite Renderer를 가져와서 SortingLayer을 변경한다 (땅 아래로 보이게)
            SpriteRenderer rend = coins[i].gameObject.GetComponent<SpriteRenderer>();
            rend.sortingLayerName = "PlayerBack";
        }
    }

    //DogRoom : 코인들이 캐릭터 몸통에 붙음, BirdPoopRoom : 코인들이 Player에게 바로 이동
    void OnTriggerEnter2D(Collider2D other)
    {
        if (m_room.GetRoomID() == (int)Helper.ROOM_ID.CHASER_DOG)
        {
            if (other.gameObject.name == "ChaserDog")
            {
                //개를 따라 다니도록 개를 부모로 만든다.
                m_coinGroupInhabitants.transform.parent = other.gameObject.transform;	
            }
        }
        else if (m_room.GetRoomID() == (int)Helper.ROOM_ID.BIRD_POOP)
        {
            if (other.gameObject.tag == "Player")
            {
                //BirdPoopRoom의 경우에는 DogRoom과는 다른 Movement 스크립트(BirdPoopRoomCoinMovement)를 사용한다.
                m_coinGroupInhabitants.transform.parent = null;

                BirdPoopRoomCoinMovement[] coins = m_coinGroupInhabitants.GetComponentsInChildren<BirdPoopRoomCoinMovement>();
                float delayToMove = 0.5f;
                float moveSpeed = UnityEngine.Random.Range(3, 6);

                for (int i = 0; i < coins.Length; i++)
                {
                    coins[i].StartMoving(delayToMove, moveSpeed);
                    delayToMove += 0.05f;	//코인들이 가능하면 연달아 (뭉치지 않게) 이동하도록 기준점을 계속 멀게 만들어준다.
                }
            }
        }
    }

    //CCollider (망)에서 코인이 빠져나가면 (바닥으로 굴러감, DogRoom 기준), 이동시킬 타겟 Y height를 설정하고, 다리를 생성한다.
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Coin")
        {
            if(m_character == null)
            {
                m_character = GameController.Instance().GetCharacter();
            }

            //캐릭터의 CCollider(철망)와 충돌 체크를 활성화 시켜준다.
            Physics2D.IgnoreCollision(m_character.CCollider, other, false);

            if (m_characterSkillCollider != null)
            {
                //캐릭터 강화 플러그를 장착하면 생성되는 Collider와 체크 활성화 시켜준다.
                Physics2D.IgnoreCollision(m_characterSkillCollider, other, false);
            }

            //bg Sprite보다 낮아보이는 녀석을 fg보다 상위에 보이게 변경한다.
            SpriteRenderer rend = other.gameObject.GetComponent<SpriteRenderer>();
            rend.sortingLayerName = "FGObjects";

            //다리를 비활성화 상태에서 켜며, 다리 프리팹을 가져온다.
            //이미 다리가 OnTrigger Stay로 자리잡혀있는 경우 Hierarchy에 보이는 Child는 총 2개여야 이해가 간다.
            //코인 하나의 Inhabitants의 Child가 1개 인 경우 (다리가 없는 경우) DogRoom, BirdPoopRoom 또는 하나 이상의 Exit Trigger를 건드리는 경우 다리가 만들어진다.
            //다리 2개가 활성화 되면 다리 꺼내는 작업을 안 하도록 체크해준다.
            if (other.gameObject.transform.childCount <= 1)
            {
             
                GameObject coinLeg = null;

                //코인의 다리는 룸의 Pool에서 가져와 Child로 붙인다. (#16167 Pooling화)
                if(m_room.GetRoomID() ==  (int)Helper.ROOM_ID.CHASER_DOG)
                {
                    coinLeg = m_room.GetComponent<ChaseRoom>().GetCoinLegs();
                }
                else if (m_room.GetRoomID() == (int)Helper.ROOM_ID.BIRD_POOP)
                {
                    coinLeg = m_room.GetComponent<BirdPoopRoom>().GetCoinLegs();
                }
                coinLeg.SetActive(true);
                coinLeg.transform.position = other.gameObject.transform.position;
                coinLeg.transform.parent = other.gameObject.transform;

                //밖으로 삐져 나왔을때 Y축 값을 체크해서, 그 값 이하에서는 더 이동하지 않는다.
                if (m_room.GetRoomID() == (int)Helper.ROOM_ID.CHASER_DOG)
                {
                    DogRoomCoinMovement coinScript = other.gameObject.transform.parent.gameObject.GetComponent<DogRoomCoinMovement>();
                    if (coinScript != null)
                    {
                        coinScript.SetMoveTargetY(this.gameObject.transform.position.y - 1.0f);
                    }
                }

                // #10678 : 파티클 이펙트
                if(m_vfxCoinOut != null)
                {
                    m_vfxCoinOut.Play();
                }
            }
            //바닥에 떨어진 코인, 코인 다리가 있는 코인이 다시 코인 묶음 테두리에 접하면서 나갈 때 호출
            else if (other.gameObject.transform.childCount == 2)
            {
                //이미 다리가 있는 상태에서, 다시 나갈 때 다리 표시 하나를 켜준다.
                other.gameObject.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
}
