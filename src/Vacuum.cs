/*
 * A carried vacuum that counts the ghosts it holds and shows an active effect while that count is
 * above zero. Init attaches it at local offset (1,1,0), resets the drop flag and the count, and
 * plays its sounds; the looping sound stops on destroy or drop. CatchGhost reports a mission event
 * and raises the count, and GhostFlee lowers it. DropOnTheFloor moves it into the active room as a
 * physics body, or destroys it shortly if there is no room. After that the active effect stays as
 * it is until Init runs again.
 */
using Spine.Unity;
using UnityEngine;

public class Vacuum : MonoBehaviour
{
    private const string ANI_NAME_EAT_GHOST = "ghostroom_vacuum_eat";

    [SerializeField]
    private AudioClip kAudioLoopName;

    [SerializeField]
    AudioClip m_soundVacuumStart;

    AudioSource m_audioSource;

    [SerializeField]
    SkeletonAnimation m_vacuumSkeleton;

    [SerializeField]
    private GameObject m_vfxActive;
    private int m_countGhost = 0;

    [SerializeField]
    private GameObject m_vfxEatPrefab;

    [SerializeField]
    private GameObject m_colliderSelf;

    private bool m_isDropped = false;
    protected EquipmentAddVfx m_vfxControl;

    public void Init(Transform parent)
    {

        transform.SetParent(parent);
        transform.localPosition = new Vector3(1, 1, 0);
        transform.localScale = Vector3.one;

        m_isDropped = false;
        m_countGhost = 0;

        // The loop source is kept across Init calls, so initialising again does not start a second
        // loop.
        if (m_audioSource == null)
        {
            m_audioSource = SingletonBehaviour<AudioManager>.Instance().Play(kAudioLoopName, transform, true);
        }
        SingletonBehaviour<AudioManager>.Instance().Play(m_soundVacuumStart, transform);

        PlayActiveVFX(false);

        if (m_vfxControl == null)
        {
            m_vfxControl = GetComponent<EquipmentAddVfx>();
        }

        if (m_vfxControl)
        {
            m_vfxControl.PlayAttachVfx();
        }
    }

    public void EatGhost()
    {
        if (m_vacuumSkeleton)
        {
            m_vacuumSkeleton.state.SetAnimation(0, ANI_NAME_EAT_GHOST, false);
        }

        if (m_vfxEatPrefab)
        {
            GameObject vfxEat = TriggerToAddVFXR.CreateAndPlayVFX(m_vfxEatPrefab, false, 0f);
            if (vfxEat)
            {
                vfxEat.transform.position = transform.position;
            }
        }
    }

    void OnDestroy()
    {
        if (m_audioSource != null)
        {
            m_audioSource.Stop();
        }
    }

    public void CatchGhost()
    {
        MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.SuckInGhost));
        m_countGhost++;
        // The count goes negative if GhostFlee runs more often than CatchGhost. From -1, a catch
        // leaves it at 0 and the effect stays off.
        if (m_countGhost > 0)
        {
            PlayActiveVFX(true);
        }
    }
    public void GhostFlee()
    {
        m_countGhost--;
        if (m_countGhost < 1)
        {
            PlayActiveVFX(false);
        }
    }

    void PlayActiveVFX(bool inActive)
    {
        // Once the vacuum is dropped, catches and flees no longer show or hide the active effect.
        if (m_isDropped) { return; }

        if (m_vfxActive)
        {
            m_vfxActive.SetActive(inActive);
        }
    }

    public void DropOnTheFloor()
    {
        Room room = SingletonBehaviour<GameController>.Instance().GetActiveRoom();
        if (room)
        {
            transform.SetParentE(room.transform, true);
        }
        else
        {
            Destroy(gameObject, 0.1f);
        }

        m_isDropped = true;
        Vector3 pos = transform.position;
        transform.position = pos;

        Rigidbody2D rb = gameObject.AddComponent<Rigidbody2D>();
        if (rb)
        {
            rb.interpolation = RigidbodyInterpolation2D.Interpolate;
        }
        // Removes the first Collider2D on this object and enables the separate m_colliderSelf
        // object instead.
        Destroy(GetComponent<Collider2D>());

        if (m_colliderSelf)
        {
            m_colliderSelf.SetActive(true);
        }
        if (m_vfxActive)
        {
            // Stopping emission lets particles already emitted play out.
            ParticleSystem[] particleSystems = m_vfxActive.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0, size = particleSystems.Length; i < size; i++)
            {
                particleSystems[i].Stop();
            }
        }
        if (m_vfxControl)
        {
            m_vfxControl.PlayDetachVfx();
        }

        if (m_audioSource != null)
        {
            m_audioSource.Stop();
        }

    }

}
