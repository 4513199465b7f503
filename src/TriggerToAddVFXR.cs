/*
 * Spawns particle effects and groups them under one shared scene object that is found or created
 * by name. The static CreateAndPlayVFX overloads take or load a prefab, play every particle system
 * in it and schedule its destruction. The component itself spawns its configured effect whenever a
 * 2D trigger or collision reaches it, optionally filtered by TriggerTargetTags.
 */
using UnityEngine;

public class TriggerToAddVFXR : MonoBehaviour
{
    private const string VFX_FARENT_NAME = "VFX_PARENT";
    /// <summary>
    /// Cached across all instances. When it is null, both the getter and Triggering look the named
    /// object up again and create it if absent.
    /// </summary>
    private static GameObject m_vfxParent = null;

    public static GameObject VFXParent
    {
        get
        {
            if (m_vfxParent == null)
            {
                m_vfxParent = GameObject.Find(VFX_FARENT_NAME);
                if (m_vfxParent == null)
                {
                    m_vfxParent = new GameObject(VFX_FARENT_NAME);
                }
            }
            return m_vfxParent;
        }
    }

    [SerializeField]
    private string m_vfxPathAndName;

    public static GameObject CreateAndPlayVFX(string pathAndName, bool repeat = false, float delayDestroy = 0)
    {
        var prefab = Resources.Load(pathAndName);
        if (prefab == null)
        {
            return null;
        }
        // An asset that is not a GameObject becomes null through the as-cast, and the other
        // overload then returns null.
        return CreateAndPlayVFX(prefab as GameObject, repeat, delayDestroy);
    }

    public static GameObject CreateAndPlayVFX(GameObject prefab, bool repeat = false, float delayDestroy = 0)
    {
        if (prefab == null)
        {
            return null;
        }

        var vfx = GameObject.Instantiate(prefab);
        if (vfx)
        {
            vfx.transform.SetParentE(VFXParent.transform);
            vfx.GetComponent<Renderer>().sortingLayerName = "FGVFX"; // set sorting layer "Foreground VFX"

            var vfxParticleSystems = vfx.GetComponentsInChildren<ParticleSystem>();
            float duration = 0;
            float startDelay = 0;
            // The lifetime is the longest duration plus the longest start delay, each taken
            // independently. For example, systems of (2s, delay 0.5s) and (3s, delay 0s) give 3 +
            // 0.5; with delayDestroy 1 the object lives 4.5s.
            for (int i = 0; i < vfxParticleSystems.Length; ++i)
            {
                var vps = vfxParticleSystems[i];
                vps.loop = repeat;
                vps.Play();

                duration = Mathf.Max(duration, vps.duration);
                startDelay = Mathf.Max(startDelay, vps.startDelay);
            }

            if (!repeat)
            {
                Destroy(vfx, duration + startDelay + delayDestroy);
            }
            else
            {
                // A looping effect is left alive unless a positive delayDestroy is given, in which
                // case it is destroyed after exactly that delay.
                if (delayDestroy > 0)
                {
                    Destroy(vfx, delayDestroy);
                }
            }
        }
        return vfx;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        TriggerTargetTags tags = gameObject.GetComponent<TriggerTargetTags>();
        // Without a TriggerTargetTags component, every collider triggers the effect.
        if (tags && !tags.isTarget(other.gameObject.tag))
            return;
        Triggering(transform.position);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        TriggerTargetTags tags = gameObject.GetComponent<TriggerTargetTags>();
        if (tags && !tags.isTarget(other.gameObject.tag))
            return;
        // The effect appears at the first contact point rather than at this object's position.
        ContactPoint2D point = other.contacts[0];
        Triggering(point.point);
    }

    public void Triggering(Vector2 position)
    {
        GameObject vfx = Instantiate(Resources.Load(m_vfxPathAndName)) as GameObject;
        if (vfx != null)
        {
            if (m_vfxParent == null)
            {
                m_vfxParent = GameObject.Find(VFX_FARENT_NAME);
                if (m_vfxParent == null)
                    m_vfxParent = new GameObject(VFX_FARENT_NAME);
            }
            vfx.transform.SetParent(m_vfxParent.transform);
            // The Vector2 converts to a position with z set to 0.
            vfx.transform.position = position;
            vfx.GetComponent<Renderer>().sortingLayerName = "FGVFX"; // set sorting layer "Foreground VFX"
            // Only the root ParticleSystem is played and timed here, whereas CreateAndPlayVFX
            // covers every child system.
            vfx.GetComponent<ParticleSystem>().Play();
            Destroy(vfx, vfx.GetComponent<ParticleSystem>().duration + vfx.GetComponent<ParticleSystem>().startDelay);
        }
    }
}
