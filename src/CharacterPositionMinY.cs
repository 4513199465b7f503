/*
 * Acts as a floor for the game's character. While it is switched on through IsActive, each frame
 * raises the character's world y to this object's y whenever the character is lower. Reset moves
 * the object back to its start position and switches it off.
 */
using UnityEngine;

public class CharacterPositionMinY : MonoBehaviour, Resettable {

    private CharacterBase m_character;
    
    private bool m_isActive;
    
    private Vector3 m_initLocalPos;
    
    public bool IsActive {
        set { m_isActive = value; }
    }

    public void Reset() {
        transform.localPosition = m_initLocalPos;
        m_isActive = false;
    }

    void Start() {
        m_initLocalPos = transform.localPosition;
    }

    void Update() {
        if (!m_isActive) {
            return;
        }

        // The character is fetched lazily and retried every frame until GameController returns
        // one.
        if (m_character == null) {
            m_character = GameController.Instance().GetCharacter();
        }

        if (m_character) {
            // Because this is a Vector2, the position written back has its z set to 0.
            Vector2 charPos = m_character.transform.position;
            if (charPos.y < transform.position.y) {
                charPos.y = transform.position.y;

                m_character.transform.position = charPos;
            }
        }
    }
}
