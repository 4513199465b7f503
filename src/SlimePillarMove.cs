/*
 * At Init, when both the base's m_up and m_down objects are active, randomly hides either the top
 * or the bottom object with even odds.
 */
using UnityEngine;

public class SlimePillarMove : SlimePillar {

    [SerializeField]
    GameObject m_topObject;

    [SerializeField]
    GameObject m_bottomObject;

    public override void Init()
    {
        //Determine Up or Down
        if ((m_up.gameObject.activeSelf) && (m_down.gameObject.activeSelf))
        {
            // The integer maximum is exclusive, so the result is 0 or 1.
            if (Random.Range(0, 2) == 0)
            {
                m_topObject.SetActive(false);
            }
            else
            {
                m_bottomObject.SetActive(false);
            }
        }
    }
}
