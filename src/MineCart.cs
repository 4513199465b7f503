/*
 * Drives a rail cart through a small state machine (idle, moving, jumping, dropping, sinking) that
 * Update dispatches on every frame. While the cart is idle and empty, OnTriggerEnter2D lets a
 * character board: it parents the character to the cart and caches the room's paths and up-slope
 * corner renderers. Touching an available MinePath then switches the cart to kinematic,
 * vertex-by-vertex movement along a copy of that path. Each segment is classed as flat, up slope
 * or down slope, and that class picks the speed, animations, character offset, wheel effect
 * anchors, sorting layers and the impulse used when the path runs out, a jump is tapped or an end
 * trigger is hit. Crashes, lava, StopMove and Reset tear down movement, sound and effects, and
 * Reset restores the physics values captured in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Implements Resettable through the public Reset, which returns the cart to its idle, boardable
/// state without a character.
/// </summary>
public class MineCart : SpineBehaviour, Resettable
{
	/// <summary>
	/// The flat offset is also used on boarding, after a tapped jump and after an up-slope launch;
	/// the two slope offsets are applied only inside UpdateMoveInfo.
	/// </summary>
	[SerializeField]
	private Vector2				m_characterOffset = new Vector2(0, 0);					// 角色位置偏移值-平地
	[SerializeField]
	private Vector2				m_characterOffsetOnUpSlopeRoad = new Vector2(0, 0); 	// 角色位置偏移值-斜坡
	[SerializeField]
	private Vector2				m_characterOffsetOnDownSlopeRoad = new Vector2(0, 0); 	// 角色位置偏移值-下坡


    [SerializeField]
    private float               m_moveSpeedOnFlatRoad = 5;							    // 平地上的移动速度
    [SerializeField]
    private float               m_moveSpeedOnUpSlopeRoad = 3;							// 斜坡上的移动速度
    [SerializeField]
    private float               m_moveSpeedOnDownSlopeRoad = 7;							// 下坡上的移动速度
	/// <summary>
	/// A segment counts as a slope when its angle to +x is at least this many degrees. Example with
	/// 40: (0,0) to (1,-1.5) is about 56.3°, so it is a down slope; (0,0) to (2,1) is about 26.6°,
	/// so it stays flat.
	/// </summary>
	private float				m_slopeJudgedAngle = 40;								// 判断为斜坡道路的角度
	/// <summary>
	/// Both values are overwritten in Awake from the Rigidbody2D so that Reset can restore them
	/// after a crash.
	/// </summary>
	private float 				m_initMass = 1;											// 初始质量
	private float 				m_initGravityScale = 2;									// 初始重力
	private Rigidbody2D 		m_rigidbody;
	private Collider2D 			m_collider;
	private float				m_curSpeed;												// 当前移动速度
	private CharacterBase		m_character;											// 矿车上的角色

	/// <summary>
	/// Used as the length of the downward Floor raycast for shadows and mid-air jumps, and as the
	/// distance at which the shadow reaches its smallest scale.
	/// </summary>
	[SerializeField]
	private float 				kMaxJumpDistance = 3;									// 碰撞的最大距离
	private MinePath 			m_minePath;
	private List<Vector3>		m_path;													// 路径全部折点
	/// <summary>
	/// Launch point of the last jump or path end; UpdateJumping re-arms the collider only after the
	/// cart is 1.2 units (2 on up slopes) away from it.
	/// </summary>
	private Vector2				m_jumpLastPostion = Vector2.zero;						// 最后弹跳时的位置
	[SerializeField]
	private Vector2		 		kJumpForceOnFlat = new Vector2(220, 650);				// 弹跳力-平地
	[SerializeField]
	private Vector2		 		kJumpForceOnUpSlope = new Vector2(220, 650);			// 弹跳力-斜坡
	[SerializeField]
	private Vector2		 		kJumpForceOnDownSlope = new Vector2(220, 650);			// 弹跳力-下坡


	/// <summary>
	/// The k values are inspector defaults. The m_ copies are what OnPathMoveEnd applies: Start and
	/// the path-exhausted branch copy the defaults in, and an end trigger overwrites them for one
	/// call and then puts the defaults back.
	/// </summary>
	[SerializeField]
	private Vector2 			kPathEndForceOnFlat = new Vector2(250, 0);				// 路径终点弹跳力-平地
	private Vector2				m_pathEndForceOnFlat = new Vector2(220, 0);				// 路径终点弹跳力-平地
	[SerializeField]
	private Vector2 			kPathEndForceOnUpSlope = new Vector2(250, 300);			// 路径终点弹跳力-斜坡
	private Vector2				m_pathEndForceOnUpSlope = new Vector2(220, 0);			// 路径终点弹跳力-斜坡
	[SerializeField]
	private Vector2 			kPathEndForceOnDownSlope = new Vector2(200, 0);			// 路径终点弹跳力-下坡
	private Vector2				m_pathEndForceOnDownSlope = new Vector2(220, 0);		// 路径终点弹跳力-下坡


	private string 				kAnimation_Idle = "mine_car_idle";						// 矿车待机动画
	private string 				kAnimation_Walking = "mine_car_walking";				// 矿车行走动画-平地
	private string 				kAnimation_Walking_Up = "mine_car_tilt_l_walking";		// 矿车行走动画-斜坡
	private string 				kAnimation_Walking_Down = "mine_car_tilt_r_walking"; 	// 矿车行走动画-下坡
	private string 				kCoverAnimation_Walking = "mine_car_walking_cover";				// 矿车盖子动画	 	
	private string 				kCoverAnimation_Walking_Down = "mine_car_tilt_r_walking_cover";	// 下坡矿车盖子动画


	/// <summary>
	/// Degrees of counter-clockwise z rotation given to both cart and character on a tapped jump or
	/// an up-slope launch.
	/// </summary>
	[SerializeField]
	private float				kJumpRotateAngle = 30;									// 弹跳时的角度
	/// <summary>
	/// Degrees per second of clockwise spin while airborne after a path end. The path-exhausted
	/// branch sets no value for down slopes, so the previous value stays.
	/// </summary>
	[SerializeField]
	private float				kRotateSpeedOnFlatPathMoveEnd = 20;						// 平地路径终点角速度
	[SerializeField]
	private float				kRotateSpeedOnUpSlopePathMoveEnd = 60;					// 斜坡路径终点角速度
	/// <summary>
	/// Impulse on the thrown character in CrashMineCart: x goes to the right, y goes up.
	/// </summary>
	[SerializeField]
	private Vector2				kCharacterCrashOutForce = new Vector2(8, 3);			// 崩溃时角色被甩出的力
	/// <summary>
	/// Spin speed actually applied in UpdateJumping; it comes from the k values or from an end
	/// trigger.
	/// </summary>
	private float 				m_forwardRotationSpeedOnPathMoveEnd;					// 路径终点的速度
	/// <summary>
	/// The two wheel effect objects are reparented among these six anchors according to the current
	/// segment style.
	/// </summary>
	[SerializeField]
	private Transform			kBackWheelOnFlatVFXTransform;
	[SerializeField]
	private Transform			kFrontWheelOnFlatVFXTransform;
	[SerializeField]
	private Transform			kBackWheelOnUpSlopeVFXTransform;
	[SerializeField]
	private Transform			kFrontWheelOnUpSlopeVFXTransform;
	[SerializeField]
	private Transform			kBackWheelOnDownSlopeVFXTransform;
	[SerializeField]
	private Transform			kFrontWheelOnDownSlopeVFXTransform;
	[SerializeField]
	private SkeletonAnimation	m_coverSkeletonAnimation;
	[SerializeField]
	private GameObject 			kPrefabWheelVFX;
	[SerializeField]
	private GameObject 			kPrefabCrashVFX;
	private GameObject			m_backWheelVFX;
	private GameObject			m_frontWheelVFX;
	private Renderer			m_coverSkeletonRender;
 	private Renderer 			m_characterSkeletonRender;
	/// <summary>
	/// All MinePath children of the room that are active at boarding time; UpdateShadow scans them
	/// to find the segment under the cart.
	/// </summary>
	private List<MinePath>		m_totalPaths = new List<MinePath>();
	/// <summary>
	/// Renderers of every up-slope corner in the room; the cart moves them between sorting layers
	/// as it changes between flat and up-slope segments.
	/// </summary>
	private List<Renderer>		m_upSlopeCorners = new List<Renderer>();


 	[SerializeField]
 	private GameObject 			kPrefabShadowNormal;
 	[SerializeField]
 	private GameObject 			kPrefabShadowOnDownSlope;
 	private GameObject 			m_shadowNormal;
 	private GameObject 			m_shadowOnDownSlope;


	[SerializeField]
	private AudioClip			m_soundLand;
	[SerializeField]
	private AudioClip			m_soundOnRail;
	[SerializeField]
	private AudioClip			m_soundJump;
	[SerializeField]
	private AudioClip			m_soundCrash;
	[SerializeField]
	private AudioClip			m_soundDropingInLava;
	/// <summary>
	/// Looping rail sound. It is created on the first moving frame, paused on launch or jump, and
	/// destroyed by StopMove and Reset.
	/// </summary>
	private AudioSource			m_asOnRail;


	/// <summary>
	/// Fetched lazily on boarding; attach effects play on boarding and detach effects play in
	/// StopMove.
	/// </summary>
	protected EquipmentAddVfx m_vfxControl;


	private eState				m_curState;
	private MineCart.MoveInfo	m_moveInfo = new MoveInfo();
	
	/// <summary>
	/// kJumping follows a tapped jump, and kDroping follows leaving a path end or a crash. kSinking
	/// only keeps updating the camera.
	/// </summary>
	private enum eState
	{
		kIdle,
		kMoving,
		kJumping,	
		kDroping,	
		kSinking,	//下沉
	}

	/// <summary>
	/// Shape of the segment the cart is on. Reset returns it to flat, pointing right, at angle 0.
	/// </summary>
	private class MoveInfo
	{
		public enum eStyle
		{
			kFlat,
			kDownSlope,
			kUpSlope,
		}

		public eStyle style;
		public Vector2 direction;
		/// <summary>
		/// Unsigned degrees from Vector2.Angle (0 to 180), so up and down slopes are told apart by
		/// comparing the endpoint y values.
		/// </summary>
		public float angleToRight;

		public MoveInfo()
		{
		}

		public void Reset()
		{
			style = eStyle.kFlat;
			direction = Vector2.right;
			angleToRight = 0;
		}
	}

	/// <summary>
	/// Found among the cart's parents in Start; it supplies the tracks and paths on boarding and
	/// disables paths and camera clamps on launch or crash.
	/// </summary>
	private MineCartRoom m_roomBase;


	private Transform m_transform;
	
	// 路径移动状态，结束后，会处理不一样的弹跳
	private enum ePathMoveEndType
	{
		NONE,
		FLAT,
		UP_SLOPE,
		DOWN_SLOPE,
	}
	
	/// <summary>
	/// NONE while on a path or after a tapped jump. Any other value makes UpdateJumping spin the
	/// cart, and only FLAT allows a mid-air Jump.
	/// </summary>
	private ePathMoveEndType	m_pathMoveEndType;
	
	/// <summary>
	/// Set by hitting a stone; like the hazard flag it is cleared only by Reset, and it blocks
	/// collider re-arming and jumping.
	/// </summary>
	private bool				m_isCrashStone;
	
	private bool				m_isCrashHazard;
	
	/// <summary>
	/// Raycast result shared by UpdateShadow and Jump.
	/// </summary>
	RaycastHit2D 	 			hit;
	/// <summary>
	/// Name of the cover animation last started; clearing it forces SetCoverAnimation to restart
	/// the track.
	/// </summary>
	private string				m_currentCoverAnimation = string.Empty;

	/// <summary>
	/// 覆盖组件生命周期状态，注意：子类实现此方法时，需要调用一次父类的Awake方法以确保脚本的正确运行。
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_transform 					= transform;
		m_rigidbody 					= GetComponent<Rigidbody2D>();
		// The mass and gravity scale are captured before anything changes them, for Reset.
		m_initMass 			 			= m_rigidbody.mass;
		m_initGravityScale  			= m_rigidbody.gravityScale;
		m_collider 						= GetComponent<Collider2D>();
		SetAnimation(kAnimation_Idle, true);


 		m_coverSkeletonRender 			= m_coverSkeletonAnimation.GetComponent<Renderer>();
 		m_coverSkeletonAnimation.gameObject.SetActive(true);
 		m_coverSkeletonAnimation.transform.localPosition = Vector3.zero;

		// Both wheel effects start on the flat anchors, hidden until the cart enters a path.
		m_backWheelVFX 					= Helper.LoadVFX(kPrefabWheelVFX, kBackWheelOnFlatVFXTransform.position, true);
		m_backWheelVFX.transform.SetParent(kBackWheelOnFlatVFXTransform);
		m_backWheelVFX.SetActive(false);
		m_frontWheelVFX 				= Helper.LoadVFX(kPrefabWheelVFX, kFrontWheelOnFlatVFXTransform.position, true);
		m_frontWheelVFX.transform.SetParent(kFrontWheelOnFlatVFXTransform);
		m_frontWheelVFX.SetActive(false);
		// Shadows are first parented to the cart and placed at its position. Start moves them
		// under the cart's parent, so cart rotations do not carry them; OnDestroy must therefore
		// destroy them explicitly.
		m_shadowNormal 					= Instantiate(kPrefabShadowNormal);
 		m_shadowNormal.transform.SetParent(m_transform);
 		m_shadowNormal.transform.position = m_transform.position;
 		m_shadowNormal.SetActive(false);

		m_shadowOnDownSlope 			= Instantiate(kPrefabShadowOnDownSlope);
 		m_shadowOnDownSlope.transform.SetParent(m_transform);
 		m_shadowOnDownSlope.transform.position = m_transform.position;
 		m_shadowOnDownSlope.SetActive(false);
	}

 	/// <summary>
 	/// 第一帧更新前调用start
 	/// </summary>
 	protected override void Start()
 	{
 		base.Start();
		m_roomBase 								= GetComponentInParent<MineCartRoom>();
 		m_shadowNormal.transform.SetParent(m_transform.parent);
 		m_shadowNormal.SetActive(true);
 		m_shadowOnDownSlope.transform.SetParent(m_transform.parent);
 		m_shadowOnDownSlope.SetActive(false);

		// Working path-end forces start from the inspector defaults.
		m_pathEndForceOnFlat 					= kPathEndForceOnFlat;
		m_pathEndForceOnUpSlope 				= kPathEndForceOnUpSlope;
		m_pathEndForceOnDownSlope 				= kPathEndForceOnDownSlope;
 	}

	/// <summary>
	/// 设置矿车盖子的动画
	/// </summary>
	/// <param name="anim">Animation.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	/// <param name="timeScale">Time scale.</param>
	private void SetCoverAnimation(string anim, bool loop, float timeScale = 1f)
 	{
 		// Track 0 is restarted only when the name changes, but timeScale is always applied, so
 		// passing 0 freezes whatever pose is current.
 		if(m_currentCoverAnimation != anim)
 		{
 			m_coverSkeletonAnimation.state.ClearTrack(0);
 			m_coverSkeletonAnimation.state.SetAnimation(0, anim, loop);
 			m_currentCoverAnimation = anim;
 		}
 		m_coverSkeletonAnimation.timeScale = timeScale;
 	}

 	/// <summary>
 	/// 更新指向信息
 	/// </summary>
 	/// <param name="leftPos">Transform.</param>
 	/// <param name="rightPos">Transform.</param>

 	private void UpdateMoveInfo(Vector3 leftPos, Vector3 rightPos)
	{
		// Called when a path is entered and each time a vertex is reached. It sets the style from
		// the segment leftPos→rightPos and places and rotates the character to match.
		m_moveInfo.Reset();
		m_moveInfo.direction = (rightPos - leftPos).normalized;
		m_moveInfo.angleToRight = Vector2.Angle(m_moveInfo.direction, Vector2.right);
 		// The character is first put at the cart's position, and each branch then adds its own
 		// offset.
 		m_character.gameObject.transform.position = m_transform.position;
		//如果是倾斜的轨道
 		if (rightPos.y < leftPos.y && m_moveInfo.angleToRight >= m_slopeJudgedAngle)
		{
			m_moveInfo.style = MoveInfo.eStyle.kDownSlope;
			m_currentAnimation = string.Empty;
			SetAnimation(kAnimation_Walking_Down, true);
 			SetCoverWalkingDownAnimation();
			m_character.gameObject.transform.rotation = Quaternion.identity;
			m_character.gameObject.transform.Rotate(0, 0, -m_moveInfo.angleToRight);
 			m_character.gameObject.transform.position = m_transform.position + (Vector3)m_characterOffsetOnDownSlopeRoad;
 		}
		else if (rightPos.y > leftPos.y && m_moveInfo.angleToRight >= m_slopeJudgedAngle)
		{
			m_moveInfo.style = MoveInfo.eStyle.kUpSlope;
			m_currentAnimation = string.Empty;
			SetAnimation(kAnimation_Walking_Up, true);
             SetCoverWalkingAnimation();
 			// The cover is set up by SetCoverWalkingAnimation and then hidden at once, so up
 			// slopes show no cover.
 			m_coverSkeletonAnimation.gameObject.SetActive(false);
			m_character.gameObject.transform.rotation = Quaternion.identity;
			m_character.gameObject.transform.Rotate(0, 0, m_moveInfo.angleToRight);
 			m_character.gameObject.transform.position = m_transform.position + (Vector3)m_characterOffsetOnUpSlopeRoad;
 
 			// Corners go to FGObjects on up slopes and back to PlayerBack on flat segments; down
 			// slopes leave them where they were.
 			UpdateTrackCornerLayer("FGObjects");
		}
		else
		{
			m_moveInfo.style = MoveInfo.eStyle.kFlat;
			m_currentAnimation = string.Empty;
			SetAnimation(kAnimation_Walking, true);
 			SetCoverWalkingAnimation();
			m_character.gameObject.transform.rotation = Quaternion.identity;
 			m_character.gameObject.transform.position = m_transform.position + (Vector3)m_characterOffset;
 
 			UpdateTrackCornerLayer("PlayerBack");
		}

		// Wheel effects follow the new style's anchors.
		UpdateWheelVFXPosition();
	}

 	// 切换轨道拐角的层级
 	private void UpdateTrackCornerLayer(string layerName)
 	{
 		for(int i = 0; i < m_upSlopeCorners.Count; i++)
 		{
 			m_upSlopeCorners[i].sortingLayerName = layerName;
 		}
 	}

 	// 切换轮子的状态
 	private void UpdateWheelVFXPosition()
 	{
 		// Reparents both wheel effects and snaps them onto the anchors for the current style, so
 		// they then move with those anchors.
 		if(m_moveInfo.style == MoveInfo.eStyle.kFlat)
 		{
			m_backWheelVFX.transform.SetParent(kBackWheelOnFlatVFXTransform);
			m_backWheelVFX.transform.position = kBackWheelOnFlatVFXTransform.position;

 			m_frontWheelVFX.transform.SetParent(kFrontWheelOnFlatVFXTransform);
 			m_frontWheelVFX.transform.position = kFrontWheelOnFlatVFXTransform.position;
 		}
 		else if(m_moveInfo.style == MoveInfo.eStyle.kUpSlope)
 		{
 			m_backWheelVFX.transform.SetParent(kBackWheelOnUpSlopeVFXTransform);
 			m_backWheelVFX.transform.position = kBackWheelOnUpSlopeVFXTransform.position;

 			m_frontWheelVFX.transform.SetParent(kFrontWheelOnUpSlopeVFXTransform);
 			m_frontWheelVFX.transform.position = kFrontWheelOnUpSlopeVFXTransform.position;
 		}
 		else if(m_moveInfo.style == MoveInfo.eStyle.kDownSlope)
 		{
 			m_backWheelVFX.transform.SetParent(kBackWheelOnDownSlopeVFXTransform);
 			m_backWheelVFX.transform.position = kBackWheelOnDownSlopeVFXTransform.position;

 			m_frontWheelVFX.transform.SetParent(kFrontWheelOnDownSlopeVFXTransform);
 			m_frontWheelVFX.transform.position = kFrontWheelOnDownSlopeVFXTransform.position;
 		}
 	}

	private void Update()
	{
		// kIdle does nothing; a boarded but idle cart is moved only by physics.
		switch (m_curState)
		{
		case eState.kIdle:
			break;
		case eState.kMoving:
			UpdateMoving();
			break;
		case eState.kJumping:
			UpdateJumping();
			break;
		case eState.kDroping:
			UpdateDroping();
			break;
		case eState.kSinking:
			UpdateSinking();
			break;
		default:
			break;
		}
	}

	private void UpdateMoving()
	{
		// m_path is non-null only between CreatePath and a launch, jump or StopMove.
		if (m_path != null)
		{
			//移动
			if (m_path.Count > 0)
			{
 				// The first moving frame creates the looping sound; after a pause it is resumed
 				// instead.
 				if(m_asOnRail == null)
 				{
 					m_asOnRail = AudioManager.Instance().Play(m_soundOnRail, m_transform, true);
 				}
				else
				{
					m_asOnRail.UnPause();
				}

				// Vertices are consumed from the front, so index 0 is always the next target.
				Vector3 nextPos = m_path[0];
				Vector3 currentPos = m_transform.position;
				//由于float精度问题，过滤了小数
				if (float.Parse(currentPos.x.ToString("f2")) >= float.Parse(nextPos.x.ToString("f2")))
				{
					// With another vertex left, the segment starting at the reached vertex sets
					// the style. Reaching the last vertex keeps the old style, and the emptied
					// list launches the cart on the next frame.
					if (m_path.Count > 1)
					{
						Vector3 leftPos = m_path[0];
						Vector3 rightPos = m_path[1];
						UpdateMoveInfo(leftPos, rightPos);
					}
					// Remove drops the first equal element, which is index 0.
					m_path.Remove(nextPos);
				}
				else
				{
					// Each style picks its speed and cart sorting; the three styles exclude each
					// other even though the first test is a separate if.
					if (m_moveInfo.style == MoveInfo.eStyle.kFlat)
					{
						m_curSpeed = m_moveSpeedOnFlatRoad;
						if (m_skeletonRenderer)
						{
 							m_skeletonRenderer.sortingLayerName = "PlayerBack";
 							m_skeletonRenderer.sortingOrder = 100;
 						}
 					}
 					
 					if(m_moveInfo.style == MoveInfo.eStyle.kDownSlope)
 					{
 						m_curSpeed = m_moveSpeedOnDownSlopeRoad;
 						if(m_skeletonRenderer)
 						{
 							m_skeletonRenderer.sortingLayerName = "PlayerBack";
 							m_skeletonRenderer.sortingOrder = 100;
 						}

                        // On down slopes the cover is drawn one order above the character cached
                        // at boarding.
                        if (m_coverSkeletonRender)
 						{
 							m_coverSkeletonRender.sortingLayerName = m_characterSkeletonRender.sortingLayerName;
 							m_coverSkeletonRender.sortingOrder = m_characterSkeletonRender.sortingOrder + 1;
 						}
 					}
 					else if(m_moveInfo.style == MoveInfo.eStyle.kUpSlope)
 					{
                        m_curSpeed = m_moveSpeedOnUpSlopeRoad;
						if(m_skeletonRenderer)
						{
 							// On up slopes the cart moves to the Player layer, one order above the
 							// character, so it draws over the character.
 							m_skeletonRenderer.sortingLayerName = "Player";
 							m_skeletonRenderer.sortingOrder = m_characterSkeletonRender.sortingOrder + 1;
 						}
 					}

 					// The cart moves straight toward the vertex and never overshoots it. Example:
 					// at speed 5 and a 0.02 s frame it moves at most 0.1 units.
 					m_transform.position = Vector3.MoveTowards(m_transform.position, nextPos, m_curSpeed * Time.deltaTime);
					
					UpdateShadow();
				}
			}
			//直接发射
			else
			{
				// The path is used up: defaults are restored and a spin speed is chosen before
				// launching from the current style.
				m_pathEndForceOnFlat 						= kPathEndForceOnFlat;
				m_pathEndForceOnUpSlope 					= kPathEndForceOnUpSlope;
				m_pathEndForceOnDownSlope 					= kPathEndForceOnDownSlope;

				if (m_moveInfo.style == MoveInfo.eStyle.kFlat)
				{
					m_forwardRotationSpeedOnPathMoveEnd 	= kRotateSpeedOnFlatPathMoveEnd;
				}
				else if(m_moveInfo.style == MoveInfo.eStyle.kUpSlope)
				{
					m_forwardRotationSpeedOnPathMoveEnd 	= kRotateSpeedOnUpSlopePathMoveEnd;
				}

				// State is kMoving here, so OnPathMoveEnd always acts and switches to kDroping.
				OnPathMoveEnd();
				return;
			}
		}
	}

	private void UpdateJumping()
	{
		// Crashed carts never re-arm their collider.
		if (!m_isCrashStone && !m_isCrashHazard)
		{
			float offset = 1.2f;
			//为了在斜坡上重复跳，去掉bug1267
			if(m_moveInfo.style == MoveInfo.eStyle.kUpSlope)
			{
				offset = 2f;
			}

			Vector2 currentPostion = m_transform.position;
 			// Once the cart is far enough from the launch point, the collider is re-enabled. After
 			// a tapped jump (NONE), the path it left is also made available again, so the cart can
 			// land back on it.
 			if (Vector2.Distance(currentPostion, m_jumpLastPostion) >= offset)
 			{
				m_collider.enabled = true;
				if (m_pathMoveEndType == ePathMoveEndType.NONE && m_minePath)
				{
					m_minePath.IsAvailable = true;
				}
			}
		}

		//弹跳后翻跟头动画
		if (m_pathMoveEndType != ePathMoveEndType.NONE)
		{
			// Clockwise spin; at 20°/s and 60 frames per second this is about 0.33° per frame.
			m_transform.Rotate(0, 0, -m_forwardRotationSpeedOnPathMoveEnd * Time.deltaTime);
		}
 		
 		UpdateShadow();
	}

	private void UpdateDroping()
	{
		// Dropping shares the jumping logic and adds the camera settings after a crash.
		UpdateJumping();
		
 		if(m_isCrashStone || m_isCrashHazard)
 		{
 			GameController.Instance().SetCameraFollow(0.125f, 0f, 0.2f, 0.2f);
 			CameraFollow.SetOffset(0.5f, 0f, 0.15f, float.PositiveInfinity, 0.033333f);
 		}
	}

	private void UpdateSinking()
	{
 		GameController.Instance().SetCameraFollow(0.125f, 0f, 0.2f, 0.2f);
 		CameraFollow.SetOffset(0.5f, 0f, 0.15f, float.PositiveInfinity, 0.033333f);
	}

	/// <summary>
	/// Hides both shadows, raycasts down against Floor up to kMaxJumpDistance, and shows the right
	/// shadow, scaled and faded by height. If nothing is hit within range, both stay hidden.
	/// </summary>
	private void UpdateShadow()
	{
		if (m_shadowNormal && m_shadowOnDownSlope)
		{
 			m_shadowNormal.SetActive(false);
 			m_shadowOnDownSlope.SetActive(false);

			int layerMask = 1 << LayerMask.NameToLayer("Floor");
 			hit = Physics2D.Raycast(m_transform.position, -Vector2.up, kMaxJumpDistance, layerMask);

			if (hit.collider != null)
			{
 				for (int i = 0; i < m_totalPaths.Count; ++i)
 				{
					MinePath mp = m_totalPaths[i];
 					List<Vector3> path = mp.GetPath();
 					// Each path is bounded by its first and last vertex x values; paths not under
 					// the cart are skipped.
 					if (m_transform.position.x < path[0].x || m_transform.position.x > path[path.Count - 1].x)
 					{
 						continue;
 					}
 						
 					// The first vertex at or right of the cart ends the segment below it. A down
 					// slope shows the slope shadow, an up slope shows none, and anything else
 					// shows the normal one. A later path overrides an earlier one's choice.
 					for (int j = 1; j < path.Count; j++)
 					{
 						if (m_transform.position.x <= path[j].x)
 						{
 							Vector3 leftPos = path[j - 1];
 							Vector3 rightPos = path[j];
 							Vector2 direction = (rightPos - leftPos).normalized;
 							float angleToRight = Vector2.Angle(direction, Vector2.right);
 							//如果是倾斜的轨道
 							if (rightPos.y < leftPos.y && angleToRight >= m_slopeJudgedAngle)
 							{
 								m_shadowNormal.SetActive(false);
 								m_shadowOnDownSlope.SetActive(true);
 							}
 							else if (rightPos.y > leftPos.y && angleToRight >= m_slopeJudgedAngle)
 							{
 								m_shadowNormal.SetActive(false);
 								m_shadowOnDownSlope.SetActive(false);
 							}
 							else
 							{
 								m_shadowNormal.SetActive(true);
 								m_shadowOnDownSlope.SetActive(false);
 							}
 							break;
 						}
 					}
 				}

 				float distance = Vector2.Distance(hit.point, m_transform.position);
 				distance = Mathf.Clamp(distance, 0, kMaxJumpDistance);

 				// Scale falls from 1 at the ground to 0.1 at kMaxJumpDistance. Example: with a
 				// limit of 3 and a height of 1.5, the scale is 1 - 0.9 × 0.5 = 0.55.
 				Vector3 shadowScale = Vector3.one * (1 - 0.9f * distance / kMaxJumpDistance);
 				if (shadowScale.x < 0 || shadowScale.y < 0)
 				{
 					shadowScale = Vector3.zero;
 				}
 					
 				GameObject target = null;
 				// Only the visible shadow is moved to the hit point, so nothing is moved on up
 				// slopes.
 				if (m_shadowNormal.activeInHierarchy)
 				{
 					m_shadowNormal.transform.position = hit.point;
 					m_shadowNormal.transform.localScale = shadowScale;
 					target = m_shadowNormal;
 				}
 				else if (m_shadowOnDownSlope.activeInHierarchy)
 				{
 					m_shadowOnDownSlope.transform.position = hit.point;
 					m_shadowOnDownSlope.transform.localScale = shadowScale;
 					target = m_shadowOnDownSlope;
 				}
 					
 				if (target != null)
 				{
 					SpriteRenderer[] temp = target.GetComponents<SpriteRenderer>();
 					for (int j = 0; j < temp.Length; j++)
 					{
 						Color color = temp[j].color;
						// Alpha follows the scale, so a shadow at scale 0.55 is drawn at 55%
						// opacity.
						color.a = Mathf.Clamp01(shadowScale.x);
 						temp[j].color = color;
 					}
 				}
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// 矿车没有角色的情况下，与角色碰撞
		if (m_curState == eState.kIdle && other.gameObject.CompareTag("Player")
			&& m_character == null)
		{
			CharacterBase character = other.gameObject.GetComponentInParent<CharacterBase>();
 			// A character reporting IsNotControl is ignored, but the method still returns.
 			if(character && !character.IsNotControl())
 			{
				// The character is made kinematic with zero gravity and parented to the cart, so
				// it rides along without simulating.
				character.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
				character.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				character.gameObject.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.None;
				character.SetGravityScale(0);
				character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
				character.SetAnimation("stand", true);
				character.transform.SetParent(m_transform);
				Vector2 characterPosition = (Vector2)m_transform.position;
				characterPosition += m_characterOffset;
				character.transform.position = characterPosition;
				// The cart itself becomes a solid dynamic body under gravity until it touches a
				// path.
				m_collider.isTrigger = false;
				m_rigidbody.isKinematic = false;
				m_rigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;
				m_character = character;
				m_characterSkeletonRender = m_character.GetComponent<SkeletonAnimation>().GetComponent<Renderer>();

				// 收集上坡轨道拐角的渲染器
				m_upSlopeCorners.Clear();
				MineTrack[] mineTracks = m_roomBase.GetComponentsInChildren<MineTrack>();
				for(int i = 0; i < mineTracks.Length; i++)
				{
					GameObject[] corners = mineTracks[i].GetUpSlopeCorner();
					if(corners == null)
					{
						continue;
					}

					for(int j = 0; j < corners.Length; j++)
					{
						if(corners[j] == null)
						{
							continue;
						}
						Renderer[] rs = corners[j].GetComponentsInChildren<Renderer>();
						m_upSlopeCorners.AddRange(rs);
					}
				}

 				// Rebuilt on every boarding so that UpdateShadow sees this room's paths.
 				m_totalPaths.Clear();
				MinePath[] playerablePaths = m_roomBase.GetComponentsInChildren<MinePath>();
				for(int k = 0; k < playerablePaths.Length; k++)
				{
					m_totalPaths.Add((playerablePaths[k]));
				}

				if(m_vfxControl == null)
				{
					m_vfxControl = GetComponent<EquipmentAddVfx>();
				}

				if(m_vfxControl)
				{
					m_vfxControl.PlayAttachVfx();
				}
			}

			return;
		}

		if (m_character == null)
		{
			return;
		}

		MinePath otherMinePath = other.gameObject.GetComponent<MinePath>();
		// A path already jumped from is marked unavailable, so touching it is ignored until
		// UpdateJumping re-arms it.
		if (otherMinePath && m_curState != eState.kMoving && otherMinePath.IsAvailable)
		{
			m_curState = eState.kMoving;
			m_curSpeed = m_moveSpeedOnFlatRoad;
			// Kinematic and trigger while on a path, so only script moves the cart.
			m_collider.isTrigger = true;
			m_rigidbody.isKinematic = true;
			m_rigidbody.interpolation = RigidbodyInterpolation2D.None;
			m_rigidbody.velocity = Vector2.zero;
			m_pathMoveEndType = ePathMoveEndType.NONE;
			m_minePath = otherMinePath;
			// CreatePath snaps the cart onto the track and sets the style before rotation and
			// sound.
			CreatePath(m_minePath);
			m_transform.rotation		= Quaternion.identity;
			m_shadowNormal.transform.localScale = Vector3.one;
			m_shadowOnDownSlope.transform.localScale = Vector3.one;
 			m_backWheelVFX.SetActive(true);
 			m_frontWheelVFX.SetActive(true);
			m_character.gameObject.transform.rotation = Quaternion.identity;
			m_character.SetAnimation("stand", true);
 			RevertSortingLayerAndOrder();
 			AudioManager.Instance().Play(m_soundLand, m_transform);
			return;
		}
		
		// 与碎石相撞
		if (other.gameObject.name.Contains("MineTrackStone"))
		{
			DisenableAllPaths();
			DisenableAllCameraClamp();
			m_curState = eState.kDroping;
			m_collider.isTrigger = false;
			m_rigidbody.isKinematic = false;
			// Constraints are removed so the cart can tumble.
			m_rigidbody.constraints = RigidbodyConstraints2D.None;
			m_isCrashStone = true;
			Collider2D stoneColider = other.gameObject.GetComponent<Collider2D>();
 			if(stoneColider)
 			{
 				GameObject stone2 = null;
 				// A clone of the stone is placed at the cart. Its first collider is turned off and
 				// two box colliders are added, and the clone is named Stone2 so the name check no
 				// longer matches it.
 				stone2 = Instantiate(other.gameObject, m_transform.position, Quaternion.identity) as GameObject;
 				stoneColider = stone2.GetComponent<Collider2D> ();
 				if(stoneColider)
 				{
 					stoneColider.enabled = false;
 				}
 				
 				stone2.name = "Stone2";
 				stone2.transform.SetParent(other.gameObject.transform.parent);
 				
 				// Destroy with a delay only schedules removal, so the colliders below are still
 				// added and live for 0.5 s.
 				Destroy(stone2, 0.5f);
 
 				var collider1 = stone2.AddComponent<BoxCollider2D>();
 				if(collider1)
 				{
 					collider1.sharedMaterial = stoneColider.sharedMaterial;
 					// Box sizes and offsets are in the clone's local space: 5×8 raised by 4, and
 					// 2.5×8 shifted 2.5 to the right.
 					collider1.size = new Vector2(5, 8);
 					collider1.offset = new Vector2(0, 4);
 				}
 				var collider2 = stone2.AddComponent<BoxCollider2D>();
 				if(collider2)
 				{
 					collider2.sharedMaterial = stoneColider.sharedMaterial;
 					collider2.size = new Vector2(2.5f, 8);
 					collider2.offset = new Vector2(2.5f, 0);
 				}
 			}
 
 
 			return;
		}
 
		TriggerForMineCartToMoveEnd end = other.gameObject.GetComponent<TriggerForMineCartToMoveEnd>();
		// End triggers are ignored during a tapped jump; OnPathMoveEnd also acts only while
		// moving.
		if (end && m_curState != eState.kJumping)
		{
 			// The trigger's forces and spin apply to this one launch, then the defaults come back
 			// and the trigger is deactivated so it fires once.
 			m_pathEndForceOnFlat 			= end.kPathEndForceOnFlat;
 			m_pathEndForceOnUpSlope 		= end.kPathEndForceOnUpSlope;
 			m_pathEndForceOnDownSlope 		= end.kPathEndForceOnDownSlope;
 			m_forwardRotationSpeedOnPathMoveEnd = end.kForwardRotationSpeed;
 			OnPathMoveEnd();
 			m_pathEndForceOnFlat 			= kPathEndForceOnFlat;
 			m_pathEndForceOnUpSlope 		= kPathEndForceOnUpSlope;
 			m_pathEndForceOnDownSlope 		= kPathEndForceOnDownSlope;
 			end.gameObject.SetActive(false);
 			return;
		}
	}

	/// <summary>
	/// Both helpers do nothing when the cart has no room.
	/// </summary>
	private void DisenableAllPaths()
	{
		if(m_roomBase)
		{
			m_roomBase.SetAllPathsEnable(false, false);
		}
	}

	private void DisenableAllCameraClamp()
	{
		if(m_roomBase)
		{
			m_roomBase.SetAllCameraClampEnable(false, false);
		}
	}

	private void CreatePath(MinePath minePath)
	{
		// The vertices are copied, so consuming them never changes the MinePath's own list.
		m_path = new List<Vector3>(minePath.GetPath());

		for (int i = 1; i < m_path.Count; i++)
		{
			// The first vertex at or right of the cart closes the segment under it. Earlier
			// vertices stay in the list, and UpdateMoving pops one per frame, since the cart is
			// already past them.
			if (m_transform.position.x <= m_path[i].x)
			{
				Vector2 p1 = m_path[i - 1];
				Vector2 p2 = m_path[i];
				float x1 = p1.x;
				float y1 = p1.y;
				float x2 = p2.x;
				float y2 = p2.y;
				// Line a·x + b·y + c = 0 through p1 and p2. Example: p1 (0,0) and p2 (4,2) give a
				// = 2, b = -4, c = 0, so at x = 1 the cart snaps to y = 0.5.
				float a = y2 - y1;
				float b = x1 - x2;
				float c = (x2 - x1) * y1 - (y2 - y1) * x1;
				// A vertical segment (b = 0) leaves the position as it is; the snap also sets z to
				// 0.
				if (b != 0)
				{
					float x = m_transform.position.x;
					float y = (-c - a * x) / b;
					m_transform.position = new Vector2(x, y);
				}
				
				UpdateMoveInfo(p1, p2);
				break;
			}
		}
	}

	/// <summary>
	/// Turns a moving cart into a launched, dynamic body and applies the impulse for the current
	/// style; in any other state it does nothing.
	/// </summary>
	private void OnPathMoveEnd()
	{
		if (m_curState == eState.kMoving)
		{
 			GameController.Instance().SetCameraFollow(0.125f, 0f, 0.2f, 0.2f);
			m_curState = eState.kDroping;
			// If exactly one vertex is left, as when an end trigger fires, the launch point is
			// that vertex; otherwise it is the current position.
			if (m_path != null && m_path.Count == 1)
			{
				m_jumpLastPostion = m_path[0];
			}
			else
			{
				m_jumpLastPostion = m_transform.position;
			}
			m_path = null;
			m_collider.enabled = true;
			m_collider.isTrigger = true;
			m_rigidbody.isKinematic = false;
			m_rigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;
			if (m_minePath)
			{
				// The path is deactivated so it cannot catch the cart again.
				m_minePath.gameObject.SetActive(false);
			}
			//发射
			//上坡
			if (m_moveInfo.style == MoveInfo.eStyle.kUpSlope)
			{
				DisenableAllPaths();
				DisenableAllCameraClamp();
				m_rigidbody.AddForce(Vector2.right * m_pathEndForceOnUpSlope.x, ForceMode2D.Impulse);
				m_rigidbody.AddForce(Vector2.up * m_pathEndForceOnUpSlope.y, ForceMode2D.Impulse);
				m_rigidbody.velocity = new Vector2(Mathf.Min(m_curSpeed, m_rigidbody.velocity.x), m_rigidbody.velocity.y);
				m_transform.rotation = Quaternion.identity;
				m_transform.Rotate(0, 0, kJumpRotateAngle);
				m_currentAnimation = string.Empty;
				SetAnimation(kAnimation_Walking, true);
                SetCoverWalkingAnimation(); 
				m_pathMoveEndType = ePathMoveEndType.UP_SLOPE;
				m_character.gameObject.transform.rotation = Quaternion.identity;
 				m_character.gameObject.transform.position = m_transform.position + (Vector3)m_characterOffset;
 				m_character.gameObject.transform.Rotate(0, 0, kJumpRotateAngle);
			}
			//下坡
			else if (m_moveInfo.style == MoveInfo.eStyle.kDownSlope)
			{
				DisenableAllPaths();
				DisenableAllCameraClamp();
				m_pathMoveEndType = ePathMoveEndType.DOWN_SLOPE;
				m_currentAnimation = string.Empty;
				SetAnimation(kAnimation_Walking_Down, true);
                SetCoverWalkingDownAnimation();
				m_rigidbody.AddForce(Vector2.right * m_pathEndForceOnDownSlope.x, ForceMode2D.Impulse);
				m_rigidbody.AddForce(Vector2.up * m_pathEndForceOnDownSlope.y, ForceMode2D.Impulse);
				m_rigidbody.velocity = new Vector2(Mathf.Min(m_curSpeed, m_rigidbody.velocity.x), m_rigidbody.velocity.y);
			}
			//平路
			else if (m_moveInfo.style == MoveInfo.eStyle.kFlat)
			{
				m_pathMoveEndType = ePathMoveEndType.FLAT;
				m_currentAnimation = string.Empty;
				SetAnimation(kAnimation_Walking, true);
                SetCoverWalkingAnimation(); 
				m_rigidbody.AddForce(Vector2.right * m_pathEndForceOnFlat.x, ForceMode2D.Impulse);
				m_rigidbody.AddForce(Vector2.up * m_pathEndForceOnFlat.y, ForceMode2D.Impulse);
				m_rigidbody.velocity = new Vector2(Mathf.Min(m_curSpeed, m_rigidbody.velocity.x), m_rigidbody.velocity.y);
			}
 			m_backWheelVFX.SetActive(false);
 			m_frontWheelVFX.SetActive(false);
 			// Airborne carts draw in FGObjects.
 			UpdateSortingLayerAndOrder();
			
			if (m_asOnRail != null)
			{
				m_asOnRail.Pause();
			}
			
 			AudioManager.Instance().Play(m_soundJump, m_transform);
		}
	}

	// 弹跳
	private void Jump(Vector2 upDirection, Vector2 rightDirection)
	{
 		// A mid-air jump is allowed only after a flat path end with no crash.
 		bool canJump = m_curState == eState.kDroping
 					   && m_pathMoveEndType == ePathMoveEndType.FLAT
 					   && !m_isCrashStone
 					   && !m_isCrashHazard;
 		if (canJump)
 		{
 			int layerMask = 1 << LayerMask.NameToLayer("Floor");
 			// The path under the cart, if any, becomes the one marked unavailable below.
 			hit = Physics2D.Raycast(m_transform.position, -Vector2.up, kMaxJumpDistance, layerMask);
 			if (hit.collider)
			{
				m_minePath = hit.collider.gameObject.GetComponent<MinePath>();
			}
		}

		// A jump while moving is always allowed.
		if (m_curState == eState.kMoving || canJump)
		{
			// A mission event is raised for every accepted jump.
			MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.JumpWithMinecart));

			m_curState = eState.kJumping;
			m_path = null;
			m_collider.enabled = true;
			m_collider.isTrigger = true;
			m_rigidbody.isKinematic = false;
			m_rigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;
			// NONE stops the spin and lets UpdateJumping re-enable this path later.
			m_pathMoveEndType = ePathMoveEndType.NONE;
			if (m_minePath)
			{
				// The cart still overlaps the path it leaves, so the path is blocked until the
				// cart has moved away.
				m_minePath.IsAvailable = false;
			}
			// Velocity is cleared, so the jump height does not depend on earlier motion.
			m_rigidbody.velocity = Vector2.zero;

			// The last segment's style picks the force pair, applied along the given directions.
			if (m_moveInfo.style == MoveInfo.eStyle.kFlat)
			{
				m_rigidbody.AddForce((Vector2)upDirection * kJumpForceOnFlat.y, ForceMode2D.Impulse);
				m_rigidbody.AddForce((Vector2)rightDirection * kJumpForceOnFlat.x, ForceMode2D.Impulse);
			}
			else if (m_moveInfo.style == MoveInfo.eStyle.kUpSlope)
			{
				m_rigidbody.AddForce((Vector2)upDirection * kJumpForceOnUpSlope.y, ForceMode2D.Impulse);
				m_rigidbody.AddForce((Vector2)rightDirection* kJumpForceOnUpSlope.x, ForceMode2D.Impulse);
			}
			else if (m_moveInfo.style == MoveInfo.eStyle.kDownSlope)
			{
				m_rigidbody.AddForce((Vector2)upDirection * kJumpForceOnDownSlope.y, ForceMode2D.Impulse);
				m_rigidbody.AddForce((Vector2)rightDirection * kJumpForceOnDownSlope.x, ForceMode2D.Impulse);
			}

			m_transform.rotation = Quaternion.identity;
			m_transform.Rotate(0, 0, kJumpRotateAngle);
			m_currentAnimation = string.Empty;
			SetAnimation(kAnimation_Walking, true);
            SetCoverWalkingAnimation(); 
			
			if (m_skeletonRenderer)
			{
 				m_skeletonRenderer.sortingLayerName = "PlayerBack";
 				m_skeletonRenderer.sortingOrder = 100;
 			}
 
 			m_jumpLastPostion = m_transform.position;
			m_backWheelVFX.SetActive(false);
			m_frontWheelVFX.SetActive(false);
 			m_character.gameObject.transform.rotation = Quaternion.identity;
 			m_character.gameObject.transform.position = m_transform.position + (Vector3)m_characterOffset;
 			m_character.gameObject.transform.Rotate(0, 0, kJumpRotateAngle);
			m_character.SetAnimation("death", true);

			if (m_asOnRail != null)
			{
				m_asOnRail.Pause();
			}
			
			AudioManager.Instance().Play(m_soundJump, m_transform);
		}
	}

 		/// <summary>
 		/// 点击弹跳
 		/// </summary>
 	public void Jump()
	{
		// The tap jump always uses world up and right, whatever the slope.
		Jump(Vector2.up, Vector2.right);
	}

	/// <summary>
	/// 矿车崩溃
	/// </summary>
	/// <param name="hazard">Hazard.</param>
 	public void CrashMineCart(Transform hazard)
	{
		// StopMove clears the path and resets the visuals first; the state is then overridden to
		// dropping.
		StopMove();
		m_isCrashHazard = true;
		m_curState = eState.kDroping;
 		// With its collider off the cart stops colliding, and the hazard flag keeps UpdateJumping
 		// from turning the collider back on.
 		m_collider.enabled = false;
 		m_collider.isTrigger = true;
		m_rigidbody.isKinematic = false;
		m_rigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;
 		// Impulse along the last segment direction; a flat rightward segment with x force 220
 		// gives 220 to the right.
 		m_rigidbody.AddForce(m_moveInfo.direction * kJumpForceOnFlat.x, ForceMode2D.Impulse);
 		m_shadowNormal.SetActive(false);
 		m_shadowOnDownSlope.SetActive(false);
 		m_backWheelVFX.SetActive(false);
 		m_frontWheelVFX.SetActive(false);

		if (m_character)
		{
			// The character is unparented, made dynamic with gravity 2 and thrown out.
			m_character.gameObject.transform.SetParent(null);
			m_character.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
			m_character.gameObject.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
			m_character.SetGravityScale(2);
			m_character.SetState(CharacterBase.eCharacterState.STATE_IDLE);
			m_character.SetAnimation("death", true);
			m_character.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.up * kCharacterCrashOutForce.y, ForceMode2D.Impulse);
			m_character.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * kCharacterCrashOutForce.x, ForceMode2D.Impulse);
		}
 		UpdateSortingLayerAndOrder();
 		// The crash effect spawns midway between the cart and the hazard.
 		Helper.LoadVFX(kPrefabCrashVFX, (m_transform.position + hazard.position) / 2, false);
 		AudioManager.Instance().Play(m_soundCrash, m_transform);

 		GameController.Instance().SetCameraFollow(0.125f, 0f, 0.2f, 0.2f);
	}

	/// <summary>
	/// 矿车在岩浆中崩溃（落入）
	/// </summary>
	public void CrashLava()
	{
		StopMove();
		// In kSinking, Update only keeps the camera settings; rotation is frozen while the cart
		// sinks.
		m_curState = eState.kSinking;
 		m_shadowNormal.SetActive(false);
 		m_shadowOnDownSlope.SetActive(false);
		m_collider.isTrigger = true;
		m_rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
 
 		RevertSortingLayerAndOrder();
 		AudioManager.Instance().Play(m_soundDropingInLava, m_transform);
	}

	/// <summary>
	/// 停止移动
	/// </summary>
	public void StopMove()
	{
		m_curState = eState.kIdle;
		m_path = null;
		m_backWheelVFX.SetActive(false);
		m_frontWheelVFX.SetActive(false);
		m_shadowNormal.SetActive(true);
		m_shadowOnDownSlope.SetActive(false);
		SetAnimation(kAnimation_Idle, true);
 		// The cover is hidden and reset to the first frame of its walking animation, frozen at
 		// timeScale 0.
 		m_coverSkeletonAnimation.gameObject.SetActive(false);
 		m_currentCoverAnimation = string.Empty;
 		SetCoverAnimation(kCoverAnimation_Walking, true, 0);
		
		if (m_asOnRail)
		{
			m_asOnRail.Pause();
			// The sound object is destroyed rather than paused, so the next path entry creates a
			// new one.
			Destroy(m_asOnRail.gameObject);
			m_asOnRail = null;
		}

		if(m_vfxControl)
		{
			m_vfxControl.PlayDetachVfx();
		}
	}
 
 	private void SetCoverWalkingAnimation()
 	{
 		// Activating the cover and clearing its name always restarts the walking animation at
 		// normal speed.
 		m_coverSkeletonAnimation.gameObject.SetActive(true);
 		m_coverSkeletonAnimation.transform.localPosition = Vector3.zero;
 		m_currentCoverAnimation = string.Empty;
 		SetCoverAnimation(kCoverAnimation_Walking, true);
 	}
 	
 	private void SetCoverWalkingDownAnimation()
 	{
 		m_coverSkeletonAnimation.gameObject.SetActive(true);
 		m_coverSkeletonAnimation.transform.localPosition = Vector3.zero;
 		m_currentCoverAnimation = string.Empty;
 		SetCoverAnimation(kCoverAnimation_Walking_Down, true);
 	}

 	private void UpdateSortingLayerAndOrder()
 	{
 		// Airborne and crashed carts draw in FGObjects; moving and sinking carts use Player.
 		SetSortingLayerAndOrder("FGObjects", 1000);
 	}
 
 	private void RevertSortingLayerAndOrder()
 	{
		SetSortingLayerAndOrder("Player", 1000);
	}
	
	/// <summary>
	/// Orders stack upward: the cart gets the order given, the character one above and the cover
	/// one above the character, for example 1000, 1001, 1002. Nothing changes without a cart
	/// renderer, and only the cart changes without a character.
	/// </summary>
	private void SetSortingLayerAndOrder(string sortingLayerName, int sortingOrder)
	{
		if (m_skeletonRenderer)
		{
 			m_skeletonRenderer.sortingLayerName = sortingLayerName;
 			m_skeletonRenderer.sortingOrder = sortingOrder;
 			
 			if (m_character)
			{
 				Renderer characterRenderer = m_character.GetComponent<SkeletonAnimation>().GetComponent<Renderer>();
 				if(characterRenderer)
 				{
 					characterRenderer.sortingLayerName = m_skeletonRenderer.sortingLayerName;
 					characterRenderer.sortingOrder = m_skeletonRenderer.sortingOrder + 1;
 					
 					if(m_coverSkeletonAnimation)
 					{
 						Renderer coverRenderer = m_coverSkeletonAnimation.GetComponent<Renderer>();
 						if(coverRenderer)
 						{
 							coverRenderer.sortingLayerName = characterRenderer.sortingLayerName;
 							coverRenderer.sortingOrder = characterRenderer.sortingOrder + 1;
 						}
 					}
 				}
 			}
		}
	}

	private void OnDestroy()
	{
		// Shadows live under the cart's parent after Start, so they would outlive the cart without
		// this.
		if (m_shadowNormal)
		{
			Destroy(m_shadowNormal);
		}
		m_shadowNormal = null;

		if (m_shadowOnDownSlope)
		{
			Destroy(m_shadowOnDownSlope);
		}
		m_shadowOnDownSlope = null;
	}

	public void Reset()
	{
		// Only the reference is dropped; the character object itself is not touched.
		m_character 						= null;
		m_minePath 							= null;
		m_curState 							= eState.kIdle;
		// Trigger and kinematic again, matching the state a character can board.
		m_collider.enabled 					= true;
		m_collider.isTrigger 				= true;
		m_rigidbody.isKinematic 			= true;
		m_rigidbody.velocity 				= Vector2.zero;
		m_rigidbody.constraints 			= RigidbodyConstraints2D.None;
		m_transform.rotation 				= Quaternion.identity;
		m_rigidbody.mass 					= m_initMass;
		m_rigidbody.gravityScale 			= m_initGravityScale;
		// Only the layer is reset; the sorting order keeps its last value.
		m_skeletonRenderer.sortingLayerName = "PlayerBack";
 		m_coverSkeletonAnimation.gameObject.SetActive(true);
 		m_currentCoverAnimation 			= string.Empty;
 		SetCoverAnimation(kCoverAnimation_Walking, true, 0);
 
 		m_isCrashStone 						= false;
 		m_isCrashHazard 					= false;
		
		if (m_asOnRail)
		{
			Destroy(m_asOnRail.gameObject);
		}
	}
} // class MineCart
