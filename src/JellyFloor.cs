/*
 * When killed by a non-null killer, it hides the character's shadow, sets a target at the
 * character's x and this floor's y plus m_offsetDeathPosY, and zooms the main camera there. While
 * a killer is stored and the character is dead, Update eases the character toward that target.
 * Reset clears the killer, which stops the easing.
 */
using UnityEngine;

public class JellyFloor : MonoBehaviour , Resettable
{
    Killer m_killer;

    [SerializeField]
    private float m_offsetDeathPosY = 0;

    private Vector2 m_targetPos;
    
    [SerializeField]
    private float m_speedMovingDeath = 0.05f;

    public void Reset()
    {
        m_killer = null;
    }

    private void KilledTheCharacter(Killer killer)
    {
        if (killer != null)
        {
            m_killer = killer;
            CharacterBase ch = SingletonBehaviour<GameController>.Instance().GetCharacter();
            if(ch != null)
            {
                ch.ShowShadow(false);

                m_targetPos.x = ch.transform.position.x;
                m_targetPos.y = transform.position.y + m_offsetDeathPosY;

                CameraZoom camera = Camera.main.GetComponent<CameraZoom>();
                if (camera)
                {
                    camera.ZoomIn(m_targetPos);
                }
            }
        }
    }

    private void Update()
    {
        if (m_killer)
        {
            CharacterBase ch = SingletonBehaviour<GameController>.Instance().GetCharacter();
            if(ch && ch.IsDead())
            {
                //Moving 
                Vector2 pos = ch.transform.position;
                // Lerp uses a fixed fraction per frame, not scaled by time. A value of 0.05 closes
                // 5% of the remaining gap each frame, so the movement slows as it nears the target
                // and depends on frame rate.
                float outX = Mathf.Lerp(pos.x, m_targetPos.x, m_speedMovingDeath);
                float outY = Mathf.Lerp(pos.y, m_targetPos.y, m_speedMovingDeath);               
                ch.transform.position = new Vector2(outX, outY);
            }            
        }
    }
}
