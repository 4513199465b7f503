/*
 * Plays a short attach or detach effect on the player's character, with a sound from the required
 * AudioSource. Awake only logs missing prefabs. The audio source and host transform are fetched
 * the first time PlayAttachVfx runs, and PlayDetachVfx relies on that earlier call having cached
 * them.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EquipmentAddVfx : MonoBehaviour
{
    public GameObject m_vfxAttachPrefab;
    public GameObject m_vfxDetachPrefab;
    public AudioClip m_soundAttach;
    public AudioClip m_soundDetach;

    AudioSource m_audio;
    Transform m_host;


    // Use this for initialization
    void Awake()
    {
        if (m_vfxAttachPrefab == null)
        {
            Debug.LogError("attach vfx is miss!");
        }

        if (m_vfxDetachPrefab == null)
        {
            Debug.LogError("detach vfx is miss!");
        }
    }

    void Init()
    {
        m_audio = GetComponent<AudioSource>();
        // The host comes from the game controller's character, so effects follow that character
        // rather than this object.
        m_host = Helper.GetGameController().GetCharacter().transform;
    }

    public void PlayAttachVfx()
    {
        if (m_audio == null)
        {
            Init();
        }

        GameObject vfx = Instantiate(m_vfxAttachPrefab) as GameObject;
        if (vfx && m_host)
        {
            vfx.transform.SetParent(m_host);
            // The effect is centred on the host.
            vfx.transform.localPosition = Vector3.zero;

            // Each effect instance removes itself one second after spawning.
            Destroy(vfx, 1);
        }

        if (m_soundAttach && m_audio)
        {
            m_audio.PlayOneShot(m_soundAttach);
        }
    }

    public void PlayDetachVfx()
    {
        GameObject vfx = Instantiate(m_vfxDetachPrefab) as GameObject;
        if (vfx && m_host)
        {
            vfx.transform.SetParent(m_host);
            vfx.transform.localPosition = Vector3.zero;

            Destroy(vfx, 1);
        }

        if (m_soundDetach && m_audio)
        {
            m_audio.PlayOneShot(m_soundDetach);
        }
    }
}
