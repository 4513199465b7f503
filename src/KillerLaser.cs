/*
 * A deadly laser that keeps the base Killer trigger handling and adds an electricity death effect,
 * tinted m_vfxColor, when the player touches it. PreDestroy shuts it down: it disables the
 * collider, plays a dark-blink animation, a failure effect and a sound, then destroys the object
 * after 0.4 seconds.
 */
using UnityEngine;

public class KillerLaser : Killer
{
    [SerializeField] private Color m_vfxColor = Color.red;
    public GameObject m_vfxLaserFailure;
    private Animator m_animator;

    [SerializeField]
    private AudioClip m_audioDestroied;

    private void Start()
    {
        m_animator = GetComponent<Animator>();
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        // The base Killer handles the contact before the effect is spawned.
        base.OnTriggerEnter2D(other);

        if (other.CompareTag("Player"))
        {
            GameObject go = Instantiate(Resources.Load("VFX/VfxCharacterDeathElectricity")) as GameObject;
            if (go != null)
            {
                // Every child particle system takes the laser's color.
                ParticleSystem[] ps = go.GetComponentsInChildren<ParticleSystem>();
                if (ps != null)
                {
                    for (int i = 0; i < ps.Length; i++)
                        ps[i].startColor = m_vfxColor;
                }

                go.transform.position = gameObject.transform.position;
                go.GetComponent<Renderer>().sortingLayerName = "FGVFX";
                go.GetComponent<ParticleSystem>().Play();
                // The effect's root must carry a Renderer and a ParticleSystem; its duration sets
                // the lifetime.
                Destroy(go, go.GetComponent<ParticleSystem>().duration);
            }
        }
    }


    public void PreDestroy()
    {
        // Disabling the collider first keeps the laser from killing during the 0.4-second fade.
        GetComponent<Collider2D>().enabled = false;
        // m_animator is assigned in Start, so this needs Start to have run.
        m_animator.Play("BlinkToDark");
        GameObject go = Instantiate<GameObject>(m_vfxLaserFailure);

        if (go != null)
        {
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<ParticleSystem>().Play();
            Destroy(go, 0.2f);
        }

        SingletonBehaviour<AudioManager>.Instance().Play(m_audioDestroied, this.transform);
        Destroy(gameObject, 0.4f);
    }


}
