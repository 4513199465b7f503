/*
 * Runs a swimming room: it lays out hazards along the room in three vertical lanes and turns hold
 * and release input into swim dives. LoadHazards builds the lane ranges from the lane markers and
 * the water surface, then steps a hazard creator along x from the action-zone start to its end. At
 * each step CreateHazards asks the optional PolicyCreateHazardsWithCoins for a group of hazards,
 * places them in lanes and returns how far the next creator goes, pushed further when a hazard is
 * shifted out of a no-hazard range. Entering the room attaches a mission trigger to the character,
 * and leaving the room destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class FishTank : RoomBase
{
    [SerializeField] private Transform m_waterHeight;
    [SerializeField] private Transform m_posLaneTop;
    [SerializeField] private Transform m_posLaneMedium;
    [SerializeField] private Transform m_posLaneBottom;
    [SerializeField] private MinMax m_offsetX;
    [SerializeField] private float m_coinMarkerOffsetY;

    /// <summary>
    /// Vertical ranges indexed 0 bottom, 1 middle, 2 top, filled in LoadHazards before any hazard
    /// is placed.
    /// </summary>
    private MinMax[] lanes = new MinMax[LANES_COUNT];
    private const int LANES_COUNT = 3;

    private PolicyCreateHazardsWithCoins m_policyCreateHazards;
    [SerializeField] private Ratio m_ratioLanes;
    [SerializeField] private LaneNoHazard[] m_lanesNoHazard;

    GameObject missionTriggerObject;

    public override void OnEnterRoom() {
        base.OnEnterRoom();
    }

    public override void OnEnterRoomLoad() {
        base.OnEnterRoomLoad();

        // Resets ColliderNoSwim now and again one second later; Invoke finds InvokeResetSwim by
        // its name string, so renaming that method silently drops the delayed reset.
        ColliderNoSwim.Reset();
        Invoke("InvokeResetSwim", 1.0f);

        var ci = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (ci) {
            string prefabPath = "SceneObjects/Mission/MissionRectTrigger";
            // The first load creates the trigger at the character's origin, and later loads reuse
            // it by reactivating it and re-centering it.
            if (missionTriggerObject == null) {
                missionTriggerObject = (GameObject)Instantiate(Resources.Load(prefabPath));
                missionTriggerObject.transform.SetParent(ci.gameObject.transform);
                missionTriggerObject.transform.localPosition = Vector3.zero;
            } else {
                missionTriggerObject.SetActive(true);
                missionTriggerObject.transform.localPosition = Vector3.zero;
            }
        }
    }
    public override void OnExitRoom() {
        base.OnExitRoom();
        if (missionTriggerObject != null) {
            Destroy(missionTriggerObject);
        }
    }

    public override void OnHold(Vector3 position) {
        if (ColliderNoSwim.CanSwim()) {
            var ci = SingletonBehaviour<GameController>.Instance().GetCharacter();
            if (ci && ci.GetState() == CharacterBase.eCharacterState.STATE_SWIMMING) {
                // BeginHold runs only on the change into diving, while SwimDive is called on every
                // hold.
                if (ci.IsSwimDiving == false) {
                    BeginHold();
                }
                ci.SwimDive();
            }
        }
    }

    public override void OnRelease(Vector3 position) {
        if (ColliderNoSwim.CanSwim()) {
            var ci = SingletonBehaviour<GameController>.Instance().GetCharacter();
            if (ci && ci.GetState() == CharacterBase.eCharacterState.STATE_SWIMMING) {
                // EndHold runs only when a dive is actually in progress, mirroring OnHold.
                if (ci.IsSwimDiving) {
                    EndHold();
                }
                ci.StopSwimDive();
            }
        }
    }

    protected override void LoadHazards(Difficulty difficulty) {
        // Lane ranges come straight from marker heights, e.g. bottom -4, medium -1, top 2 and
        // water 5 give lanes (-4,-1), (-1,2) and (2,5), so the markers are expected to sit bottom
        // to top.
        this.lanes[0] = new MinMax(this.m_posLaneBottom.position.y, this.m_posLaneMedium.position.y);
        this.lanes[1] = new MinMax(this.m_posLaneMedium.position.y, this.m_posLaneTop.position.y);
        this.lanes[2] = new MinMax(this.m_posLaneTop.position.y, this.m_waterHeight.position.y);

        m_policyCreateHazards = gameObject.GetComponent<PolicyCreateHazardsWithCoins>();
        if (m_policyCreateHazards) {
            // The policy must be initialised before the loop below calls CreateHazards.
            m_policyCreateHazards.Init(m_colliderActionZoneEnd.position.x, Direction.RIGHT);
        }

        Vector3 creatorPos = difficulty.HazardCreater.transform.position;
        creatorPos.x = m_colliderActionZoneIn.position.x;
        // Each pass places one creator and advances x by the distance CreateHazards returns, so
        // the spacing comes from difficulty.Distance plus any push out of a no-hazard range.
        while (creatorPos.x < m_colliderActionZoneEnd.position.x) {
            GameObject hazardCreator = Instantiate(difficulty.HazardCreater) as GameObject;
            m_hazardGameObjects.Add(hazardCreator);

            hazardCreator.SetActive(true);
            hazardCreator.transform.SetParent(transform);
            hazardCreator.transform.position = creatorPos;

            creatorPos.x += CreateHazards(hazardCreator.GetComponent<HazardCreater>(), difficulty.Distance.RandomBetween());
        }
    }

    /// <summary>
    /// Returns the x distance to the next creator. Without a policy, or when the policy gives no
    /// hazards, the distance is returned unchanged and nothing is moved.
    /// </summary>
    private float CreateHazards(HazardCreater creater, float distanceNextX) {
        float nextPositionX = distanceNextX;

        Transform[] hazards = null;
        if (m_policyCreateHazards != null) {
            nextPositionX = m_policyCreateHazards.CreateHazards(creater, distanceNextX, out hazards);
        }

        if (hazards == null) {
            return nextPositionX;
        }

        float adjustHazardPosition = 0.0f;
        if (hazards.Length == 1) {
            Vector3 position = hazards[0].position;
            // Coin markers keep their x and only get the vertical offset, so they never push the
            // next creator.
            if (hazards[0].gameObject.CompareTag("CoinMarker")) {
                position.y += m_coinMarkerOffsetY;
            } else if (hazards[0].gameObject.CompareTag("HazardMiddle")) {
                // Centres the hazard in the middle lane, e.g. lanes[0].Max -1 and lanes[2].Min 2
                // give y 0.5 + 0.5 = 1.0; its x check spans 3 units to each side.
                position.y = (this.lanes[0].Max + this.lanes[2].Min) * 0.5f + 0.5f;
                adjustHazardPosition = this.AdjustHazardPositionX(position.x - 3, position.x + 3);
            } else {
                // The clamp keeps the ratio's index inside the three lanes.
                position.y = this.lanes[Mathf.Clamp(m_ratioLanes.GetRandomIndex(), 0, 2)].RandomBetween();
                adjustHazardPosition = this.AdjustHazardPositionX(position.x, position.x);
            }

            position.x += adjustHazardPosition;
            hazards[0].position = position;

            SetJellyFishMoveRange(hazards[0].gameObject);
        } else if (hazards.Length > 1) {
            List<int> randomLaneIndexes = new List<int>();
            for (int laneIndex = 0; laneIndex < LANES_COUNT; ++laneIndex) {
                randomLaneIndexes.Add(laneIndex);
            }
            // The ratio is duplicated so that deleting picked entries does not change m_ratioLanes
            // for later groups.
            Ratio duplicatedRatioLanes = m_ratioLanes.Duplicate();

            foreach (var hazard in hazards) {
                Vector3 position = hazard.position;
                // The picked index addresses the remaining-lane list, not the lanes directly, and
                // that lane is removed, so each hazard in a group gets a different lane; a group
                // is assumed to hold no more than LANES_COUNT hazards.
                int randomIndex = Mathf.Clamp(duplicatedRatioLanes.GetRandomIndexAndDelete(), 0, randomLaneIndexes.Count - 1);
                MinMax lane = this.lanes[randomLaneIndexes[randomIndex]];
                randomLaneIndexes.RemoveAt(randomIndex);

                position.y = lane.RandomBetween();
                position.x += m_offsetX.RandomBetween();
                var adjustResult = AdjustHazardPositionX(position.x, position.x);
                // The next creator is pushed by the largest shift any hazard in the group needed.
                adjustHazardPosition = Mathf.Max(adjustHazardPosition, adjustResult);
                position.x += adjustResult;

                hazard.position = position;
            }
        }

        return nextPositionX + adjustHazardPosition;
    }

    /// <summary>
    /// Returns the first positive shift MathTool.ClampToMax gives for the no-hazard ranges (x of
    /// m_min and m_max), or 0 when none is positive or there are no ranges.
    /// </summary>
    private float AdjustHazardPositionX(float hazardX, float max) {
        float increasedPositionX = 0.0f;

        if (m_lanesNoHazard == null) {
            return increasedPositionX;
        }

        for (int i=0; i<m_lanesNoHazard.Length; i++) {
            increasedPositionX = MathTool.ClampToMax(m_lanesNoHazard[i].m_min.position.x, m_lanesNoHazard[i].m_max.position.x, hazardX, max);
            if (increasedPositionX > 0.0f) {
                break;
            }
        }
        return increasedPositionX;
    }

    private void SetJellyFishMoveRange(GameObject jellyFish) {
        if (jellyFish == null) {
            return;
        }

        JellyFish jf = jellyFish.gameObject.GetComponent<JellyFish>();
        if (jf) {
            // Jellyfish move over all three lanes, from the bottom marker up to the water surface.
            jf.SetMoveMinAndMax(m_posLaneBottom.position.y, m_waterHeight.position.y);
        }
    }

    private void InvokeResetSwim() {
        ColliderNoSwim.Reset();
    }
}
