/*
 * A vehicle that starts driving right when a Player-tagged CharacterBase collides with it. It
 * carries that character by copying its own position onto the character every frame while moving.
 * It also swings the m_laser transform about Z between 0 and m_maxAngle degrees. ReverseShoot
 * flips the swing only while the vehicle moves, and movement stops once the driver is dead or
 * EndMove is called.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class LaserVehicle : MonoBehaviour
{
    public Transform m_laser;
    public float m_speed = 6.0f;
    public float m_interval = 0.3f;

    public float m_maxAngle = 90.0f;
    public float m_angularVelocity = 10.0f;
    protected bool m_switch;
    protected CharacterBase m_driver;
    protected bool m_ableShoot = true;
    /// <summary>
    /// A value of -1 swings the laser back toward 0 degrees and +1 toward m_maxAngle; ReverseShoot
    /// negates it.
    /// </summary>
    protected int m_rotateDirection = -1;

    void Start()
    {
        if (m_laser == null)
        {
            Debug.LogError("Laser is miss");
        }
    }

    void Update()
    {
        if (m_switch && m_driver != null)
        {
            this.transform.Translate(Vector3.right * m_speed * Time.deltaTime);

            if (!m_driver.IsDead())
            {
                m_driver.transform.position = this.transform.position;
            }
            else
            {
                EndMove();
            }

            // DeltaAngle turns eulerAngles.z (0 to 360) into -180 to 180, so a small overshoot
            // below zero reads as negative rather than near 360.
            float angleZ = Mathf.DeltaAngle(0.0f, m_laser.eulerAngles.z);

            // The limit is checked before rotating, so the laser can pass it by one frame's step.
            // For example, 10 degrees per second at 0.1 s per frame gives up to 1 degree.
            if (m_rotateDirection > 0 && angleZ < m_maxAngle)
            {
                m_laser.Rotate(Vector3.forward, m_angularVelocity * Time.deltaTime * m_rotateDirection);
            }

            if (m_rotateDirection < 0 && angleZ > 0)
            {
                m_laser.Rotate(Vector3.forward, m_angularVelocity * Time.deltaTime * m_rotateDirection);
            }
        }
    }

    public void StartMove()
    {
        m_switch = true;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            var character = other.gameObject.GetComponent<CharacterBase>();
            if (character)
            {
                // The rider's body is made dynamic with zero velocity; from then on Update places
                // it on the vehicle each frame.
                character.GetComponent<Rigidbody2D>().isKinematic = false;
                character.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

                m_driver = other.gameObject.GetComponent<CharacterBase>();

                StartMove();
            }
        }
    }

    void CanShoot()
    {
        m_ableShoot = true;
    }

    public void ReverseShoot()
    {
        if (m_switch)
        {
            m_rotateDirection *= -1;
        }
    }

    public void EndMove()
    {
        m_switch = false;
    }

    public bool IsStart()
    {
        return m_switch;
    }

    public void DestroyAll()
    {
        Destroy(gameObject);
    }

}
