using UnityEngine;

// On the main camera: the death effect's zoom. ZoomIn(pos) waits ZoomInDelay, then closes in on pos
// to ZoomInRatio of the camera's size at ZoomInSpeed, holds for ZoomInLength (until Reset when it
// is 0) and opens out again; the screenshot of the death is taken ScreenshotDelay after ZoomIn.
// Times are real seconds, since the death slows the game down.
public class CameraZoom : MonoBehaviour
{
    enum eState
    {
        IDLE,
        DELAY,
        ZOOM_IN,
        ZOOM_OUT,
    }

    public bool DoZoomIn = false;
    public float ZoomInDelay = 0f;
    public float ZoomInLength = 0f;
    public float ZoomInRatio = 0.6f;
    public float ZoomInSpeed = 4f;
    public float ScreenshotDelay = 0f;

    Camera m_camera;
    CameraFollow m_follow;
    eState m_state = eState.IDLE;
    float m_timer;
    float m_screenshotTimer;
    Vector3 m_targetPos;
    float m_originSize;

    void Awake()
    {
        m_camera = GetComponent<Camera>();
    }

    public void ZoomIn(Vector2 targetPos)
    {
        if (!DoZoomIn || m_camera == null)
        {
            return;
        }

        if (m_state == eState.IDLE)
        {
            m_originSize = m_camera.orthographicSize;
        }
        m_targetPos = new Vector3(targetPos.x, targetPos.y, transform.position.z);
        m_state = eState.DELAY;
        m_timer = ZoomInDelay;
        m_screenshotTimer = ScreenshotDelay;
    }

    public void Reset()
    {
        if (m_state != eState.IDLE && m_camera != null)
        {
            m_camera.orthographicSize = m_originSize;
        }
        m_state = eState.IDLE;
        m_screenshotTimer = 0f;
        EnableFollow(true);
    }

    void Update()
    {
        float deltaTime = Time.unscaledDeltaTime;

        if (m_screenshotTimer > 0f)
        {
            m_screenshotTimer -= deltaTime;
            if (m_screenshotTimer <= 0f)
            {
                CaptureCam.Instance.Capture();
            }
        }

        switch (m_state)
        {
        case eState.DELAY:
            m_timer -= deltaTime;
            if (m_timer <= 0f)
            {
                // the camera stops following the character while it closes in
                EnableFollow(false);
                m_state = eState.ZOOM_IN;
                m_timer = ZoomInLength;
            }
            break;

        case eState.ZOOM_IN:
            float t = Mathf.Clamp01(ZoomInSpeed * deltaTime);
            m_camera.orthographicSize = Mathf.Lerp(m_camera.orthographicSize, m_originSize * ZoomInRatio, t);
            transform.position = Vector3.Lerp(transform.position, m_targetPos, t);
            if (ZoomInLength > 0f)
            {
                m_timer -= deltaTime;
                if (m_timer <= 0f)
                {
                    EnableFollow(true);
                    m_state = eState.ZOOM_OUT;
                }
            }
            break;

        case eState.ZOOM_OUT:
            m_camera.orthographicSize = Mathf.Lerp(m_camera.orthographicSize, m_originSize, Mathf.Clamp01(ZoomInSpeed * deltaTime));
            if (Mathf.Abs(m_camera.orthographicSize - m_originSize) < 0.001f)
            {
                m_camera.orthographicSize = m_originSize;
                m_state = eState.IDLE;
            }
            break;
        }
    }

    void EnableFollow(bool enable)
    {
        if (m_follow == null)
        {
            m_follow = GetComponent<CameraFollow>();
        }
        if (m_follow != null)
        {
            m_follow.enabled = enable;
        }
    }
}
