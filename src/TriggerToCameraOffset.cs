/*
 * Responds when a Player-tagged object collides with or enters this zone by sending
 * CameraFollow.SetOffset an X and Y offset, each optionally replaced by a fixed value, plus the X
 * easing time.
 */
using UnityEngine;

public class TriggerToCameraOffset : MonoBehaviour
{
    [SerializeField] bool m_fixedX;
    [SerializeField] [Range(0f, 1f)] float m_cameraOffsetX;

    [SerializeField] bool m_fixedY;
    [SerializeField] [Range(-1f, 1f)] float m_cameraOffsetY;

    [SerializeField] float m_smoothTimeX = 0.15f;


    private void OnCollisionEnter2D(Collision2D other) { Check(other.gameObject); }
    private void OnTriggerEnter2D(Collider2D other) { Check(other.gameObject); }


    private void Check(GameObject player)
    {
        if (player.CompareTag("Player"))
        {
            Triggering();
        }
    }


    public void Triggering()
    {
        // A locked axis ignores its serialized value: X becomes .125 and Y becomes 0, even if
        // m_cameraOffsetY is -0.5.
        float x = m_fixedX ? .125f : m_cameraOffsetX;
        float y = m_fixedY ? 0f : m_cameraOffsetY;

        CameraFollow.SetOffset(x, y, m_smoothTimeX);
    }
}
