/*
 * Runs the kitchen level: a touch makes the character jump and re-arms every signboard trigger in
 * the room, a release ends the jump, and leaving the action zone shows the letterbox. LoadHazards
 * must run before touches arrive, because it spawns the hazard creator, places the hazards and
 * only then collects the triggers that touches reset.
 */
using UnityEngine;

public class KitchenRoom : RoomBase
{
    /// <summary>
    /// World units added to the y of every spawned transform tagged CoinMarker; an offset of 0.5
    /// moves a marker at y 2 to y 2.5.
    /// </summary>
    [SerializeField]
    private float m_coinMarkerOffsetY;

    /// <summary>
    /// Optional component on the same object; when it is absent, hazards come straight from the
    /// creator and the distance passed in is returned unchanged.
    /// </summary>
    private PolicyCreateHazardsWithCoins m_policyCreateHazards;

    private TriggerToPlayAniCommon[] m_triggersToPlayerAniCommon;

    public override void OnEnterRoom()
    {
        base.OnEnterRoom();
    }

    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();

        if (character)
        {
            character.Jump();
            ResetTriggersToPlayerAniCommon();
        }
    }

    public override void OnRelease(Vector3 position)
    {
        // Need this function because jump is glide so when player press and release, plane must fly up for a while
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();

        if (character)
        {
            character.StopJump();
        }
    }

    protected override void LoadHazards(Difficulty difficulty)
    {
        m_policyCreateHazards = gameObject.GetComponent<PolicyCreateHazardsWithCoins>();
        if (m_policyCreateHazards != null)
        {
            // The policy is anchored at the x where the action zone ends and lays hazards out to
            // the right.
            m_policyCreateHazards.Init(m_colliderActionZoneEnd.position.x, Direction.RIGHT);
        }

        GameObject hazardObj = Instantiate(difficulty.HazardCreater);
        m_hazardGameObjects.Add(hazardObj);
        hazardObj.SetActive(true);
        // Parenting the creator under the room before the trigger scan below lets that scan also
        // find triggers inside the spawned hazards; the world position is then copied from the
        // prefab.
        hazardObj.transform.SetParent(this.transform);
        hazardObj.transform.position = difficulty.HazardCreater.transform.position;

        CreateHazards(hazardObj.GetComponent<HazardCreater>(), difficulty.Distance.RandomBetween());
        
        m_triggersToPlayerAniCommon = gameObject.GetComponentsInChildren<TriggerToPlayAniCommon>();
        ResetTriggersToPlayerAniCommon();
    }

    void ResetTriggersToPlayerAniCommon()
    {
        foreach (TriggerToPlayAniCommon triggerToPlayerAni in m_triggersToPlayerAniCommon)
        {
            triggerToPlayerAni.ResetTrigger();
        }
    }

    private float CreateHazards(HazardCreater creater, float distanceNextX)
    {
        float distanceRes = distanceNextX;
        Transform[] hazardTransforms = null;
        if (m_policyCreateHazards != null)
        {
            distanceRes = m_policyCreateHazards.CreateHazards(creater, distanceNextX, out hazardTransforms);
        }
        else
        {
            hazardTransforms = creater.Create();
        }

        if (hazardTransforms == null)
        {
            return distanceRes;
        }

        // Only transforms tagged CoinMarker are moved; other hazards keep the position the creator
        // or policy gave them.
        for (int i = 0; i < hazardTransforms.Length; i++)
        {
            Transform hazardTransform = hazardTransforms[i];
            if (hazardTransform.CompareTag("CoinMarker"))
            {
                Vector3 position = hazardTransform.position;
                position.y += m_coinMarkerOffsetY;
                hazardTransform.position = position;
            }
        }
        return distanceRes;
    }

    // override
    public override void OnExitActionZone()
    {
        base.OnExitActionZone();

        SingletonBehaviour<UIManager>.Instance().InfoUI().ShowLetterBox();
    }

}
