/*
 * Spawns a vacuum equipment object each time this component is enabled and hands it to a player
 * who touches the trigger. OnEnable destroys any earlier instance, loads the prefab once through
 * the resource manager and caches it, then makes a hidden child copy. OnTriggerEnter2D later calls
 * Attach, which names the copy, shows or hides it and initialises it on the character.
 */
using UnityEngine;

public class AttachVacuum : MonoBehaviour {
	private GameObject m_prefab;
	[SerializeField]
	private Vacuum m_vacuum;

	/// <summary>
	/// Destroying the old instance first keeps repeated enables from piling up vacuums under this
	/// object.
	/// </summary>
	void OnEnable () {
		if (m_vacuum != null) {
			Destroy (m_vacuum.gameObject);
		}

		if (m_prefab == null) {
			m_prefab = SingletonBehaviour<ResourceManager>.Instance ().Load ("SceneObjects/Equipment/", "Vacuum") as GameObject;
		}

		if (m_prefab != null) {
			m_vacuum = (Instantiate (m_prefab) as GameObject).GetComponent<Vacuum> ();
		}

		if (m_vacuum != null) {
			m_vacuum.transform.SetParent (transform);
			m_vacuum.gameObject.SetActive (false);
		} else {
			Debug.Log (">>>>>>>>>>>>>> Create m_vacuum Error!!!");
		}
	}

	/// <summary>
	/// With no vacuum, it logs an error and pauses the editor through Debug.Break instead of
	/// attaching.
	/// </summary>
	private void Attach (Transform parent, bool isVisible = true)
	{
		if (m_vacuum != null) {
			m_vacuum.name = "Equip_vacuum";
			m_vacuum.gameObject.SetActive (isVisible);
			m_vacuum.Init (parent);
		} else {
			Debug.LogError ("not find the vacuum prefab");
			Debug.Break ();
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.gameObject.CompareTag ("Player")) {
			var godMode = other.gameObject.GetComponentInParent<SkillGodMode>();
			// Players in god mode are skipped, and a missing SkillGodMode counts as not god.
			if (godMode == null || (godMode != null && !godMode.IsGod)) {
				CharacterBase character = other.gameObject.GetComponentInParent<CharacterBase> ();

				// For character 128, an active repel-ghost skill makes the vacuum attach hidden;
				// in room 9 the skill is started first, before that check.
				if (character.GetCharacterID () == 128) {
					var m_hunFungRepalGhost = character.GetComponentInChildren<SkillRepelGhost>();
					if (m_hunFungRepalGhost != null && SingletonBehaviour<GameController>.Instance().GetActiveRoom().GetRoomID() == 9)
					{
						m_hunFungRepalGhost.StartActive();
					}
					
					if (m_hunFungRepalGhost != null && m_hunFungRepalGhost.m_startActive) {
						Attach(character.transform, false);
					}
					else {
						Attach(character.transform, true);
					}
				} else {
					Attach(character.transform, true);
				}
			}
		}
	}
}
