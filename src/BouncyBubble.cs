using UnityEngine;

public class BouncyBubble : MonoBehaviour
{
    Vector3 m_force;

    [SerializeField]
    float m_torque;

    [SerializeField]
    float m_scaleRatio;

    Rigidbody2D m_rigidbody2d;

    Transform m_follower;

    [SerializeField]
    GameObject m_mainArt;

    [SerializeField]
    AudioClip m_soundHitThings;
    [SerializeField]
    AudioClip m_soundHitCharacter;

    [SerializeField]
    float m_speedBack;

    [SerializeField]
    float m_speedScale;

    [SerializeField]
    Animator m_animator;

    [SerializeField]
    ParticleSystem m_vfxBounce;

    [SerializeField]
    ParticleSystem m_vfxHitPlayer;

    [SerializeField]
    string m_vfxHitFloorLocation;
    [SerializeField]
    GameObject m_paintingContent;

    /// <summary>
    /// Backs to home.
    /// </summary>
    public bool BackToHome(Transform givenPos)
    {
        transform.position = Vector2.MoveTowards(transform.position, givenPos.position, m_speedBack * Time.deltaTime);

        if (Vector2.Distance(transform.position, givenPos.position) < 1)
        {
            float scale = Mathf.Abs(gameObject.transform.localScale.x);
            scale = Mathf.MoveTowards(scale, 0, m_speedScale * Time.deltaTime);

            SetSize(scale);

            if (scale <= 0.1f)
            {
                return true;
            }
        }
        return false;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (m_animator)
        {
            m_animator.Play("bubbleBounce");
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("Floor"))
        {
            SingletonBehaviour<AudioManager>.Instance().Play(m_soundHitThings, other.contacts[0].point);

            if (m_vfxHitFloorLocation != string.Empty)
            {
                GameObject vfx = Instantiate(Resources.Load(m_vfxHitFloorLocation)) as GameObject;
                vfx.transform.position = other.contacts[0].point;
                Destroy(vfx, vfx.GetComponent<ParticleSystem>().duration + vfx.GetComponent<ParticleSystem>().startDelay);
            }
        }
        else if (m_vfxBounce)
        {
            m_vfxBounce.Play();
        }
    }
    // Use this for initialization
    void Awake()
    {
        m_rigidbody2d = GetComponent<Rigidbody2D>();
    }

    public void SetAngles(float eulerAngles)
    {
        transform.localEulerAngles = new Vector3(0, 0, ((Random.Range(0f, 1f) < 0.5)? -1: 1) * eulerAngles);
    }

    public void PushRandomDirection()
    {
        int degree = Random.Range(-60, -120);

        //GET Angle from degree
        m_force.x = Mathf.Cos(degree * Mathf.Deg2Rad);
        m_force.y = Mathf.Sin(degree * Mathf.Deg2Rad);
        m_force.z = 0;

        m_force *= 300;

        m_rigidbody2d.AddRelativeForce(m_force);
        m_rigidbody2d.AddTorque(m_torque);
    }

    public void SetSize(float size)
    {
        transform.localScale = new Vector3(size, size, size);
    }


    void Start () {
    }

    public void Init()
    {
        if (m_animator)
        {
            Room currentRoom = transform.root.GetComponent<Room>();
            RoomManager.RoomType roomType = (RoomManager.RoomType)currentRoom.GetRoomID();

            m_animator.Play("present_idle");
        }
    }

    public void Dissolve()
    {
        if (m_rigidbody2d)
        {
            m_rigidbody2d.isKinematic = true;
            m_rigidbody2d.velocity = Vector2.zero;
            
            Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = false;
            }
        }
    }

    void KilledTheCharacter(Killer killer)
    {
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (character && character.IsDead())
        {
#if UNITY_EDITOR
            Debug.Log("KilledTheCharacter!");
#endif

            m_follower = character.transform;
            Destroy(m_follower.GetComponent<Rigidbody2D>());

            m_follower.SetParentE(killer.transform);
            character.transform.localPosition = new Vector2(0, -0.2f);
            character.transform.localScale = new Vector2(0.3f, 0.3f);
            character.transform.rotation = transform.rotation;

            if(m_paintingContent != null)
            {
                m_paintingContent.SetActive(false);
            }
            

            character.SetAnimation("death", true);
        }
    }

    void BurnCharacter()
    {
        CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();

        GameObject vfx = Instantiate(Resources.Load("VFX/FireBall_boom")) as GameObject;
        if (vfx != null)
        {
            vfx.transform.SetParent(TriggerToAddVFXR.VFXParent.transform);
            vfx.transform.position = this.transform.position + new Vector3(0.0f, 0.6f, 0.0f);
            vfx.GetComponent<ParticleSystem>().Play();
            Destroy(vfx, vfx.GetComponent<ParticleSystem>().duration + vfx.GetComponent<ParticleSystem>().startDelay);
        }

        if (m_vfxHitPlayer)
        {
            m_vfxHitPlayer.Play();
        }
        SingletonBehaviour<AudioManager>.Instance().Play(m_soundHitCharacter, character.transform);

        gameObject.SetActive(false);
    }

    void PickingUpCharacter()
    {
        if (m_follower == null)
            return;

        Collider2D colliderPaintBubble = GetComponent<Collider2D>();
        Renderer renderPlayer = m_follower.GetComponent<Renderer>();

        if (colliderPaintBubble && renderPlayer)
        {
            SetSize(m_scaleRatio);

            float scaleRatio = Mathf.Max(renderPlayer.bounds.size.x / colliderPaintBubble.bounds.size.x, renderPlayer.bounds.size.y / colliderPaintBubble.bounds.size.y);
            scaleRatio *= m_scaleRatio;

            m_follower.position = colliderPaintBubble.bounds.center - renderPlayer.bounds.center + m_follower.position;
        }

        m_follower.SetParentE(transform);

        CharacterBase character = m_follower.GetComponent<CharacterBase>();
        if (character)
        {
            character.SetAnimation("death", true);
        }
    }

    void OnDestroy()
    {
        if ((m_follower) && (m_follower.parent == transform))
        {
            m_follower.SetParentE(null);
        }
    }

    void Update()
    {
        Vector3 scale = transform.localScale;

        if (m_rigidbody2d.velocity.x > 0)
        {
            scale.x = Mathf.Abs(scale.x);
        }
        else if (m_rigidbody2d.velocity.x < 0)
        {
            scale.x = -Mathf.Abs(scale.x);
        }

        transform.localScale = scale;
    }
}
