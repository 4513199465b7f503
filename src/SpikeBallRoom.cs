/*
 * Runs a vertical falling room. Spike-ball hazards are spawned between the action-zone entry and
 * end, and each tap mirrors the falling character to the other side of a lane centred on the
 * camera target. Child RoomActions report back through RoomActionRunner: "CharacterFall" tilts and
 * offsets the character and turns on flipping, and "LineEnd" flips it back, turns flipping off and
 * pushes it onto the platform. When the character is killed, spiders crawl to it, and delayed
 * Invoke calls then play a burst effect and replace the body with a cocoon. Mission trigger
 * objects are attached to the character on load and destroyed on exit.
 */
using UnityEngine;

public class SpikeBallRoom : RoomBase
{
    /// <summary>
    /// Compared with RoomAction.ActionName in RoomActionRunner, so these must match the action
    /// names set on the scene's RoomAction objects exactly.
    /// </summary>
    private const string ROOM_ACTION_CHARACTER_FALL = "CharacterFall"; //! Roomaction名称
    private const string ROOM_ACTION_LINE_END = "LineEnd"; //! Roomaction名称
    /// <summary>
    /// Per-character fall pose: the Z tilt used while falling and the horizontal distance from the
    /// lane centre, looked up by character name through the indexer.
    /// </summary>
    [System.Serializable]
    public struct CharacterParameters
    {
        public string m_characterName;
        public float m_angleZ;
        public float m_offsetX;
    }

    /// <summary>
    /// Default value with a null name and a zero angle and offset.
    /// </summary>
    public readonly CharacterParameters UNDEFINE = new CharacterParameters();
    /// <summary>
    /// Both keys are read with Difficulty.ValueFloat in LoadHazards. FallSpeed goes to the static
    /// TriggerToFall.SpeedFall, and SpikeBallFallSpeed goes to every spawned SpikeBall.
    /// </summary>
    private const string ATTRIBUTE_KEY_FALL_SPEED = "FallSpeed"; //! 表格中对应的难度设定字段
    private const string ATTRIBUTE_KEY_BALL_FALL_SPEED = "SpikeBallFallSpeed"; //! 表格中对应的难度设定字段
    private const string ANI_NAME_SPIDER_WEB_SHAKE = "ShortDU"; //! 蜘蛛网抖动Animation名称
    /// <summary>
    /// MonoBehaviour.Invoke finds methods by their string name, so renaming SpiderBack or PlayVfx
    /// without updating these strings silently stops the delayed death steps.
    /// </summary>
    private const string FUN_NAME_SPIDER_BACK = "SpiderBack"; //! 蜘蛛爬回Method名称
    private const string FUN_NAME_PLAY_VFX = "PlayVfx"; //! 播放一次vfx的方法名称

    //! 当前方向是否为右
    private bool m_isRight;
    //! 角色宽度
    private float m_characterWidth;
    //! 开启人物左右变换
    private bool m_canChangeDirection;
    //! 此处非常重要, 将存储人物旋转后, 要恢复的旋转角度
    private float m_charRotateOffset;

    //! 摄像机缩放比例参考物体
    [SerializeField]
    private CameraFixedRatio m_ratioY;
    //! 摄像机跟随目标
    [SerializeField]
    private Transform m_cameraTarget;

    //! 障碍物生成策略
    private PolicyCreateHazardsWithCoins m_policyCreateHazards;

    //! SpikeBall 速度
    private float m_speedSpikeBallFall;

    //! 同边的障碍物允许连续个数
    [SerializeField]
    private int m_allowSameAmount;
    //! 统计同边障碍物个数用的计数器
    private int m_allowSameCount;
    //! 最后一个障碍物的出现的方向
    private bool m_isRightLastOne;

    //! 所有角色参数
    [SerializeField]
    private CharacterParameters[] m_characterParameters;
    //! 角色参数, 请呼应CharacterParameters结构
    private CharacterParameters m_currentCharacterParameter;

    //! 添加到角色身上的vfxPrefab
    [SerializeField]
    private GameObject m_vfxPrefab;
    //! 添加到角色身上的vfx游戏物体
    private GameObject m_vfxGameObject;

    //! 当人物停止掉落, 向下弹跳的一个力度
    [SerializeField]
    private Vector2 m_forceJumpToPlatform;

    //! 蜘蛛网动画器
    [SerializeField]
    private Animator m_spiderWebAni;
    //! 杀人者
    private Killer m_killer;
    //! 蜘蛛网
    [SerializeField]
    private Follower m_web;
    //! 安全轨道上的蜘蛛数组
    private SpiderMoveToCharacter[] m_spidersBottom;

    //! 几秒后蜘蛛爬回自己位置
    [SerializeField]
    private float m_delaySpiderBack;
    //! 几秒后播放一次vfx特效
    [SerializeField]
    private float m_delayPlayVfx;
    //! 一次性vfx特效, 被玩家触碰后爆炸特效
    [SerializeField]
    private ParticleSystem m_vfx;
    //! 蚕宝宝
    [SerializeField]
    private Transform m_cocoon;

    //! 角色变换方向时播放的音效
    [SerializeField]
    private AudioClip m_soundPlayerSwitchDirection;

    //! 触发掉落工具
    [SerializeField]
    private TriggerToFall m_triggerToFall;

    //! 摄像机放大倍速
    [SerializeField]
    private float m_cameraZoomOutSize = 5.8f;
    //! 摄像机放大速度
    [SerializeField]
    private float m_cameraZoomOutSmoothTime = 0.5f;

    /// <summary>
    /// Created or reactivated in OnEnterRoomLoad and destroyed in OnExitRoom. A destroyed Unity
    /// object compares equal to null, so the next load instantiates a fresh one.
    /// </summary>
    GameObject missionTriggerObject;

    /// <summary>
    /// Also destroyed early by DisableAllSpiders; the null checks in OnExitRoom then skip it.
    /// </summary>
    GameObject missionTriggerRectObject;

    //! 只读开皮肤,获取与角色名称相匹配的偏移值
    //! 当已知角色名称, 可以取得偏移角度和距离
    public CharacterParameters this[string name]
    {
        // Linear scan that accepts either the exact name or the name with Unity's "(Clone)"
        // suffix, so "Hero(Clone)" matches an entry named "Hero". Any other name gets the first
        // entry. An empty array throws, and a null name throws on Equals.
        get
        {
            foreach (CharacterParameters param in this.m_characterParameters)
            {
                if (name.Equals(param.m_characterName)
                    || name.Equals(param.m_characterName + "(Clone)")) //! 与游戏物体重名时, (Clone)
                    return param;
            }
            return this.m_characterParameters[0];
        }
    }

    protected override void Start()
    {
        base.Start();

        // GetComponentsInChildren without includeInactive only finds active spiders, so they must
        // start active in the scene; they are hidden here and shown only by KilledTheCharacter.
        this.m_spidersBottom = GetComponentsInChildren<SpiderMoveToCharacter>();
        for (int i = 0; i < this.m_spidersBottom.Length; ++i)
        {
            this.m_spidersBottom[i].gameObject.SetActive(false);
        }
    }

    public override void Reset()
    {
        // Detaches the web from the character and resets its scale, which undoes any mirroring
        // applied by ChangeCharacterDirection.
        this.m_web.Target = null;
        this.m_web.transform.localScale = Vector2.one;

        for (int i = 0; i < this.m_spidersBottom.Length; ++i)
        {
            this.m_spidersBottom[i].gameObject.SetActive(false);
            this.m_spidersBottom[i].Reset();
        }
        // Hides the burst effect and cocoon shown by the death sequence so the next attempt starts
        // clean.
        if (this.m_vfx != null) this.m_vfx.gameObject.SetActive(false);
        if (this.m_cocoon != null) this.m_cocoon.gameObject.SetActive(false);

        base.Reset();
    }

    public override void OnEnterRoom()
    {
        base.OnEnterRoom();
    }

    public override void OnEnterRoomLoad()
    {
        base.OnEnterRoomLoad();

        // Routes every child RoomAction to RoomActionRunner; without this, CharacterFall and
        // LineEnd would never reach this room.
        RoomAction[] actions = GetComponentsInChildren<RoomAction>();
        foreach (RoomAction action in actions)
            action.SetActionRunner(this.RoomActionRunner);

        // Flipping needs both CanSlowFall and m_canChangeDirection to be true. Both start false
        // here, and m_canChangeDirection becomes true only at CharacterFall.
        this.m_triggerToFall.CanSlowFall = false;


        this.m_canChangeDirection = false;

        // The fall always starts on the left side, which matches the +offsetX placement in
        // RoomActionRunner.
        this.m_isRight = false;

        //! 取得人物宽度
        var character = GameController.Instance().GetCharacter();
        if (character != null)
        {
            // Width is taken from the first Collider2D found on the character; if it has none, the
            // previous value stays.
            var colliders = character.GetComponentInChildren<Collider2D>();
            if (colliders != null)
            {
                this.m_characterWidth = colliders.bounds.size.x;
            }

            // Each trigger prefab is loaded from Resources and parented to the character at its
            // origin, the small one at 1.2 scale and the large one at 1. An instance that still
            // exists is only reactivated and re-placed.
            string missionPrefabPath = "SceneObjects/Mission/MissionTrigger";
            if (missionTriggerObject == null)
            {
                missionTriggerObject = (GameObject)Instantiate(Resources.Load(missionPrefabPath));
                missionTriggerObject.transform.SetParent(character.gameObject.transform);
                missionTriggerObject.transform.localPosition = Vector3.zero;
                missionTriggerObject.transform.localScale = Vector3.one * 1.2f;
            }
            else
            {
                missionTriggerObject.SetActive(true);
                missionTriggerObject.transform.localPosition = Vector3.zero;
                missionTriggerObject.transform.localScale = Vector3.one * 1.2f;
            }

            string missionPrefabPath2 = "SceneObjects/Mission/MissionTriggerLarge";
            if (missionTriggerRectObject == null)
            {
                missionTriggerRectObject = (GameObject)Instantiate(Resources.Load(missionPrefabPath2));
                missionTriggerRectObject.transform.SetParent(character.gameObject.transform);
                missionTriggerRectObject.transform.localPosition = Vector3.zero;
                missionTriggerRectObject.transform.localScale = Vector3.one;
            }
            else
            {
                missionTriggerRectObject.SetActive(true);
                missionTriggerRectObject.transform.localPosition = Vector3.zero;
                missionTriggerRectObject.transform.localScale = Vector3.one;
            }
        }


        // Clearing the killer re-arms KilledTheCharacter, which ignores calls while a killer is
        // stored.
        this.m_killer = null;
    }

    public override void OnExitActionZone()
    {
        base.OnExitActionZone();
        // Undoes any camera zoom once the character leaves the action zone.
        CameraFollow.ZoomIn();
    }

    public override void OnExitRoom()
    {
        base.OnExitRoom();
        if (missionTriggerObject != null)
        {
            Destroy(missionTriggerObject);
        }
        if (missionTriggerRectObject != null)
        {
            Destroy(missionTriggerRectObject);
        }
    }

    public override void OnTouch(Vector3 position)
    {
        base.OnTouch(position);
        // Called on every touch; ChangeCharacterDirection returns early on its own. BeginClick
        // uses the same two flags as its gate.
        this.ChangeCharacterDirection();
        if (m_canChangeDirection && m_triggerToFall.CanSlowFall)
            this.BeginClick();
    }

    public override void OnRelease(Vector3 position)
    {
        base.OnRelease(position);
    }

    //! 切换方向, 一次点击游戏中唯一可操作的事件
    private void ChangeCharacterDirection()
    {
        if (!this.m_canChangeDirection)
            return;

        CharacterBase character = GameController.Instance().GetCharacter();
        // The flip also needs CanSlowFall, so taps while the trigger is not slow-falling do
        // nothing.
        if (character != null && m_triggerToFall.CanSlowFall)
        {
            AudioManager.Instance().Play(this.m_soundPlayerSwitchDirection, base.transform);

            this.m_isRight = !this.m_isRight;

            //! 人物Z轴旋转一个角度
            Vector3 angles = character.transform.localEulerAngles;
            // Mirrors the tilt: the stored angle applies on the left and its negative on the
            // right. An m_angleZ of 30 gives z = 30 on the left and -30 on the right.
            var rotateOffset = m_charRotateOffset;
            if (m_isRight)
            {
                rotateOffset = -m_charRotateOffset;
            }
            angles.z = rotateOffset;
            character.transform.localRotation = Quaternion.Euler(angles);

            //! 人物偏移摄像机中心
            Vector2 offset = character.transform.position;
            // The character sits at the lane centre plus offsetX on the left and minus it on the
            // right. With a centre of x = 0 and an offsetX of 1.5, it moves between 1.5 and -1.5.
            offset.x = this.m_cameraTarget.position.x + (m_currentCharacterParameter.m_offsetX * (this.m_isRight ? -1f : 1f));
            character.transform.position = offset;
            //! 改变女孩方向
            Vector3 scale = character.transform.localScale;
            // Negating scale.x mirrors the character. Its collider's local rotation is zeroed
            // before the new scale is applied.
            scale.x *= -1f;
            //! 蜘蛛网, 人物随着方向变化, 对应的,左右切换蜘蛛网方向等
            var collider = character.GetComponentInChildren<Collider2D>();
            if (collider != null)
            {
                collider.transform.localEulerAngles = Vector3.zero;
            }
            character.transform.localScale = scale;

            if (this.m_web)
            {
                // The web is mirrored with the character so it stays on the same side.
                Vector3 webScale = this.m_web.transform.localScale; //! 蜘蛛网变换方向(特效中的蜘蛛网)
                webScale.x *= -1f;
                this.m_web.transform.localScale = webScale;

                ParticleSystem particleSystem = this.m_web.GetComponentInChildren<ParticleSystem>(); //! 蜘蛛网特效变换方向(特效特有)
                if (particleSystem)
                {
                    Vector3 eulerAngles = particleSystem.transform.localEulerAngles;
                    // Points the web particles sideways: 90 degrees on the right and 270 degrees
                    // on the left.
                    eulerAngles.y = m_isRight ? 90 : 270f;
                    particleSystem.transform.localEulerAngles = eulerAngles;

                    // GetComponentInChildren checks the object itself first, so this returns
                    // particleSystem itself and replays it.
                    var vfx = particleSystem.GetComponentInChildren<ParticleSystem>();
                    if (vfx)
                        vfx.Play();
                }
            }
        }
    }

    //! 加载障碍物
    protected override void LoadHazards(Difficulty difficulty)
    {
        // SpeedFall is static, so this fall speed applies to every TriggerToFall, not only this
        // room's.
        TriggerToFall.SpeedFall = difficulty.ValueFloat(ATTRIBUTE_KEY_FALL_SPEED);

        // The policy component is optional. When it is present, it is initialised with the
        // zone-end height and a downward direction, and CreateHazards defers to it.
        this.m_policyCreateHazards = this.gameObject.GetComponent<PolicyCreateHazardsWithCoins>();
        if (this.m_policyCreateHazards)
            this.m_policyCreateHazards.Init(this.m_colliderActionZoneEnd.position.y, Direction.DOWN);

        this.m_speedSpikeBallFall = difficulty.ValueFloat(ATTRIBUTE_KEY_BALL_FALL_SPEED);

        // Keeps the allowed same-side run at 1 or more and resets the counters for this load.
        this.m_allowSameAmount = Mathf.Max(this.m_allowSameAmount, 1);
        this.m_allowSameCount = 0;
        this.m_isRightLastOne = false;
        // Spawns creators from the zone-entry height downward; each pass lowers y by the spacing
        // CreateHazards returns, which must be positive for the loop to end. With an entry at y =
        // 10, an end at 0 and a constant spacing of 3, creators land at 10, 7, 4 and 1.
        Vector3 position = difficulty.HazardCreater.transform.position;
        position.y = m_colliderActionZoneIn.position.y;
        while (position.y > this.m_colliderActionZoneEnd.position.y)
        {
            GameObject goCreater = Instantiate(difficulty.HazardCreater) as GameObject;
            this.m_hazardGameObjects.Add(goCreater);
            goCreater.SetActive(true);
            goCreater.transform.SetParent(base.transform);
            goCreater.transform.position = position;

            position.y -= CreateHazards(goCreater.GetComponent<HazardCreater>(), difficulty.Distance.RandomBetween());
        }
    }

    //! 整体创建障碍物并设置位置
    private float CreateHazards(HazardCreater creater, float distanceNextY)
    {
        // Without a policy, the random spacing passed in is used unchanged and the creator builds
        // its own hazards.
        float nextY = distanceNextY;
        Transform[] children = null;
        if (this.m_policyCreateHazards)
        {
            nextY = this.m_policyCreateHazards.CreateHazards(creater, distanceNextY, out children);
        }
        else
        {
            children = creater.Create(); //! 创建障碍物
        }

        // If no hazards were produced, only the spacing is returned and no spike balls are
        // adjusted.
        if (children == null)
            return nextY;

        foreach (var temp in children)
        {
            // Each SpikeBall gets the difficulty fall speed and has its x snapped relative to the
            // lane centre. Hard balls sit on the centre; others sit at centre plus GetLeft or
            // GetRight according to m_direction.
            var temps = temp.GetComponentsInChildren<SpikeBall>();
            foreach (var t in temps)
            {
                t.SpeedFall = this.m_speedSpikeBallFall;
                var position = t.transform.position;
                if (t.IsHard)
                {
                    position.x = m_cameraTarget.position.x;
                }
                else if (t.CanAutoChangeDirection)
                {
                    if (t.m_direction == SpikeBall.eDirection.DIRECTION_LEFT)
                    {
                        position.x = m_cameraTarget.position.x + t.GetLeft;
                    }
                    else
                    {
                        position.x = m_cameraTarget.position.x + t.GetRight;
                    }
                }
                else
                {
                    if (t.m_direction == SpikeBall.eDirection.DIRECTION_LEFT)
                    {
                        position.x = m_cameraTarget.position.x + t.GetLeft;
                    }
                    else
                    {
                        position.x = m_cameraTarget.position.x + t.GetRight;
                    }
                }

                // Only x is changed, so each ball keeps the height its creator gave it.
                var centerPoint = m_cameraTarget.position.x;
                t.SetCenterPointX(centerPoint); // 缩放时需要实时知道中点
                t.transform.position = position;
            }
        }
        return nextY;
    }

    //! 执行Action对象
    private void RoomActionRunner(RoomAction roomAction)
    {
        // Start of the fall: flipping is enabled and the letterbox hidden. A controllable
        // character is then tilted, offset and given the follow effect.
        if (ROOM_ACTION_CHARACTER_FALL.Equals(roomAction.ActionName))
        {
            this.m_canChangeDirection = true;
            UIManager.Instance().InfoUI().HideLetterBox();
            CharacterBase character = GameController.Instance().GetCharacter();
            if (character != null && !character.IsNotControl())
            {
                //! 侧飞前, 存储一些帮助数值
                m_currentCharacterParameter = this[character.name];

                //! 人物侧飞
                var angles = character.transform.localEulerAngles;
                angles.z = m_currentCharacterParameter.m_angleZ;
                // Stores the tilt so ChangeCharacterDirection can mirror it on each flip.
                m_charRotateOffset = m_currentCharacterParameter.m_angleZ;
                character.transform.localEulerAngles = angles;

                //! 人物位置移动到场景中点偏移m_offsetX
                var offset = character.transform.position;
                offset.x = this.m_cameraTarget.position.x;
                offset.x += m_currentCharacterParameter.m_offsetX;
                character.transform.position = offset;

                // The effect is parented to the character and destroyed at LineEnd.
                m_vfxGameObject = TriggerToAddVFXR.CreateAndPlayVFX(m_vfxPrefab, true);
                if (m_vfxGameObject != null)
                {
                    m_vfxGameObject.transform.SetParentE(character.transform);
                    m_vfxGameObject.transform.localPosition = Vector2.zero;
                }

                // Holds "stand" at performance priority during the fall; LineEnd clears that
                // priority so "run" can play.
                character.SetAnimation(CharacterBase.eAnimationPriority.PRIORITY_PERFORMANCE, "stand", true);

                //! 蜘蛛网, 与角色对称
                if (this.m_web)
                {
                    // The web follows the character with a fixed Y; Update and LineEnd detach it
                    // again.
                    this.m_web.Target = character.transform;
                    this.m_web.FixedY = true;
                }
            }
        }
        else if (ROOM_ACTION_LINE_END.Equals(roomAction.ActionName))
        {
            CharacterBase character = GameController.Instance().GetCharacter();
            if (character != null && !character.IsNotControl())
            {
                // Turns a right-facing character back before flipping is disabled. This order
                // matters because ChangeCharacterDirection returns early once the flag is false,
                // and it also does nothing if CanSlowFall is already false.
                if (m_isRight)
                {
                    this.ChangeCharacterDirection();
                }
                this.m_canChangeDirection = false;

                //! 制动
                character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
                character.transform.localEulerAngles = Vector3.zero;
                character.ClearAnimationPriority(CharacterBase.eAnimationPriority.PRIORITY_PERFORMANCE);
                character.SetAnimation("run", true);
                character.SetGravityScale(2f);

                //! 跳出去
                var rBody = character.GetComponent<Rigidbody2D>();
                // One force toward the platform, applied only if the character has a Rigidbody2D.
                if (rBody)
                    rBody.AddForce(this.m_forceJumpToPlatform);

                CameraFollow.SetOffset(0.125f, 0f, 0.15f, float.PositiveInfinity, 0.033333f);
                // Restores the letterbox hidden at CharacterFall.
                UIManager.Instance().InfoUI().ShowLetterBox();
            }
            // Runs even for a character that is not controllable, so the effect and web never stay
            // attached after the line ends.
            if (m_vfxGameObject)
            {
                Destroy(m_vfxGameObject);
            }
            if (this.m_web)
            {
                this.m_web.Target = null;
            }
        }
    }

    public void DisableAllSpiders()
    {
        // Disables the BoxCollider2D of each active SpikeBall under the room, so every SpikeBall
        // needs that component. It also destroys the large mission trigger.
        var spikeBalls = base.gameObject.GetComponentsInChildren<SpikeBall>();
        foreach (var t in spikeBalls)
        {
            t.GetComponent<BoxCollider2D>().enabled = false;
        }

        if (missionTriggerRectObject != null)
        {
            Destroy(missionTriggerRectObject);
        }
    }

    //! 人物被杀死后发生
    private void KilledTheCharacter(Killer killer)
    {
        // Only the first kill after a load is handled, so repeated hits don't restart the death
        // sequence.
        if (this.m_killer)
            return;

        this.m_killer = killer;
        CharacterBase character = GameController.Instance().GetCharacter();
        if (character != null)
        {
            //! 使角色顺时针翻转90度
            Vector3 angles = new Vector3(0, 0, 90f);
            // Turns the body 90 degrees toward its facing side: -90 when scale.x is positive and
            // 90 otherwise.
            if (character.transform.localScale.x > 0) //! 方向靠右边
            {
                angles.z *= -1f;
            }
            character.transform.localEulerAngles = angles;
            character.SetAnimation("death", true);

            //! 晃动蜘蛛网
            this.m_spiderWebAni.Play(ANI_NAME_SPIDER_WEB_SHAKE);

            //! 指定蜘蛛移动目标
            for (int i = 0; i < this.m_spidersBottom.Length; ++i)
            {
                // Each bottom spider is shown and sent toward the character's collider.
                this.m_spidersBottom[i].gameObject.SetActive(true);
                this.m_spidersBottom[i].SetTarget(character.CCollider.transform);
                this.m_spidersBottom[i].CanMove(true);
            }
            //! 判断角色是否拥有复活技能
            SkillRevive skillRevive = character.GetComponent<SkillRevive>();
            // An unused revive skill stops here: the spiders still move, but no burst effect or
            // cocoon is scheduled.
            if (skillRevive != null && !skillRevive.IsUsed)
            {
                return;
            }

            //! 几秒后蜘蛛爬动回来
            Invoke(FUN_NAME_SPIDER_BACK, this.m_delaySpiderBack);
            // The two delays are independent, so the burst can play before or after the cocoon
            // appears.
            Invoke(FUN_NAME_PLAY_VFX, this.m_delayPlayVfx);
        }
    }

    //! 播放一次Particle
    private void PlayVfx()
    {
        if (this.m_vfx)
        {
            CharacterBase character = GameController.Instance().GetCharacter();
            if (character != null)
            {
                this.m_vfx.gameObject.SetActive(true);
                // The burst is placed on the character's collider, not its root.
                this.m_vfx.transform.position = character.CCollider.transform.position;
                this.m_vfx.Play();
            }
        }
    }

    //! 蜘蛛爬回到原位置
    private void SpiderBack()
    {
        CharacterBase character = GameController.Instance().GetCharacter();
        if (character != null)
        {
            // Stops the burst, shows the cocoon where the collider is and hides the character. The
            // spiders return even if no character exists.
            if (this.m_vfx) this.m_vfx.Stop();
            if (this.m_cocoon)
            {
                this.m_cocoon.gameObject.SetActive(true);
                this.m_cocoon.position = character.CCollider.transform.position;
            }
            character.gameObject.SetActive(false);
        }

        for (int i = 0; i < this.m_spidersBottom.Length; ++i)
        {
            this.m_spidersBottom[i].BackToInitPosition();
        }
    }

    void Update()
    {
        // Once the trigger stops slow-falling, the web stops following the character.
        if (this.m_web && this.m_web.Target && !m_triggerToFall.CanSlowFall)
            this.m_web.Target = null;
    }
}
