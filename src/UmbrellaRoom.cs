/*
 * A falling room. While the screen is held, the player sprints downward, and on release returns to
 * slow falling, but only when m_triggerToFall.CanSlowFall is true. LoadHazards reads fall speed,
 * cannon fire interval and cannonball speed from the difficulty. It then stacks hazard creators
 * downward from the action-zone entry to its end, moving cannons to the lane edges and coin
 * markers to a fixed x offset. A press made before the trigger reports the player is applied again
 * when it does.
 */
using UnityEngine;

public class UmbrellaRoom : RoomBase
{
    /// <summary>
    /// Attribute keys looked up in the Difficulty data.
    /// </summary>
    private const string ATTRIBUTE_KEY_INTERVAL_TIME = "CannonFierIntervalTime";
    private const string ATTRIBUTE_KEY_CANNONBALL_SPEED = "CannonBallSpeedX";
    private const string ATTRIBUTE_KEY_FALL_SPEED = "FallSpeed";

    [SerializeField] private MinMax m_laneLeft;
    [SerializeField] private MinMax m_laneMidd;
    [SerializeField] private MinMax m_laneRigh;
    [SerializeField] private float m_ratioSpeedFall;
    [SerializeField] private float m_coinMarkerOffsetX;

    [SerializeField] private TriggerToFall m_triggerToFall;

    private float m_intervalTimeCannonFire = 0.0f;
    private float m_speedCannonBall = 0.0f;
    protected bool m_isSprint = false;

    private PolicyCreateHazardsWithCoins m_policyCreateHazards = null;
    private bool m_isPressed = false;

    [SerializeField]
    private float m_cameraZoomOutSize = 5.8f;
    [SerializeField]
    private float m_cameraZoomOutSmoothTime = 0.5f;
    private bool isTouch = false;

    #region override protected functions

    protected override void Start()
    {
        base.Start();

        OnRestart();
    }

    private void OnRestart()
    {
        // Wired here so Restart also reconnects the callback; CanSlowFall starts false, so a press
        // has no effect on fall speed until it becomes true.
        m_triggerToFall.onPlayerEnter = OnPlayerEnterTriggerToFall;

        m_triggerToFall.CanSlowFall = false;
        m_isPressed = false;
        m_isSprint = false;
    }

    public override void OnEnterRoom()
    {
        base.OnEnterRoom();
    }

    public override void OnExitActionZone()
    {
        base.OnExitActionZone();
    }

    public override void OnTouch(Vector3 position)
    {
        // isTouch makes repeated touches without a release do nothing; OnRelease clears it.
        if (!isTouch)
        {
            base.OnTouch(position);
            m_isPressed = true;

            PlayerFalingFast();

            isTouch = true;
        }
    }

    public override void OnRelease(Vector3 position)
    {
        base.OnRelease(position);

        m_isPressed = false;

        // A release always calls PlayerFalingSlow, which slows the fall only if a sprint was
        // started.
        PlayerFalingSlow();

        isTouch = false;
    }

    #endregion

    #region override private functions

    protected override void LoadHazards(Difficulty difficulty)
    {
        m_policyCreateHazards = gameObject.GetComponent<PolicyCreateHazardsWithCoins>();
        if (m_policyCreateHazards)
        {
            m_policyCreateHazards.Init(m_colliderActionZoneEnd.position.y, Direction.DOWN);
        }

        // SpeedFall is static on TriggerToFall, so it is shared by every instance.
        TriggerToFall.SpeedFall = difficulty.ValueFloat(ATTRIBUTE_KEY_FALL_SPEED);
        m_intervalTimeCannonFire = difficulty.ValueFloat(ATTRIBUTE_KEY_INTERVAL_TIME);
        m_speedCannonBall = difficulty.ValueFloat(ATTRIBUTE_KEY_CANNONBALL_SPEED);

        Vector3 nextPosition = difficulty.HazardCreater.transform.position;
        // Creators start at the action-zone entry height and keep the prefab's x and z.
        nextPosition.y = m_colliderActionZoneIn.position.y;

        // Each creator moves the next one down by the offset it returns. With the entry at 0, the
        // end at -20 and offsets of 6, creators land at 0, -6, -12 and -18.
        while (nextPosition.y > m_colliderActionZoneEnd.position.y) {
            GameObject creater = Instantiate(difficulty.HazardCreater) as GameObject;
            m_hazardGameObjects.Add(creater);

            creater.SetActive(true);
            creater.transform.SetParent(transform);
            creater.transform.position = nextPosition;

            nextPosition.y -= CreateHazards(creater.GetComponent<HazardCreater>(), difficulty.Distance.RandomBetween());
        }
    }

    private float CreateHazards(HazardCreater creater, float distanceNextY)
    {
        // Without a policy component, the given distance is returned and nothing is placed.
        float offsetY = distanceNextY;
        Transform[] hazardCanuses = null;
        if (m_policyCreateHazards)
        {
            offsetY = m_policyCreateHazards.CreateHazards(creater, distanceNextY, out hazardCanuses);
        }

        if (hazardCanuses == null)
        {
            return offsetY;
        }

        float originPosX = transform.position.x;

        foreach (Transform item in hazardCanuses)
        {
            Vector3 position = item.position;

            Cannon cannon = item.GetComponent<Cannon>();
            if (cannon)
            {
                cannon.SpeedCannonBall = new Vector2(m_speedCannonBall, 0.0f);
                cannon.SetFireIntervalTime(m_intervalTimeCannonFire);

                if (cannon.DirectionFire == Direction.RIGHT)
                {
                    // Cannons firing right move to the left lane's minimum, measured from the
                    // room's x; with the room at x 10 and Min -3, the cannon goes to x 7. Only x
                    // changes.
                    position.x = m_laneLeft.Min + originPosX;
                }
                else if (cannon.DirectionFire == Direction.LEFT)
                {
                    // Cannons firing left move to the right lane's maximum; cannons facing other
                    // directions keep their x.
                    position.x = m_laneRigh.Max + originPosX;
                }
            }
            else if (item.CompareTag("CoinMarker"))
            {
                // Coin markers all share one x offset from the room.
                position.x = m_coinMarkerOffsetX + originPosX;
            }

            item.position = position;
        }

        return offsetY;
    }

    #endregion

    #region private functions

    private void PlayerFalingFast()
    {
		CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();

        // Dead characters are ignored.
        if (character != null && !character.IsDead())
        {
            // A sprint starts only if slow falling is allowed and the player has control;
            // m_isSprint records it so the release knows to undo it.
            if (m_triggerToFall.CanSlowFall && !character.IsNotControl())
            {
                character.SprintFall(m_ratioSpeedFall);
                m_isSprint = true;

                BeginHold();
            }

            // The SkillEatFire handstand is applied whether or not a sprint started.
            SkillEatFire component = character.GetComponent<SkillEatFire>();
            if (component)
            {
                component.Handstand();
            }
        }
    }

    private void PlayerFalingSlow()
    {
		CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();

        if (character)
        {
            // Only a sprint started by PlayerFalingFast is undone here.
            if (m_triggerToFall.CanSlowFall && m_isSprint && !character.IsNotControl())
            {
                m_isSprint = false;
                character.SlowFall();

                EndHold();
            }

            SkillEatFire component = character.GetComponent<SkillEatFire>();
            if (component)
            {
                component.Stand();
            }
        }
    }

    private void OnPlayerEnterTriggerToFall()
    {
        if (m_isPressed)
        {
            PlayerFalingFast();
        }
    }

    #endregion

    public override void Restart()
    {
        base.Restart();
        // Re-runs OnRestart to reconnect the callback and clear the press and sprint flags.
        OnRestart();
    }
}
