/*
 * Driven by a FlyPainting controller. PlayOut starts the out-of-wall animation, and
 * CapturedCharacter swaps the down part for the up part. As a trigger callee, it asks the
 * controller to stop its cycle when a RoomObjectA-tagged object arrives.
 */
using UnityEngine;

public class Painting : MonoBehaviour, TriggerCallee 
{
	private const string ANI_NAME_OUT_FORM_WALL = "PaintingOut";
	private FlyPainting m_controller;

	[SerializeField]
	private Animator m_animator;
	private bool m_isOutOffWall;

	[SerializeField]
	private Transform m_up;

	[SerializeField]
	private Transform m_down;

	public FlyPainting Controller {
		set { m_controller = value;}
	}

	/// <summary>
	/// True only after PlayOut has been called and the layer-0 animator state is no longer
	/// PaintingOut. With no animator it stays false.
	/// </summary>
	public bool IsOutOffWall
	{ 
		get 
		{
			if (m_isOutOffWall && m_animator) {
				if (m_animator.GetCurrentAnimatorStateInfo (0).IsName (ANI_NAME_OUT_FORM_WALL) == false) {
					return true;
				}
			}

			return false;
		}
	}

	public void PlayOut()
	{
		m_isOutOffWall = true;
		if (m_animator) {
			m_animator.Play (ANI_NAME_OUT_FORM_WALL);
		}
	}

	public void ArtOut()
	{
	}

	public void CapturedCharacter()
	{		
		if (m_down) {
			m_down.gameObject.SetActive (false);
		}
		if (m_up) {
			m_up.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// 已經碰到ＲoomObjectA時
	/// </summary>
	/// <param name="gObject">G object.</param>
	public void TriggerToDo(GameObject gObject)
	{
		if (gObject == null) {
			return;
		}
		if (gObject.CompareTag ("RoomObjectA")) {
			if (m_controller) {
				m_controller.WillStopCycle ();
			}
		}
	}
}
