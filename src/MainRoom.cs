/*
 * Drives the main room between runs. It keeps the capsule glass and the cooldown info in step with
 * the staged character's rest state, and gives the spawn and suck points. It moves the camera back
 * after a run or to the room gallery. It wakes a resting character for coins, a free regen or a
 * finished video ad. Revive ends by asking GameController to reload that character here, and
 * Update then sees the cleared cooldown.
 */
using UnityEngine;
using Spine.Unity;

// 主房间: the character capsule and its carousel, the character info panel, the room gallery,
// the scientist and the cake shown after a run.
public class MainRoom : Room
{
    public CharsScroll m_charsScroll;
    public CharInfo m_charInfoPanel;
    public CharStage charStage;
    public RoomGallery RoomGallery;

    [SerializeField]
    private Transform m_characterSpawnPosition;
    [SerializeField]
    private Transform m_suckPoint;
    [SerializeField]
    private Transform m_roomGalleryPosition;
    [SerializeField]
    private SkeletonAnimation m_scientist;
    [SerializeField]
    private GameObject m_cake;
    [SerializeField]
    private GameObject m_missionInfo;
    [SerializeField]
    private MainCapsule m_capsule;
    [SerializeField]
    private UITVProgressPanel m_tvProgress;

    /// <summary>
    /// Last rest state applied to the capsule. It starts false, so a character that is not resting
    /// needs no change at first, and Update acts only when the state flips.
    /// </summary>
    private bool m_isCapsuleCooldown;

    // 房间画廊里选了房间
    public event System.Action onUIRoomSelectedHandler;
    // 回到主房间, 房间加载完
    public System.Action onRoomLoadOver;

    // 玩家正在主房间里 (before the run starts)
    public bool IsStayHere
    {
        get
        {
            GameController gameController = SingletonBehaviour<GameController>.Instance();
            // True only while this is the active room and the game is still in INIT, so not during
            // a run or a pause.
            return gameController.GetActiveRoom() == this && gameController.GetGameState() == GameController.eGameState.INIT;
        }
    }

    // 电视: 解锁下一个房间的分数或任务进度, 每次显示主房间
    void OnEnable()
    {
        if (m_tvProgress != null)
        {
            m_tvProgress.SetProgress();
        }
    }

    // 胶囊玻璃: 休息中的角色变色 (as the carousel's tubes do), 唤醒按钮只给休息中的角色
    void Update()
    {
        CharacterManager.CharacterInfo info = charStage != null ? charStage.CurrentCharacterInfo : null;
        bool isCooldown = info != null && info.IsColdDown();
        // Work happens only on a change. With no capsule set, nothing is touched, not even the
        // cooldown info, and the same state twice in a row does nothing.
        if (m_capsule == null || isCooldown == m_isCapsuleCooldown)
        {
            return;
        }
        m_isCapsuleCooldown = isCooldown;
        m_charInfoPanel.m_cooldownInfo.gameObject.SetActive(isCooldown);
        if (isCooldown)
        {
            m_capsule.Cooldown();
        }
        else
        {
            m_capsule.ClearCooldown();
        }
    }

    public Vector3 GetCharacterSpawnPosition()
    {
        if (m_characterSpawnPosition != null)
        {
            return m_characterSpawnPosition.position;
        }
        return transform.position;
    }

    // 角色被吸走的位置 (capsule bottom)
    public Vector3 GeSuckPoint()
    {
        if (m_suckPoint != null)
        {
            return m_suckPoint.position;
        }
        // Without a suck point, the spawn position two units down is used: spawn (0, 3, 0) gives
        // (0, 1, 0).
        return GetCharacterSpawnPosition() + Vector3.down * 2f;
    }

    // 结束一局后回到主房间
    public void OnBackToRoom()
    {
        GameCamera.Instance.Mover.MoveToMainRoom();
        if (m_cake != null)
        {
            m_cake.SetActive(false);
        }
        if (onRoomLoadOver != null)
        {
            onRoomLoadOver();
        }
    }

    // 房间画廊里选好了房间 (UIRooms' back): 回到主房间
    public void OnRoomSelected()
    {
        // Runs first, so the camera has moved, the cake is hidden and onRoomLoadOver has fired
        // before the selection handlers run.
        OnBackToRoom();
        if (onUIRoomSelectedHandler != null)
        {
            onUIRoomSelectedHandler();
        }
    }

    public void ShowCake()
    {
        if (m_cake != null)
        {
            m_cake.SetActive(true);
        }
    }

    // 唤醒冷却中的角色 (free: the free wake-ups of FreeReviveCharacter; a wake-up after SkillFreeRegen's death is free too)
    public void Revive(bool isFree)
    {
        CharacterManager cm = Singleton<CharacterManager>.Instance();
        CharacterManager.CharacterInfo info = cm.GetCharacterInfo(cm.GetSelectedCharacter());
        if (info == null)
        {
            return;
        }

        // A paid wake-up spends the stored free regen when there is one, and charges coins only
        // when there is none.
        if (!isFree && cm.FreeRegen)
        {
            cm.UseFreeRegen();
        }
        else if (!isFree)
        {
            // Too few coins returns with nothing changed and the character still resting: a cost
            // of 100 with 80 coins stops here.
            if (Helper.GetCoin() < info.m_reviveCost)
            {
                return;
            }
            Helper.AddCoin(-info.m_reviveCost);
            StatisticsAnalytics.Buy("revive_character", 1, info.m_reviveCost);
        }

        info.ClearColdDown();

        PlayerEventParam param = new PlayerEventParam();
        param.pe = RoDPlayerEvent.PE_REVIVECHARACTER;
        param.chaid = info.m_index;
        Singleton<PlayerEventMgr>.Instance().SendEvent(param);

        SingletonBehaviour<GameController>.Instance().LoadCharacterInMainRoom(false, info.m_index);
    }

    // 看完广告免费唤醒
    public void WakeupCharacterFree()
    {
        // Without a ready video ad nothing happens, and the character is woken only when the
        // callback reports the ad finished.
        if (!Singleton<ADManager>.Instance().HasVideoAd())
        {
            return;
        }
        Singleton<ADManager>.Instance().ShowVideoAd(this, (bool finished) =>
        {
            if (finished)
            {
                Revive(true);
            }
        });
    }

    public void ScientistPlay(string animationName, bool loop)
    {
        if (m_scientist != null && m_scientist.state != null)
        {
            m_scientist.state.SetAnimation(0, animationName, loop);
        }
    }

    public void OnUnlockMissionInfo()
    {
        if (m_missionInfo != null)
        {
            m_missionInfo.SetActive(true);
        }
    }

    public void ShowRoomGallery(int roomIndex)
    {
        if (m_roomGalleryPosition != null)
        {
            GameCamera.Instance.Mover.MoveToRoomGallery(m_roomGalleryPosition.position);
        }
        // A negative index still moves the camera to the gallery but leaves the tube choice as it
        // is.
        if (RoomGallery != null && roomIndex >= 0)
        {
            RoomGallery.SetToTube(roomIndex);
        }
    }
}
