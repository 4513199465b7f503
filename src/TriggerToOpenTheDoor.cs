/*
 * Plays a one-shot Spine door-breaking animation the first time the player enters the trigger.
 * Optional particles, sound and camera shake go with it, and a PE_BREAKDOOR player event is sent.
 * Start caches the skeleton's renderer and applies the configured sorting layer and order; Reset
 * restores them. While the trigger has not fired, the player leaving moves the renderer to the
 * Room sorting layer.
 */
using UnityEngine;
using Spine.Unity;

public class TriggerToOpenTheDoor : Trigger
{
    [SerializeField]
    private string m_animationName;

    SkeletonAnimation m_skeletonAnimation;

    [SerializeField]
    private string m_sortingLayer;

    [SerializeField]
    private int m_orderInLayer;

    Renderer m_render;

    [SerializeField]
    private AudioClip m_soundBroken;

    [SerializeField]
    private GameObject m_vfx;

    private ParticleSystem m_vfxParticleSystem;

    void Start()
    {
        if (m_skeletonAnimation == null)
        {
            m_skeletonAnimation = GetComponent<SkeletonAnimation>();
        }

        // Needs a SkeletonAnimation on this object; the renderer is cached for the exit handler
        // and for Reset.
        m_render = m_skeletonAnimation.GetComponent<Renderer>();

        m_render.sortingLayerName = m_sortingLayer;
        m_render.sortingOrder = m_orderInLayer;
        m_isTriggered = false;
        if(m_vfx)
        {
            m_vfxParticleSystem = m_vfx.GetComponent<ParticleSystem>();
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player") && m_isTriggered == false)
        {
            // Track 0 with loop false, so the break animation plays once and holds.
            m_skeletonAnimation.state.SetAnimation(0, m_animationName, false);

            if(m_vfxParticleSystem)
            {
                m_vfxParticleSystem.Play();
            }

            // Sound and camera shake happen only when an AudioSource is attached, because the
            // shake sits inside this check.
            if(GetComponent<AudioSource>())
            {
                GetComponent<AudioSource>().clip = m_soundBroken;
                GetComponent<AudioSource>().loop = false;
                GetComponent<AudioSource>().Play();
                CameraFollow.Shake(CameraFollow.eShakeType.SHAKE_TYPE_HIT_THE_WALL);
            }

            // Once set, further entries and exits are ignored while the flag stays true.
            m_isTriggered = true;

            PlayerEventParam param;
            param = new PlayerEventParam();
            param.pe = RoDPlayerEvent.PE_BREAKDOOR;
            Singleton<PlayerEventMgr>.Instance().SendEvent(param);
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player") && m_isTriggered == false)
        {
            // Only the layer name changes here; the sorting order keeps its configured value.
            m_render.sortingLayerName = "Room";
        }
    }

    public override void Reset()
    {
        base.Reset();
        if (m_render)
        {
            m_render.sortingLayerName = m_sortingLayer;
            m_render.sortingOrder = m_orderInLayer;
        }
    }
}
