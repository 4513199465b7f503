/*
 * Plays a one-shot death animation on its own object. Each frame it flips the z-rotation to
 * wobble, grows the scale and shifts the Spine skeleton tint toward m_color. Once the growth
 * factor reaches m_scaleMax, it spawns the burst effect at the renderer's centre, plays the sound,
 * hides the object, shakes the camera and removes this component.
 */
using UnityEngine;
using Spine.Unity;

public class DeathEffectBee : MonoBehaviour
{
    public float m_scaleSpeed = 0.51f;
    public float m_scaleMax = 2f;
    private float m_scale;
    private Vector2 m_scaleInit;
    public Vector3 m_eulor = new Vector3(0, 0, 2);
    public float m_internalMax = 0.025f;
    private float m_internal;
    private SkeletonAnimation m_skeletonAnimation;
    public float m_timeCameraShake = 0.5f;
    public float m_deltaCameraShake = 0.02f;

    public Color m_color = Color.white;
    private Color m_lastColor;

    public GameObject m_vfxPrefab;
    public AudioClip m_sfxExploding;

    // Use this for initialization
    void Start()
    {
        m_scale = 1;
        m_scaleInit = transform.localScale;
        m_internal = 0;
        m_skeletonAnimation = GetComponent<SkeletonAnimation>();
        m_lastColor = Color.white;
    }

    // Update is called once per frame
    void Update()
    {
        m_internal += Time.deltaTime;
        if (m_internal > m_internalMax)
        {
            m_internal = 0;
            // Negating the vector each interval swings the angle between +2 and -2 degrees with
            // the defaults, which gives the wobble.
            m_eulor *= -1f;
            transform.localEulerAngles = m_eulor;
        }

        // Starting from 1 at 0.51 per second, the factor passes 2 after about 1.96 seconds, which
        // sets how long the effect lasts.
        m_scale += m_scaleSpeed * Time.deltaTime;
        if (m_scale < m_scaleMax)
        {
            transform.localScale = m_scaleInit * m_scale;
            if (m_skeletonAnimation)
            {
                // The lerp fraction reuses the growth speed, so the tint eases toward m_color and
                // need not reach it before the burst.
                m_lastColor = Color.Lerp(m_lastColor, m_color, m_scaleSpeed * Time.deltaTime);
                m_skeletonAnimation.skeleton.SetColor(m_lastColor);
            }
        }
        else
        {
            // vfx destroy
            GameObject vfx = TriggerToAddVFXR.CreateAndPlayVFX(m_vfxPrefab, false, 0f);
            if (vfx)
            {
                Renderer bounds = GetComponent<Renderer>();
                if (bounds)
                {
                    vfx.transform.position = bounds.bounds.center;
                }
                else
                {
                    vfx.transform.position = transform.position;
                }

                if (m_sfxExploding)
                {
                    AudioManager.Instance().Play(m_sfxExploding, transform.position);
                }
            }
            gameObject.SetActive(false);

            CameraFollow.Shake(m_timeCameraShake, m_deltaCameraShake, 0f);

            //destroy
            Destroy(this);
        }
    }
}
