/*
 * Moves the object rightward each unpaused frame at the character's initial speed times
 * m_speedRatio, but only after StartMoving is called. Every enable stops it and puts it back at
 * the local position it had at Awake, so it then waits for another StartMoving call.
 */
using UnityEngine;

// 跟着角色跑的怪 (transition room treadmill): once started, it runs right at the character's base
// speed times m_speedRatio.
public class MoveBaseCharacter : MonoBehaviour
{
    [SerializeField]
    private float m_speedRatio = 1f;

    private bool m_isMoving = false;
    private Vector3 m_initPosition;

    void Awake()
    {
        m_initPosition = transform.localPosition;
    }

    void OnEnable()
    {
        m_isMoving = false;
        transform.localPosition = m_initPosition;
    }

    public void StartMoving()
    {
        m_isMoving = true;
    }

    void Update()
    {
        if (!m_isMoving || Helper.IsGamePaused())
        {
            return;
        }
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character == null)
        {
            return;
        }
        // The step scales with deltaTime, so the speed holds whatever the frame rate; it moves in
        // world space, while the reset restores the local position.
        transform.position += Vector3.right * character.m_InitSpeed * m_speedRatio * Time.deltaTime;
    }
}
