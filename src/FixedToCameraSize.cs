/*
 * Scales the object so that its renderer bounds fill the main orthographic camera's view. The
 * height becomes 2·orthographicSize and the width that value times aspect. Start measures the
 * renderer's world bounds and keeps the serialized size when there is no renderer.
 */
using UnityEngine;

public class FixedToCameraSize : MonoBehaviour 
{
    [SerializeField]
    private Vector2 m_rendererSize;

    void Start()
    {
        Renderer renderer = GetComponent<Renderer>();
        if (renderer)
        {
            m_rendererSize.x = renderer.bounds.size.x;
            m_rendererSize.y = renderer.bounds.size.y;
        }

        FixedCameraSize();
    }

    void FixedCameraSize()
    {
        Camera camera = Camera.main;
        Vector2 localScale = transform.localScale;
        // Example: orthographicSize 5 with a renderer 2 units tall multiplies the y scale by 10 /
        // 2 = 5.
        localScale.y *= (camera.orthographicSize * 2) / m_rendererSize.y;
        localScale.x *= (camera.orthographicSize * 2) * camera.aspect / m_rendererSize.x;
        transform.localScale = localScale;
    }
}
