using UnityEngine;

/// <summary>
/// Wings given by TriggerToFly: Setup straps them on the character's back, each flap lifts the
/// character and plays the wings' flap, and DropProp lets them fall off.
/// </summary>
public class FlyWithWings : MonoBehaviour, Characters.FlyBehavior
{
    [SerializeField]
    private Vector3 m_offset = new Vector3(-0.2f, 1f, 0f);
    [SerializeField]
    private string m_flapAnimation = "flap";

    private Transform m_host;

    public void Setup(Transform host)
    {
        m_host = host;
        transform.SetParent(host);
        transform.localPosition = m_offset;
        transform.localRotation = Quaternion.identity;

        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (body)
        {
            body.isKinematic = true;
            body.velocity = Vector2.zero;
        }
    }

    public void Flap(GameObject gameObject, float flapForce)
    {
        Rigidbody2D rigidbody = gameObject.GetComponent<Rigidbody2D>();
        Vector2 velocity = rigidbody.velocity;
        velocity.y = 0;
        rigidbody.velocity = velocity;
        rigidbody.AddForce(Vector2.up * flapForce);

        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            animator.SetTrigger(m_flapAnimation);
        }
    }

    /// <summary>
    /// The wings leave the character, fall and are removed after a second.
    /// </summary>
    public void DropProp()
    {
        if (m_host == null)
        {
            return;
        }
        m_host = null;

        Vector3 position = transform.position;
        transform.SetParent(null);
        transform.position = position;

        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (body)
        {
            body.isKinematic = false;
            body.gravityScale = 2f;
        }
        Destroy(gameObject, 1f);
    }
}
