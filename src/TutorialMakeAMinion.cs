/*
 * On each enable, positions the new-character play button and hides the listed objects according
 * to the make-a-minion tutorial flag.
 */
using UnityEngine;

public class TutorialMakeAMinion : MonoBehaviour
{
    #region Member Variables

    [SerializeField]
    GameObject[] m_hiddenGameObjects;
    [SerializeField]
    Transform m_buttonPlayNewCharacter;
    [SerializeField]
    float m_buttonPlayInitPositionX = 150.0f;

    #endregion

    #region Unity Methods

    void OnEnable() {
        CheckTutorial();
    }

    #endregion

    #region Check Tutorial

    void CheckTutorial() {
        var isMakeMinion = TutorialManager.IsMakeMinion;

        if(m_buttonPlayNewCharacter) {
            var position = (Vector2)m_buttonPlayNewCharacter.localPosition;
            // Only x changes here; z becomes 0 when the Vector2 is assigned back.
            position.x = isMakeMinion ? m_buttonPlayInitPositionX : 0.0f;
            m_buttonPlayNewCharacter.localPosition = position;
        }

        // These objects are only hidden here, never reactivated, and only when the flag is false.
        if(!isMakeMinion) {
            foreach(var gObject in m_hiddenGameObjects) {
                if(gObject)
                    gObject.SetActive(isMakeMinion);
            }
        }
    }

    #endregion
}
