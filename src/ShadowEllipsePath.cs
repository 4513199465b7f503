/*
 * Leaves a trail of shadow objects along an elliptical ActionCycleZ path; SetPath must come before
 * BeginRun. Each time the path's angle moves another quarter pi from where the run began, the next
 * shadow is placed on the ellipse and shown. Once all shadows are out, further steps hide them in
 * the same order, and the run ends when the counter reaches twice the shadow count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowEllipsePath : MonoBehaviour
{
	//設定顯示1次
	private bool m_firstShowStay;
	private float m_radianInterval = Mathf.PI * 0.25f;
	private ActionCycleZ m_path;
	private int m_indexCounter;
	private float m_radianOriginal;
	private bool m_begin;
	private bool m_showShadow;


	[SerializeField]
	private List<GameObject> m_shadows = new List<GameObject>();

	//==================
	//EulerAnglesSpeed
	public void SetEulerAnglesSpeed(Vector3 speed)
	{
		for (int i = 0; i < m_shadows.Count; i++) {
			ActionRotation action = m_shadows [i].GetComponent<ActionRotation> ();
			if (action) {
				action.EulerAnglesSpeed = speed;
			}
		}
	}

	/// <summary>
	/// 開始跑影子
	/// </summary>
	public void BeginRun()
	{		
		// With no shadows the run never starts, which also keeps the modulo in ShowAShadow from
		// dividing by zero.
		if (m_shadows.Count == 0) {
			return;
		}
		m_begin = true;
		m_showShadow = true;
		m_radianOriginal = m_path.RadianCurrent;
		m_indexCounter = 0;
	}

	/// <summary>
	/// 動畫是否結束
	/// </summary>
	/// <returns><c>true</c>, if over was ised, <c>false</c> otherwise.</returns>
	public bool IsOver()
	{
		// Also true before BeginRun is ever called.
		return !m_begin;
	}

	public void SetPath(ActionCycleZ path)
	{
		m_path = path;
	}

	public void Init()
	{
		for (int i = 0; i < m_shadows.Count; i++) {
			m_shadows [i].SetActive (false);
		}
	}

	void Update ()
	{
		if (m_path && m_begin) {
			UpdateShadow ();
		}
	}

	private void UpdateShadow()
	{
		float interval = m_radianInterval * m_indexCounter;
		float deltaRadian = Mathf.Abs(m_path.RadianCurrent - m_radianOriginal);
		if (deltaRadian >= interval) {
			ShowAShadow ();
			// The recursion lets several shadows catch up in one frame when the path moved more
			// than one step since the last Update.
			UpdateShadow ();
		}
	}

	//ShowAShadow
	private void ShowAShadow()
	{		
		// With 4 shadows, steps 0 to 3 show, steps 4 to 7 hide, and step 8 hides shadow 0 again
		// and ends the run, which is after 2 pi of travel.
		if (m_indexCounter == m_shadows.Count * 2) {
			m_begin = false;
		}

		int index = m_indexCounter % m_shadows.Count;
		m_shadows [index].SetActive (m_showShadow);
		if (m_showShadow) {
			// The sign of SpeedEuler sets which way around the ellipse later shadows fan out; the
			// ellipse radii come from the path's Radius.
			float radian = m_path.RadianInit + m_radianOriginal + (index * m_radianInterval * (m_path.SpeedEuler > 0f ? 1f : -1f));
			m_shadows [index].transform.localPosition = new Vector2 (m_path.Radius.x * Mathf.Cos (radian), m_path.Radius.y * Mathf.Sin (radian));
		}
		m_indexCounter++;

		//輪播完畢
		if (m_indexCounter == m_shadows.Count) {
			//設定顯示1次
			if (m_firstShowStay) {
				m_indexCounter++;
			}
			m_showShadow = false;
		}
	}


}
