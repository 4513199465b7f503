/*
 * Enemy on a zipline that tints its skeleton and, once its hook is moving, detaches to another
 * lane when the player's character comes within m_distanceUntilSwitchLane on x. Init must supply
 * the hook, which is given the up or down direction and shows its indicator before the switch. The
 * switch happens at most once.
 */
using UnityEngine;
using Spine.Unity;

public class ZiplineEnemySwitchLane : MonoBehaviour
{
	[SerializeField]
	Color m_color;

	[SerializeField]
	private Spine.Unity.SkeletonAnimation m_skelAnim;

	[SerializeField]
	private bool m_isGoingDownOnSwitch;
	public bool IsGoingDownOnSwitch {
		get { return m_isGoingDownOnSwitch; }
	}

	[SerializeField]
	private float m_distanceUntilSwitchLane = 5f;

	[SerializeField]
	private AudioSource m_soundChangeDirection;

	private ZiplineHook m_ziplineHook;

	private bool m_hasSwitchedLane;

	public void Init(ZiplineHook givenZiplineHook)
	{
		m_ziplineHook = givenZiplineHook;
		m_ziplineHook.SetIsGoingDownOnDetach(IsGoingDownOnSwitch);
		m_ziplineHook.ShowDirectionIndicator();
	}

	void Awake()
	{
		m_skelAnim.skeleton.SetColor(m_color);
		m_hasSwitchedLane = false;
	}

	void FixedUpdate()
	{
		// Do not try to switch lanes if before activation!
		if(!m_hasSwitchedLane && m_ziplineHook && m_ziplineHook.IsMoving) {             
			CharacterBase character = GameController.Instance().GetCharacter();
			if(character) {
				// Try switching lanes...
				if(transform.position.x - character.gameObject.transform.position.x <= m_distanceUntilSwitchLane) {
					SwitchLane();
				}
			}
		}
	}

	private void SwitchLane()
	{
		m_ziplineHook.GetLastZipline().DetachHook(m_ziplineHook, this.gameObject, m_isGoingDownOnSwitch);
		m_soundChangeDirection.Play();
		// The flag keeps FixedUpdate from detaching again.
		m_hasSwitchedLane = true;
	}
}
