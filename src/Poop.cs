using UnityEngine;

// 鸟屎: falls from the bird, keeping its place in the camera view while it follows the camera,
// and splats on the floor. Its Killer (death by poo) sits on the same prefab.
public class Poop : MonoBehaviour
{
    [SerializeField]
    private float m_fallSpeed = 6f;
    [SerializeField]
    private GameObject m_splatPrefab;

    public float OffsetCameraX;

    private bool m_isFollowCamera = true;

    public void SetFollowCamera(bool follow)
    {
        m_isFollowCamera = follow;
    }

    // 被技能缩小了 (the caller scales it; nothing changes here)
    public void SetScaled() { }

    void Update()
    {
        Vector3 position = transform.position;
        position.y -= m_fallSpeed * Time.deltaTime;

        Camera camera = Camera.main;
        if (m_isFollowCamera && camera != null)
        {
            position.x = camera.transform.position.x + OffsetCameraX;
        }
        transform.position = position;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer != LayerMask.NameToLayer("Floor"))
        {
            return;
        }
        if (m_splatPrefab != null)
        {
            GameObject splat = Instantiate(m_splatPrefab) as GameObject;
            splat.transform.position = transform.position;
            splat.transform.SetParent(transform.parent);
        }
        Destroy(gameObject);
    }
}
