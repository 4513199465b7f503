/*
 * Moves its object toward a target point at a set speed on each physics step and stops once it
 * lands exactly on the point. Init sets the target and speed and re-arms the movement.
 */
using UnityEngine;

public class MoveToPointThenStop : MonoBehaviour {
    private Vector3 m_targetPoint;
    private float m_speed;

    private bool m_hasReachedDestination;

    // Use this for initialization
    void Start()
    {
    }

    void FixedUpdate()
    {
        
        if (!m_hasReachedDestination)
        {
            // MoveTowards never overshoots, so the equality check below is met exactly. For
            // example, at a distance of 1, a speed of 5 and a 0.02 s step, it takes 10 steps.
            Vector3 newPosition = Vector3.MoveTowards(gameObject.transform.position, m_targetPoint, Time.deltaTime * m_speed);
            gameObject.transform.position = newPosition;

            if (newPosition == m_targetPoint)
            {
                // we have reached the destination point, so stop the movement next frame
                m_hasReachedDestination = true;
            }

        }
    }

    public void Init(Vector3 givenTargetPoint, float givenSpeed)
    {
        m_targetPoint = givenTargetPoint;
        m_speed = givenSpeed;
        m_hasReachedDestination = false;
    }
}
