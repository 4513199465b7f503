/*
 * When the player enters the trigger, a wings object is attached to the character as a fly
 * behavior and the character flaps. On enable, it loads the horse or regular wing prefab from
 * Resources and keeps an inactive copy under this object. On entry, it also starts the character's
 * SkillRepelSlime when the active room ID is 4. If the flap puts the character into the flapping
 * state, it shows the room's teacher and hides the letterbox.
 */
using UnityEngine;
using Characters;

public class TriggerToFly : MonoBehaviour
{
    private GameObject m_prefab;
    [SerializeField] private FlyWithWings m_wings;
    [SerializeField] private bool m_isHorseFly = false;

    /// <summary>
    /// Static, so CanFly is shared by every instance and by any reader of the property.
    /// </summary>
    static bool m_canFly = true;
    public static bool CanFly { get{ return m_canFly; } set{ m_canFly = value; } }

    private void OnEnable()
    {
        if (m_isHorseFly == true)
        {
            if (m_prefab == null)
            {
                m_prefab = Resources.Load ("SceneObjects/Equipment/HorseWings") as GameObject;
            }
        } else {
            if (m_prefab == null)
            {
                m_prefab = Resources.Load ("SceneObjects/Equipment/FlyWings") as GameObject;
            }
        }
        
        if (m_prefab != null)
        {
            // Each enable instantiates a new copy and overwrites m_wings, including any serialized
            // reference.
            m_wings = Instantiate(m_prefab).GetComponent<FlyWithWings>();
        }
        if (m_wings != null)
        {
            m_wings.name = "Equip_wings";
            m_wings.transform.SetParent(transform);
            // The copy stays inactive until a player enters.
            m_wings.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log(">>>>>>>>>>>>>> Create m_wings Error!!!");
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
			// Sets the shared flag for every reader.
			CanFly = true;
			CharacterBase ci = collider.gameObject.GetComponentInParent<CharacterBase>();
            if (ci)
            {
                if (m_wings)
                {
                    m_wings.gameObject.SetActive(true);
                    m_wings.Setup(ci.transform);
                    ci.AddFlyBehavior(m_wings);
                } else
                {
                    Debug.LogError(">>>>>>>>>> Can't Find Wings !!!");
                    // Without wings, the slime activation, the flap and the teacher step are all
                    // skipped.
                    return;
                }

                SkillRepelSlime slime = ci.GetComponentInChildren<SkillRepelSlime>();
                if (slime != null)
                {
                    if (SingletonBehaviour<GameController>.Instance().GetActiveRoom().GetRoomID() == 4)
                    {
                        slime.StartActive();
                    }
                }
                
                ci.Flap();
                
				// The teacher is shown and the letterbox hidden only if Flap actually left the
				// character in the flapping state.
				if ( ci.GetState() == CharacterBase.eCharacterState.STATE_FLAPPING) {
					RoomBase curRoom = SingletonBehaviour<GameController>.Instance().GetActiveRoom() as RoomBase;
					if (curRoom) {
						curRoom.ShowTeacher();
                        SingletonBehaviour<UIManager>.Instance().InfoUI().HideLetterBox();
                    }
				}
            }
        }
    }
}
