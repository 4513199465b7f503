/*
 * Plays the bird's one-shot escape animation, and its sound if present, when the player first
 * touches it. isEscaping stops it from repeating.
 */
using UnityEngine;
using Spine.Unity;

public class ZiplineBird : MonoBehaviour
{
    private static string IDLE_ANIM = "idle";
    private static string ESCAPE_ANIM = "escape";

    private bool isEscaping;

    [SerializeField]
    private SkeletonAnimation m_skeletonAnim;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!isEscaping && other.gameObject.tag == "Player")
        {
            Escape();
        }
    }

    private void Escape()
    {
        // Track 0 with loop false replaces whatever the skeleton was playing.
        m_skeletonAnim.state.SetAnimation(0, ESCAPE_ANIM, false);
        AudioSource source = GetComponent<AudioSource>();
        if (source)
        {
            source.Play();
        }
        isEscaping = true;
    }
}
