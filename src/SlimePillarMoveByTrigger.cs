/*
 * Moves a slime pillar once, vertically by a random distance, when the player enters its trigger,
 * and plays a surprised animation on both eyes. OnTriggerEnter2D picks the destination and Update
 * moves toward it at a fixed speed, updating the water-surface effect as it goes. Reaching the
 * destination clears it and sets hasMoved, which stops further movement until Reset.
 */
using UnityEngine;

public class SlimePillarMoveByTrigger : SlimePillar
{
    [SerializeField]
    private GameObject m_topEye;

    [SerializeField]
    private GameObject m_bottomEye;

    [SerializeField]
    private float m_minMoveRange = 2f;

    [SerializeField]
    private float m_maxMoveRange = 3f;

    private Vector3 m_moveDest;

    private const float MOVE_SPEED = 3f;

    /// <summary>
    /// Set once the destination is reached; while true, Update ignores any new destination until
    /// Reset clears it.
    /// </summary>
    private bool hasMoved;

    public override void Reset()
    {
        base.Reset();

        hasMoved = false;
        m_moveDest = Vector3.zero;
    }


	// Update is called once per frame
	protected override void Update () {
        base.Update();

        // Vector3.zero stands for "no pending destination", so Reset and arrival both clear the
        // move by setting it.
        if (m_moveDest != Vector3.zero && !hasMoved)
        {
            // MOVE_SPEED is in units per second: a 2.5 unit move takes about 0.83 seconds.
            Vector3 newPosition = Vector3.MoveTowards(transform.position, m_moveDest, Time.deltaTime * MOVE_SPEED);

            transform.position = newPosition;

            SetVFXWaterSurfacePosY(m_vfxWaterSurfacePosY);

            if (newPosition == m_moveDest)
            {
                m_moveDest = Vector3.zero;

                hasMoved = true;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            Vector3 newPosition = transform.position;
            // With both m_up and m_down active the direction is a coin flip. If only m_up is
            // active the pillar moves down, otherwise up. With the default range the move is
            // between 2 and 3 units.
            if(m_up.gameObject.activeSelf && m_down.gameObject.activeSelf)
            {
                if (Random.Range(0, 2) == 0)
                {
                    newPosition.y += Random.Range(m_minMoveRange, m_maxMoveRange);
                }
                else
                {
                    newPosition.y -= Random.Range(m_minMoveRange, m_maxMoveRange);
                }
            }
            else if(m_up.gameObject.activeSelf)
            {
                newPosition.y -= Random.Range(m_minMoveRange, m_maxMoveRange);
            }
            else
            {
                newPosition.y += Random.Range(m_minMoveRange, m_maxMoveRange);
            }

            m_moveDest = newPosition;

            // Both eye objects must be assigned; only their Animators are optional.
            Animator animTopEye = m_topEye.GetComponent<Animator>();
            if (animTopEye != null)
            {
                animTopEye.Play("SlimeEyeSurprised");
            }

            Animator animBottomEye = m_bottomEye.GetComponent<Animator>();
            if (animBottomEye != null)
            {
                animBottomEye.Play("SlimeEyeSurprised");
            }
        }
    }
}
