using UnityEngine;

// 钢琴拳 (NOWARNING fist): a piano that drops without warning; when it kills, it falls on through
// and breaks.
public class BoxingPianoFist : MonoBehaviour
{
    [SerializeField]
    private Animator m_animator;
    [SerializeField]
    private GameObject m_vfxBroken;
    [SerializeField]
    private AudioClip m_soundBroken;

    public void Killed()
    {
        if (m_animator != null)
        {
            m_animator.Play("Broken");
        }
        if (m_vfxBroken != null)
        {
            m_vfxBroken.SetActive(true);
        }
        SingletonBehaviour<AudioManager>.Instance().Play(m_soundBroken, transform);
    }
}
