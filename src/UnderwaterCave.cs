/*
 * Room that lays out hazards along a sloped underwater cave and turns hold and release input into
 * diving while swimming. LoadHazards walks x from the action zone start to its end, cloning the
 * difficulty's HazardCreater at each step and advancing by what CreateHazards returns.
 * CreateHazards lets the repeat policy prune the creater, builds hazards through the coin policy
 * or directly, then moves each onto the slope line. Bottom-located hazards and coin markers drop
 * by m_heightUpByDown, and the rest are scaled. Each hazard's location type feeds the repeat
 * policy for the next creater.
 */
using UnityEngine;
using CraftyFramework;

public class UnderwaterCave : RoomBase
{
    private const string ATTRIBUTE_KEY_HAZARD_SAME_TYPE_ALLOWED_AMOUNT = "AllowedSameHazardTypeAmount";
    private const string ATTRIBUTE_KEY_HAZARD_SCALE = "ScaleHazrd";

    [SerializeField]
    private float m_eulerAngleZ = 0.0f;
    [SerializeField]
    private Transform m_positionHazardUpRef;
    [SerializeField]
    private float m_heightUpByDown = 0.0f;

    private float m_scaleHazard;


    PolicyCreateHazardsWithCoins m_policyCreateHazards;
    PolicyCreateHazardRepeatCountBaseLocationType m_policyCreateHazardCountBaseLocationType;

    public override void OnEnterRoom()
    {
        base.OnEnterRoom();
        ColliderNoSwim.Reset();
    }

    public override void OnHold(Vector3 position)
    {
        // Input acts only when swimming is allowed and the character is already swimming; other
        // states ignore it.
        if (ColliderNoSwim.CanSwim())
        {
            CharacterBase character = GameController.Instance().GetCharacter();
            if (character && character.GetState() == CharacterBase.eCharacterState.STATE_SWIMMING)
            {
                character.SwimDive();
            }
        }
    }

    public override void OnRelease(Vector3 position)
    {
        if (ColliderNoSwim.CanSwim())
        {
            CharacterBase character = GameController.Instance().GetCharacter();
            if (character && character.GetState() == CharacterBase.eCharacterState.STATE_SWIMMING)
            {
                character.StopSwimDive();
            }
        }
    }

    protected override void LoadHazards(Difficulty difficulty)
    {
        m_policyCreateHazards = GetComponent<PolicyCreateHazardsWithCoins>();
        if (m_policyCreateHazards)
        {
            m_policyCreateHazards.Init(m_colliderActionZoneEnd.position.x, Direction.RIGHT);
        }

        m_policyCreateHazardCountBaseLocationType = GetComponent<PolicyCreateHazardRepeatCountBaseLocationType>();
        if (m_policyCreateHazardCountBaseLocationType)
        {
            // The repeat policy is kept only on its target difficulty; otherwise the field is
            // nulled so CreateHazards skips it.
            if (m_policyCreateHazardCountBaseLocationType.IsTargetDifficulty(GetDifficulty()))
            {
                m_policyCreateHazardCountBaseLocationType.Init(difficulty.ValueInt(ATTRIBUTE_KEY_HAZARD_SAME_TYPE_ALLOWED_AMOUNT));
            }
            else
            {
                m_policyCreateHazardCountBaseLocationType = null;
            }
        }

        m_scaleHazard = difficulty.ValueFloat(ATTRIBUTE_KEY_HAZARD_SCALE);

        // Starting y comes from the creater prefab; only x is walked.
        Vector2 position = difficulty.HazardCreater.transform.position;
        position.x = (float)m_colliderActionZoneIn.position.x;
        // Example: a zone from x 0 to 30 with steps of 10 places creaters at 0, 10 and 20. Each
        // step must be positive for the loop to end.
        while (position.x < (float)m_colliderActionZoneEnd.position.x) {

            GameObject newHazardCreater = (GameObject)GameObject.Instantiate(difficulty.HazardCreater);
            m_hazardGameObjects.Add(newHazardCreater);
            newHazardCreater.SetActive(true);
            newHazardCreater.transform.SetParentE(this.transform);
            newHazardCreater.transform.position = position;
            position.x += CreateHazards(newHazardCreater.GetComponent<HazardCreater>(), difficulty.Distance.RandomBetween());     
        }
    }

    float CreateHazards (HazardCreater creater, float distanceNextX)
    {
        // Without the coin policy, the returned step is the passed distance unchanged.
        float ret = distanceNextX;
        Transform[] hazardTrans = null;

        if (m_policyCreateHazardCountBaseLocationType)
        {
            // Check uses the streak left by earlier creaters, so it must run before this creater
            // builds.
            m_policyCreateHazardCountBaseLocationType.Check(creater);
        }

        if (m_policyCreateHazards)
        {
            ret = m_policyCreateHazards.CreateHazards(creater, distanceNextX, out hazardTrans);
        }
        else
        {
            hazardTrans = creater.Create();
        }

        if (hazardTrans == null)
        {
            return ret;
        }

        foreach (Transform hazard in hazardTrans)
        {
            Vector2 position = hazard.position;
            // Puts the hazard on the line through m_positionHazardUpRef at angle m_eulerAngleZ;
            // with the reference at (0, 2) and 45 degrees, a hazard at x 3 gets y 5.
            position.y = m_positionHazardUpRef.position.y + (position.x - m_positionHazardUpRef.position.x) * Mathf.Tan(m_eulerAngleZ * Mathf.Deg2Rad);

            SceneObjectInfo info = hazard.GetComponent<SceneObjectInfo>();
            if (info)
                {
                    if (info.LocationType == SceneObjectLocationType.BOTTOM)
                    {
                            position.y -= m_heightUpByDown;
                    }
                if(m_policyCreateHazardCountBaseLocationType)
                    {
                    // Types are recorded in array order, so the streak runs across creaters.
                    m_policyCreateHazardCountBaseLocationType.SetPreviousHazard(info.LocationType);
                    }
                }

            // Coin markers are lowered but never scaled; every other hazard is scaled by
            // m_scaleHazard about its own pivot.
            if (hazard.gameObject.CompareTag("CoinMarker"))
            {
                position.y -= m_heightUpByDown;
            }
            else
            {
                Vector3 scale = hazard.localScale;
                scale *= m_scaleHazard;
                hazard.localScale = scale;
            }

            hazard.position = position;
        }

        return ret;
    }
}
