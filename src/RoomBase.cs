/*
 * Runs one play of a level room. Callers give it room info and difficulty curve data, and the
 * curve's difficulty picks one of the three hazard settings. On entry it tells the character and
 * the skills that count rooms, starts the parallax, then passes the event to GameController.
 * OnEnterRoomLoad builds hazards, coins and dropped items once per load. Everything spawned goes
 * into one list that ClearHazards destroys. Reset (recycling) and Restart (revival) both clear
 * that list; Reset also puts back coin legs, Resettable children, the teacher and the parallax.
 */
using UnityEngine;
using System.Collections.Generic;

// 关卡房间的基类: room info, difficulty and its hazards, the action zone, the teacher (finger hint),
// parallax layers and the objects the room throws away when it is recycled.
public class RoomBase : Room
{
    // 行动区域的起点和终点 (room prefab children); hazards are laid out between them
    [SerializeField]
    protected Transform m_colliderActionZoneIn;
    [SerializeField]
    protected Transform m_colliderActionZoneEnd;

    // 进入房间时的镜头偏移
    public bool m_setCameraOffsetOnRoomEnter = false;
    public float m_cameraOffsetX = 0.125f;
    public float m_cameraOffsetY = 0f;

    // 房间名牌 (made by RoomLoader the first time the room is placed)
    public RoomInfoBanner roomInfoBanner;

    // 每个难度的障碍设置
    [SerializeField]
    protected Difficulty m_easyDifficulty;
    [SerializeField]
    protected Difficulty m_mediumDifficulty;
    [SerializeField]
    protected Difficulty m_hardDifficulty;
    /// <summary>
    /// The chosen setting, set only by SetDifficultyCurveData. While it is null, LoadHazards is
    /// skipped and only coins (and, on load, dropped items) appear.
    /// </summary>
    protected Difficulty m_difficulty;

    // 操作教学 (finger hint shown the first times a room is played)
    [SerializeField]
    protected UIRoomTeacher m_roomTeacher;

    // 视差层
    [SerializeField]
    protected Transform[] m_parallaxLayers;
    [SerializeField]
    protected float m_parallaxRatio = 0.5f;
    /// <summary>
    /// Captured once, because RecordParallax returns when the array exists. Later calls cannot
    /// record an already shifted layer.
    /// </summary>
    private Vector3[] m_parallaxInitPositions;
    private bool m_isParallaxMoving = false;
    /// <summary>
    /// Camera x at the moment the parallax began; LateUpdate measures camera travel from here.
    /// </summary>
    private float m_parallaxCameraStartX;

    /// <summary>
    /// Everything the room spawned and must destroy when cleared: hazard creators, dropped items
    /// and anything passed to RecycleBin.
    /// </summary>
    protected List<GameObject> m_hazardGameObjects = new List<GameObject>();
    /// <summary>
    /// Cached on entry and cleared on Reset, so it refers only to the current play.
    /// </summary>
    protected CharacterBase m_character;

    private RoomManager.RoomInfo m_roomInfo;
    private DifficultyCurve.Data m_difficultyCurveData;
    /// <summary>
    /// Guards OnEnterRoomLoad against loading twice. ClearHazards resets it, so a recycled room
    /// loads again on its next entry.
    /// </summary>
    private bool m_isHazardsLoaded = false;

    protected virtual void Start()
    {
        // Records before any move. StartParallaxMove records too, in case entry comes before
        // Start.
        RecordParallax();
    }

    #region info and difficulty

    public void SetRoomInfo(RoomManager.RoomInfo roomInfo)
    {
        m_roomInfo = roomInfo;
    }

    public RoomManager.RoomInfo GetRoomInfo()
    {
        return m_roomInfo;
    }

    public void SetDifficultyCurveData(DifficultyCurve.Data data)
    {
        m_difficultyCurveData = data;
        // The setting is resolved right away. Example: HARD with no hard setting but a medium one
        // gives medium; with neither it gives easy, which may itself be null.
        m_difficulty = GetDifficultySetting(GetDifficulty());
    }

    public DifficultyCurve.Data GetDifficultyCurveData()
    {
        return m_difficultyCurveData;
    }

    public eDifficulty GetDifficulty()
    {
        if (m_difficultyCurveData == null)
        {
            // With no curve data the room plays as easy.
            return eDifficulty.EASY;
        }
        return m_difficultyCurveData.Difficulty;
    }

    // 没有对应难度时用较低难度的设置
    private Difficulty GetDifficultySetting(eDifficulty difficulty)
    {
        if (difficulty == eDifficulty.HARD && m_hardDifficulty != null)
        {
            return m_hardDifficulty;
        }
        // Fallback only goes downward. MEDIUM with no medium setting gives easy and never hard;
        // HARD tries hard, then medium, then easy.
        if ((difficulty == eDifficulty.HARD || difficulty == eDifficulty.MEDIUM) && m_mediumDifficulty != null)
        {
            return m_mediumDifficulty;
        }
        return m_easyDifficulty;
    }

    #endregion

    #region run events

    public override void OnEnterRoom()
    {
        m_character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (m_character != null)
        {
            // The character and the room-counting skills hear of the room before GameController
            // does.
            m_character.OnEnterRoom(this);

            // 按房间计数的技能
            SkillShield shield = m_character.GetComponent<SkillShield>();
            if (shield != null)
            {
                shield.CountRoom(this);
            }
            SkillIceQueen iceQueen = m_character.GetComponent<SkillIceQueen>();
            if (iceQueen != null)
            {
                iceQueen.CountRoom(this);
            }
        }
        // Records the current camera x. Layers start from their initial positions and drift only
        // with camera travel after entry.
        StartParallaxMove();

        base.OnEnterRoom();

        // 驼鹿在冰房间里变大 (SkillMoose checks the room, now the active one)
        SkillMoose moose = m_character != null ? m_character.GetComponent<SkillMoose>() : null;
        if (moose != null)
        {
            moose.StartActive();
        }
    }

    // 门打开, 角色穿过门
    public override void OnEnterDoorOpen()
    {
        base.OnEnterDoorOpen();

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character != null)
        {
            character.OnPassDoor();
        }
    }

    // 进入房间, 门关着的时候加载障碍和金币
    public virtual void OnEnterRoomLoad()
    {
        if (!m_isHazardsLoaded)
        {
            // The flag is set before loading, so a second entry during the same load does nothing.
            m_isHazardsLoaded = true;
            if (m_difficulty != null)
            {
                LoadHazards(m_difficulty);
            }
            // Coins and dropped items are placed even when no difficulty setting exists.
            GenerateCoins();
            LoadDropItems();
        }
    }

    // 技能掉落的物品 (SkillDropGift's box, kept in RoomManager until picked up): laid where it fell
    private void LoadDropItems()
    {
        // Items are matched by GetRoomID. The RoomManager entry is not removed here, so each later
        // load of the room lays the item again until it is deleted there.
        List<DropItem> items = Singleton<RoomManager>.Instance().GetDropItems(GetRoomID());
        for (int i = 0; i < items.Count; i++)
        {
            GameObject prefab = SkillDropGift.GetPrefab(items[i].m_itemID);
            if (prefab == null)
            {
                continue;
            }
            GameObject obj = Instantiate(prefab) as GameObject;
            obj.transform.SetParent(transform);
            // m_pos is an offset from the room. Example: room at (100,0,0) and m_pos (3,1,0) put
            // the item at (103,1,0).
            obj.transform.position = transform.position + items[i].m_pos;
            // Added to the bin so the next clear destroys it with the hazards.
            RecycleBin(obj);
            CoinBox box = obj.GetComponent<CoinBox>();
            // Unity's bool conversion on the component: only a present CoinBox gets the coin
            // amount.
            if (box)
            {
                box.SetCoin(items[i].m_itemID, items[i].m_coin);
            }
        }
    }

    // 默认: 在行动区域放一个障碍生成器
    protected virtual void LoadHazards(Difficulty difficulty)
    {
        if (difficulty.HazardCreater == null)
        {
            return;
        }

        GameObject hazardCreater = Instantiate(difficulty.HazardCreater) as GameObject;
        // Listed before Create runs. Destroying it in ClearHazards also destroys its children.
        m_hazardGameObjects.Add(hazardCreater);
        hazardCreater.SetActive(true);
        hazardCreater.transform.SetParent(transform);
        // The prefab's own world position is copied as is, not offset by the room, so the creator
        // prefab must be placed in world space.
        hazardCreater.transform.position = difficulty.HazardCreater.transform.position;

        HazardCreater creater = hazardCreater.GetComponent<HazardCreater>();
        if (creater != null)
        {
            creater.Create();
        }
    }

    // 按房间等级生成金币
    public void GenerateCoins()
    {
        // RoomInfo.RoomLevel, or 1 with no room info; subclasses such as RewardRoom override
        // GetCoinLevel.
        int coinLevel = GetCoinLevel();
        // Without the includeInactive flag, only active sequences get coins.
        CoinSequence[] sequences = GetComponentsInChildren<CoinSequence>();
        for (int i = 0; i < sequences.Length; i++)
        {
            sequences[i].GenerateCoins(coinLevel);
        }
    }

    protected virtual int GetCoinLevel()
    {
        return m_roomInfo != null ? m_roomInfo.RoomLevel : 1;
    }

    // 回收: 清除障碍, 重置可重置的物体
    // 金币腿 (DogRoomCoinContainer of the chase and bird rooms): pooled in the room, handed out inactive
    [SerializeField]
    private GameObject m_coinLegPrefab;
    private List<GameObject> m_coinLegs = new List<GameObject>();

    public GameObject GetCoinLegs()
    {
        // Reuses the first inactive leg. A leg counts as free once it has been deactivated.
        for (int i = 0; i < m_coinLegs.Count; i++)
        {
            if (m_coinLegs[i] != null && !m_coinLegs[i].activeSelf)
            {
                return m_coinLegs[i];
            }
        }
        // With no prefab a bare empty object stands in. Either way the leg is inactive and
        // parented to the room, and the pool grows by one.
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
                // Deactivated and parented back under the room, so GetCoinLegs can hand them out
                // again on the next play.
                m_coinLegs[i].SetActive(false);
                m_coinLegs[i].transform.SetParent(transform);
            }
        }
        // Hazards go before the Resettable pass, so destroyed objects are not reset.
        ClearHazards();

        // Includes inactive children, so switched-off objects are reset too.
        MonoBehaviour[] behaviours = GetComponentsInChildren<MonoBehaviour>(true);
        for (int i = 0; i < behaviours.Length; i++)
        {
            Resettable resettable = behaviours[i] as Resettable;
            if (resettable != null)
            {
                resettable.Reset();
            }
        }

        if (m_roomTeacher != null)
        {
            m_roomTeacher.Reset();
        }

        ResetParallaxMove();
        m_character = null;

        // Last, the base stops every AudioSource in the room.
        base.Reset();
    }

    // 复活后重新放置障碍
    public override void Restart()
    {
        base.Restart();

        ClearHazards();
        // ClearHazards cleared the flag; setting it again stops a later OnEnterRoomLoad from
        // loading a second set. Dropped items are not laid again here.
        m_isHazardsLoaded = true;
        if (m_difficulty != null)
        {
            LoadHazards(m_difficulty);
        }
        GenerateCoins();
    }

    private void ClearHazards()
    {
        for (int i = 0; i < m_hazardGameObjects.Count; i++)
        {
            if (m_hazardGameObjects[i] != null)
            {
                // Unity destroys at the end of the frame, so the objects still exist for the rest
                // of this one.
                Destroy(m_hazardGameObjects[i]);
            }
        }
        m_hazardGameObjects.Clear();
        m_isHazardsLoaded = false;
    }

    // 离开房间后要销毁的物体
    public void RecycleBin(GameObject trash)
    {
        // Null and already listed objects are ignored, so each object is destroyed once.
        if (trash != null && !m_hazardGameObjects.Contains(trash))
        {
            m_hazardGameObjects.Add(trash);
        }
    }

    // 房间里的触发物通知 (signboard drop tutorial)
    public void OnTrigger(GameObject trigger)
    {
        // Any trigger shows the teacher, subject to ShowTeacher's checks.
        ShowTeacher();
    }

    // 飞行房间 (slime cave, haunted hall; no room class of their own): 点击扇动翅膀.
    // Flap does nothing without the wings TriggerToFly gives, so the rooms that call base.OnTouch keep their own action.
    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);

        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character)
        {
            character.Flap();
            // The click hint advances only when the flap actually put the character into the
            // flapping state.
            if (character.GetState() == CharacterBase.eCharacterState.STATE_FLAPPING)
            {
                BeginClick();
            }
        }
    }

    #endregion

    #region teacher

    // 房间还没通过时显示操作教学
    public void ShowTeacher()
    {
        if (m_roomTeacher == null)
        {
            return;
        }
        // A passed room shows no hint; a room with no info always shows it.
        if (m_roomInfo != null && m_roomInfo.IsPassed)
        {
            return;
        }
        m_roomTeacher.Show();
    }

    public void BeginClick()
    {
        if (m_roomTeacher != null)
        {
            m_roomTeacher.BeginClick();
        }
    }

    public void BeginHold()
    {
        if (m_roomTeacher != null)
        {
            m_roomTeacher.BeginHold();
        }
    }

    public void EndHold()
    {
        if (m_roomTeacher != null)
        {
            m_roomTeacher.EndHold();
        }
    }

    #endregion

    #region parallax

    private void RecordParallax()
    {
        // Nothing happens without layers or once positions are recorded.
        if (m_parallaxLayers == null || m_parallaxInitPositions != null)
        {
            return;
        }
        m_parallaxInitPositions = new Vector3[m_parallaxLayers.Length];
        for (int i = 0; i < m_parallaxLayers.Length; i++)
        {
            if (m_parallaxLayers[i] != null)
            {
                // A null layer keeps a zero entry, which the loops skip because they test the
                // layer first.
                m_parallaxInitPositions[i] = m_parallaxLayers[i].localPosition;
            }
        }
    }

    public void StartParallaxMove()
    {
        RecordParallax();
        Camera camera = Camera.main;
        m_parallaxCameraStartX = camera != null ? camera.transform.position.x : 0f;
        m_isParallaxMoving = true;
    }

    public void ResetParallaxMove()
    {
        // Stops the drift first, so LateUpdate leaves the restored positions alone.
        m_isParallaxMoving = false;
        if (m_parallaxLayers == null || m_parallaxInitPositions == null)
        {
            return;
        }
        for (int i = 0; i < m_parallaxLayers.Length; i++)
        {
            if (m_parallaxLayers[i] != null)
            {
                m_parallaxLayers[i].localPosition = m_parallaxInitPositions[i];
            }
        }
    }

    // 视差层跟着镜头慢慢移动
    protected override void LateUpdate()
    {
        // Touch dispatch runs first, then the parallax.
        base.LateUpdate();

        if (!m_isParallaxMoving || m_parallaxLayers == null || m_parallaxInitPositions == null)
        {
            return;
        }
        Camera camera = Camera.main;
        if (camera == null)
        {
            return;
        }
        // Example: ratio 0.5 and the camera moving from x 10 to x 30 give an offset of 10; a layer
        // that started at local x 2 goes to 12.
        float offsetX = (camera.transform.position.x - m_parallaxCameraStartX) * m_parallaxRatio;
        for (int i = 0; i < m_parallaxLayers.Length; i++)
        {
            if (m_parallaxLayers[i] != null)
            {
                // Only x moves; y and z keep their initial values.
                Vector3 position = m_parallaxInitPositions[i];
                position.x += offsetX;
                m_parallaxLayers[i].localPosition = position;
            }
        }
    }

    #endregion
}
