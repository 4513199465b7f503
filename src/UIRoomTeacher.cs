/*
 * Shows a looping Spine finger animation as an input hint and removes it once the player has
 * interacted enough. Show creates the finger under m_fingerInstanceParent, and BeginClick and
 * BeginHold act only while that finger exists. m_paramToStopTeach is read two ways: as a click
 * count in BeginClick, and as a hold duration in seconds in EndHold, measured from the time stored
 * by the last BeginClick or BeginHold.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class UIRoomTeacher : MonoBehaviour
{
	const string FUN_NAME_TEACH_END = "EndTeach";

	enum TeachType
	{
		INVALID = 0,
		CLICK = 1,
		HOLD,
	};

	TeachType				m_type;

	UnityEngine.UI.Graphic[]  m_needfadeNodes;

	[SerializeField]
	private float				m_timeFadeIn = 0f;
	[SerializeField]
	private float				m_timeFadeOut = 0f;
	private bool				m_isHidden;
	private float				m_timeLastTouch = 0f;

	private const float			TIME_NEED_HOLD_S = 0.3f;		// ロング押しのために必要な時間
	private const float			TIME_NEED_CLICK_S = 0.5f;		// クリックのために必要な時間

	bool									m_isTeaching;
	[SerializeField] private GameObject		m_fingerPrefab				= null;
	[SerializeField] private GameObject		m_fingerInstanceParent		= null;
	private GameObject						m_fingerInstance			= null;
	[SerializeField] private string			m_animName					= null;
	[SerializeField] private float			m_paramToStopTeach			= 0f;					// n 秒間 操作しなければ、説明を中断する（０なら説明を実行しない） / n 回クリックしたら説明を中断する

	int										m_numClicks					= 0;

	void Awake()
	{
	}

	void OnEnable()
	{
		// The count restarts on every enable, so a re-enabled hint needs the full number of clicks
		// again.
		m_numClicks = 0;
	}

	public void BeginHold()
	{
		if (m_fingerInstance == null)
		{
			return;
		}

		m_type = TeachType.HOLD;
		// Holds add to m_numClicks as well, but only BeginClick compares that count against the
		// limit.
		m_numClicks++;
		m_timeLastTouch = Time.time;
	}

	/// <summary>
	/// 離された
	/// </summary>
	public void EndHold()
	{
		// 長押し判定
		if (Time.time - m_timeLastTouch >= m_paramToStopTeach)
		{
			// With m_paramToStopTeach at 2, a press at 10.0 s released at 12.1 s ends the hint;
			// EndTeach itself copes with a missing finger.
			EndTeach();
		}
	}

	public void BeginClick()
	{
		if (m_fingerInstance == null)
		{
			return;
		}

		m_type = TeachType.CLICK;
		m_timeLastTouch = Time.time;
		m_numClicks++;

		// n 回クリックしたら説明を中断する
		if (m_numClicks >= m_paramToStopTeach)
		{
			// With m_paramToStopTeach at 3, the third press since enable ends the hint, counting
			// any holds among those presses.
			EndTeach();
		}
	}

	public void EndTeach()
	{
		if (m_fingerInstance != null)
		{
			// Only the finger is destroyed; unlike Reset, m_isTeaching keeps its value.
			Destroy(m_fingerInstance);
		}
	}

	public void Reset()
	{
		if (m_fingerInstance != null)
		{
			Destroy(m_fingerInstance);
		}

		m_isTeaching = false;
	}

	public void Show()
	{
		if (m_paramToStopTeach == 0f)
		{
			return;
		}

		if (m_fingerPrefab != null)
		{
			// m_fingerInstance holds a single reference, so Show is meant to follow Reset or
			// EndTeach; a second call replaces the reference without destroying the earlier
			// finger.
			m_fingerInstance = Instantiate(m_fingerPrefab) as GameObject;
			m_fingerInstance.transform.parent = m_fingerInstanceParent.transform;
			m_fingerInstance.transform.localPosition = Vector3.zero;

			var skelton = m_fingerInstance.GetComponentInChildren<SkeletonAnimation>();
			// The name is checked here so that an unknown m_animName removes the finger instead of
			// being passed to SetAnimation.
			var anim	= skelton.state.Data.skeletonData.FindAnimation(m_animName);
			if (anim == null)
			{
				Destroy(m_fingerInstance);
				return;
			}

			// Plays on track 0 and loops until the finger is destroyed.
			skelton.state.SetAnimation(0, m_animName, true);
		}
	}

	void Hidden()
	{
	}

	
}
