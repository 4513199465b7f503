/*
 * Runs a Spine-animated umbrella that a character carries. Init must run first, because it parents
 * the umbrella, fetches the rigidbodies the other methods use, and places the umbrella on the
 * parent skeleton's "hat" bone. While the umbrella is attached, Update follows that bone and
 * copies the umbrella's rotation onto the parent's rigidbody; when it is open, Update also keeps
 * the swing within the limit angle. Open and Close play a sound, switch the animation, and free or
 * freeze rotation. Detach cuts the link and throws the umbrella off.
 */
using UnityEngine;

using Spine.Unity;
using Spine;

public class Umbrella : MonoBehaviour {

    private const string OPEN_ANIMATION = "unbrella";
    private const string CLOSE_ANIMATION = "unbrella_02";

    public float     m_motorForce = 30.0f;
    public float     m_limitAngle = 15.0f;
    public AudioClip m_soundOpen;
    public AudioClip m_soundClose;

    private SkeletonAnimation m_skeletonAnimation;

    private Bone m_boneWings;

    private CharacterBase    m_host;

    private Bone m_attachBone;

    /// <summary>
    /// Remembers the last animation set. SetAnimation uses it to skip a restart, and Update uses it
    /// to tell whether the umbrella is open.
    /// </summary>
    private string m_currentAnimation;

    private Rigidbody2D m_rigidbody;
    private Rigidbody2D m_parentRigidbody;

    protected EquipmentAddVfx m_vfxControl;

    public void Init(Transform parent) {
        if (parent == null)  {
            return;
        }

        transform.SetParent(parent);
        transform.localScale = Vector3.one * 2;

        m_skeletonAnimation = GetComponent<SkeletonAnimation>();

        if (m_skeletonAnimation != null) {
            SetAnimation(CLOSE_ANIMATION, false);
        }

        SkeletonAnimation anim = parent.GetComponent<SkeletonAnimation>();
        if (anim != null) {
            m_boneWings = anim.skeleton.FindBone("wings");
            m_attachBone = anim.skeleton.FindBone("hat");

            if (m_attachBone != null) {
                // Spine bone world coordinates are in the skeleton's space, which is why they are
                // written to the local position under the parent.
                transform.localPosition = new Vector2(m_attachBone.WorldX, m_attachBone.WorldY);
            }
        }

        m_rigidbody = GetComponent<Rigidbody2D>();
        m_parentRigidbody = parent.GetComponent<Rigidbody2D>();

        if (m_vfxControl == null) {
            m_vfxControl = GetComponent<EquipmentAddVfx>();
        }

        if (m_vfxControl) {
            m_vfxControl.PlayAttachVfx();
        }
    }

    void Update() {
        if (m_parentRigidbody != null) {
            if (m_currentAnimation == OPEN_ANIMATION) {
                // With a limit of 15, a rotation of 20 zeroes the spin and applies a torque of -30
                // to swing the umbrella back.
                if (m_rigidbody.rotation > m_limitAngle) {
                    m_rigidbody.angularVelocity = 0;
                    m_rigidbody.AddTorque(-m_motorForce);
                }
                if (m_rigidbody.rotation < -m_limitAngle) {
                    m_rigidbody.angularVelocity = 0;
                    m_rigidbody.AddTorque(m_motorForce);
                }
            }
           
            if (m_attachBone != null) {
                transform.localPosition = new Vector2(m_attachBone.WorldX, m_attachBone.WorldY);
            }

            // Makes the carrying character tilt along with the umbrella.
            m_parentRigidbody.MoveRotation(m_rigidbody.rotation);
        }
    }

    void SetAnimation(string anim, bool loop) {
        // Calling again with the current animation does nothing, so it is not restarted.
        if (m_currentAnimation != anim) {

            m_skeletonAnimation.state.SetAnimation(0, anim, loop);
            m_currentAnimation = anim;
        }
    }

    public void Open() {
        if (GetComponent<AudioSource>() && m_soundOpen) {
            GetComponent<AudioSource>().PlayOneShot(m_soundOpen);
        }

        SetAnimation(OPEN_ANIMATION, false);
        // Frees rotation so that the torque can swing the umbrella.
        m_rigidbody.fixedAngle = false;
        m_rigidbody.AddTorque(m_motorForce);
    }

    public void Close() {
        if (GetComponent<AudioSource>() && m_soundClose) {
            GetComponent<AudioSource>().PlayOneShot(m_soundClose);
        }

        SetAnimation(CLOSE_ANIMATION, false);
        // Freezes rotation at its current angle, which Update still copies to the parent.
        m_rigidbody.fixedAngle = true;
        PlayerEventParam p_kPara = new PlayerEventParam();
        p_kPara.pe = RoDPlayerEvent.PE_COLLAPSEUMBRELLA;
        Singleton<PlayerEventMgr>.Instance().SendEvent(p_kPara);
    }
    
    public void Detach() {
        Vector3 pos = transform.position;
        transform.parent = null;
        transform.position = pos;
        // With this cleared, Update skips clamping, bone following and turning the former parent.
        m_parentRigidbody = null;

        SetAnimation(OPEN_ANIMATION, false);

        // Scaling by mass makes the upward speed change independent of weight. A motor force of 30
        // adds 6 units/s upward, plus a torque of 600.
        m_rigidbody.AddForce(Vector2.up * m_motorForce * m_rigidbody.mass * 0.2f, ForceMode2D.Impulse);
        m_rigidbody.AddTorque(m_motorForce * 20);


        if (m_vfxControl) {
            m_vfxControl.PlayDetachVfx();
        }
    }
}
