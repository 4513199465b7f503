/*
 * Drives the free-revive UI. On enable it subtracts the used count in user data from the allowed
 * count in misc data, then shows either the free button with a remaining/maximum label or the
 * cooldown button. MinusOnce spends one free revive and revives through the main room, and
 * visibility is forced off whenever the main room says the character is not staying.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeReviveCharacter : MonoBehaviour
{
	[SerializeField]
	private Button m_free, m_cooldown;
	[SerializeField]
	private Text m_label;

	MainRoom m_mainRoom;

	public MainRoom MainRoom {
		get {
			if (m_mainRoom == null) {
				m_mainRoom = SingletonBehaviour<RoomLoader>.Instance ().GetMainRoom ();
			}
			return m_mainRoom;
		}
	}
	public bool Active { 
		
		get { return gameObject.activeInHierarchy; }
		set { 
			bool isStay = MainRoom.IsStayHere;
			if (isStay) {

				if (gameObject.activeSelf != value) {
					gameObject.SetActive (value);
				}
			} else
			if (gameObject.activeSelf) {
				gameObject.SetActive (false);
			}

		}
	}

	void OnEnable ()
	{
		Refresh ();
	}

	void Refresh ()
	{
		UserData data = Singleton<UserData>.Instance ();
		if (data == null)
			return;
		GameManager gameMgr = Singleton<GameManager>.Instance ();
		if (gameMgr == null) {
			return;
		}
		Global glob = gameMgr.GetGlobalComponent ();
		if (glob == null)
			return;
		int rest, showMax, realMax;
		// TryParse leaves zero on unparseable data, so with no valid maximum rest is never
		// positive and only the cooldown button shows.
		int.TryParse (Global.GetMiscData ("FreeReviveTimes"), out realMax);
		int.TryParse (Global.GetMiscData ("FreeReviveTimesShow"), out showMax);
		rest = realMax - data.FreeReviveUsed;
		bool restIsPositive = rest > 0;
		if (m_free) {

			m_free.gameObject.SetActive (restIsPositive);
		}
		if (m_label) {
			if (restIsPositive) {

				// With realMax 3, showMax 2 and 1 used, rest is 2 and the label reads 2/3; with
				// none used, rest 3 exceeds showMax and the label is blank.
				if (rest <= showMax) {
					m_label.text = string.Format ("{0}/{1}", rest, realMax);
				} else {
					m_label.text = string.Empty;

				}
			}
		}
		if (m_cooldown) {
			m_cooldown.gameObject.SetActive (!restIsPositive);
		}
	}

	public void MinusOnce ()
	{
		UserData data = Singleton<UserData>.Instance ();
		if (data != null) {
			data.FreeReviveUsed++;

		}


		if (MainRoom != null) {
			MainRoom.Revive (true);
		}
	}

	public void ShowAdsToRevive ()
	{
		if (MainRoom != null) {
			MainRoom.WakeupCharacterFree ();
		}
	}

}
