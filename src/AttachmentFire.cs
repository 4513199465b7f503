/*
 * Attaches a fire effect to the host character's "hat" bone and moves it through dark, light and
 * bright states. Start instantiates both the normal and special prefabs under that bone, then puts
 * the fire out so it begins dark. PutOut, LightUp, Burst and Revert each act only from a specific
 * state, and OnStateChanged applies the visual change by hiding or showing the active fire, or by
 * doubling or halving its particle start size. ReplaceFire swaps which instance is the active one.
 */
using UnityEngine;
using Spine;

public class AttachmentFire : MonoBehaviour
{
    protected enum eState
    {
        STATE_DARK = 0,
        STATE_LIGHT = 1,
        STATE_BRIGHT = 2
    }

    [SerializeField]
    GameObject m_normalFire = null;
    [SerializeField]
    GameObject m_specialFire = null;
    [SerializeField]
    private string m_runAnimation = "run_happy";

    protected GameObject m_fire = null;
    protected GameObject m_bakFire = null;
    protected CharacterBase m_host = null;
    protected ParticleSystem m_particle = null;

    private eState m_curState = eState.STATE_LIGHT;
    

    void Start()
    {
        Init();
    }

    void Init()
    {
        if (m_normalFire && m_specialFire)
        {
            m_host = GetComponent<CharacterBase>();
            m_fire = Instantiate(m_normalFire);
            m_bakFire = Instantiate(m_specialFire);

            if (m_fire && m_bakFire && m_host)
            {
                // Falls back to the host's own transform when the skeleton has no "hat" bone.
                Transform hat = m_host.GetBone("hat");

                if (hat == null)
                    hat = m_host.transform;
                
                m_fire.transform.SetParent(hat);
                m_fire.transform.localPosition = Vector3.zero;
                // Runs before m_particle is assigned, which works because entering the dark state
                // only deactivates the object and never touches the particle system.
                PutOut();
                m_particle = m_fire.GetComponent<ParticleSystem>();

                m_bakFire.transform.SetParent(hat);
                m_bakFire.transform.localPosition = Vector3.zero;
                m_bakFire.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Swaps the two instances so the other fire shows; m_particle still refers to the particle
    /// system fetched in Init.
    /// </summary>
    void ReplaceFire()
    {
        GameObject pTmp = m_fire;
        m_fire = m_bakFire;
        m_bakFire = pTmp;

        m_fire.SetActive(true);
        m_bakFire.SetActive(false);
    }

    protected void SetState(eState state)
    {
        // Setting the state it already has does nothing, so the start size is never doubled or
        // halved a second time for the same state.
        if (m_curState == state)
            return;

        eState lastState = m_curState;
        m_curState = state;
        OnStateChanged(lastState);
    }

    void OnStateChanged(eState lastState)
    {
        switch (m_curState)
        {
            case eState.STATE_DARK:
            {
                m_fire.SetActive(false);
            }
            break;

            case eState.STATE_LIGHT:
            {
                if (lastState == eState.STATE_DARK)
                {
                    m_fire.SetActive(true);
                }
                else
                {
                    // Coming down from bright, halving undoes Burst's doubling, e.g. a start size
                    // of 2 becomes 4 and then 2 again.
                    m_particle.startSize /= 2.0f;
                }
            }
            break;

            case eState.STATE_BRIGHT:
            {
                m_particle.startSize *= 2.0f;
            }
            break;

            default:
            break;
        }
    }

    public void PutOut()
    {
        if (m_fire)
        {
            SetState(eState.STATE_DARK);
        }
    }

    public void LightUp()
    {
        if (m_curState == eState.STATE_DARK)
        {
            SetState(eState.STATE_LIGHT);
        }
    }

    public void Burst()
    {
        if (m_curState == eState.STATE_LIGHT)
        {
            SetState(eState.STATE_BRIGHT);
        }
    }

    public void Revert()
    {
        if (m_curState == eState.STATE_BRIGHT)
        {
            SetState(eState.STATE_LIGHT);
        }
    }

    public void LightUpEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Only the Spine event named "light_up" lights the fire, and other events on the track are
        // ignored.
        if (e.Data.Name.Equals("light_up"))
        {
            LightUp();
        }
    }

    public bool IsDark()
    {
        if (m_curState == eState.STATE_DARK)
        {
            return true;
        }

        return false;
    }

    public string GetRunAnimation()
    {
        return m_runAnimation;
    }

    public void SetVFX(GameObject kFire)
    {
        // Null is ignored, and the new prefab takes effect only if it is set before Start calls
        // Init.
        if (kFire)
        {
            m_normalFire = kFire;
        }
    }
}
