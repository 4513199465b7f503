using UnityEngine;

// On the main camera: follows m_trackTarget (the character) ahead by an offset, inside the vertical
// limits of the active room, and carries the shakes, the zooms and the follow policies that rooms
// and triggers ask for through the statics.
public class CameraFollow : MonoBehaviour
{
    public enum eShakeType
    {
        SHAKE_REVIVE,
        SHAKE_TYPE_HIT_THE_WALL,
        SHAKE_TYPE_GET_OUT_OF_GLASS,
    }

    // length (seconds) and amplitude (units) of each shake type, in the order of eShakeType
    static readonly float[] kShakeLength = { 0.5f, 0.3f, 0.4f };
    static readonly float[] kShakeDelta = { 0.15f, 0.2f, 0.1f };

    const float kDefaultOffsetX = 0.125f;
    const float kDefaultSmoothTime = 0.2f;
    const float kZoomSmoothTime = 0.5f;

    static CameraFollow s_instance;

    public Transform m_trackTarget;

    Camera m_camera;
    float m_initOrthographicSize;

    // offset of the camera from the target, as a share of the half screen (width for X, height
    // for Y); the current one eases to the one last set
    float m_offsetX = kDefaultOffsetX;
    float m_offsetY = 0f;
    float m_targetOffsetX = kDefaultOffsetX;
    float m_targetOffsetY = 0f;
    float m_offsetSmoothTime = kDefaultSmoothTime;
    float m_offsetMaxSpeed = float.PositiveInfinity;
    float m_offsetDeltaTime = 0f;   // 0: the frame's deltaTime
    float m_offsetVelocityX;
    float m_offsetVelocityY;

    float m_smoothXTime = kDefaultSmoothTime;
    float m_smoothYTime = kDefaultSmoothTime;
    float m_velocityX;
    float m_velocityY;

    // vertical limits of the room's camera area (the camera's view stays inside them)
    float m_positionYMin = float.NegativeInfinity;
    float m_positionYMax = float.PositiveInfinity;
    bool m_scrollY = true;

    CameraFollowPolicy m_policy;

    // shake
    float m_shakeDelay;
    float m_shakeTime;
    float m_shakeLength;
    float m_shakeDelta;
    Vector3 m_shakeOffset = Vector3.zero;

    // zoom
    bool m_isZooming;
    float m_zoomSize;
    float m_zoomSmoothTime;
    float m_zoomVelocity;

    public float PositionYMin
    {
        get { return m_positionYMin; }
    }

    public float PositionYMax
    {
        get { return m_positionYMax; }
    }

    public float InitOrthographicSize
    {
        get { return m_initOrthographicSize; }
    }

    void Awake()
    {
        s_instance = this;
        m_camera = GetComponent<Camera>();
        if (m_camera != null)
        {
            m_initOrthographicSize = m_camera.orthographicSize;
        }
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    static CameraFollow Current
    {
        get
        {
            if (s_instance == null && Camera.main != null)
            {
                s_instance = Camera.main.GetComponent<CameraFollow>();
            }
            return s_instance;
        }
    }

    //------------------------------------------------ statics

    public static void Shake(eShakeType type)
    {
        Shake(kShakeLength[(int)type], kShakeDelta[(int)type], 0f);
    }

    // shakes for length seconds by up to delta units, fading out, after delay seconds
    public static void Shake(float length, float delta, float delay)
    {
        CameraFollow cf = Current;
        if (cf == null)
        {
            return;
        }
        cf.m_shakeDelay = delay;
        cf.m_shakeLength = length;
        cf.m_shakeTime = length;
        cf.m_shakeDelta = delta;
    }

    public static void SetOffset(float offsetX, float offsetY)
    {
        CameraFollow cf = Current;
        if (cf == null)
        {
            return;
        }
        SetOffset(offsetX, offsetY, cf.m_offsetSmoothTime);
    }

    public static void SetOffset(float offsetX, float offsetY, float smoothTime)
    {
        SetOffset(offsetX, offsetY, smoothTime, float.PositiveInfinity);
    }

    public static void SetOffset(float offsetX, float offsetY, float smoothTime, float maxSpeed)
    {
        SetOffset(offsetX, offsetY, smoothTime, maxSpeed, 0f);
    }

    // deltaTime: the fixed step the offset eases by each frame (0 for the frame's own). Following
    // with an offset ends a follow policy (a room's fixed target or slope, as HolidayHut's ResetRun
    // and the next room's SetCameraFollow hand the camera back to the character).
    public static void SetOffset(float offsetX, float offsetY, float smoothTime, float maxSpeed, float deltaTime)
    {
        CameraFollow cf = Current;
        if (cf == null)
        {
            return;
        }
        cf.m_policy = null;
        cf.m_targetOffsetX = offsetX;
        cf.m_targetOffsetY = offsetY;
        cf.m_offsetSmoothTime = smoothTime;
        cf.m_offsetMaxSpeed = maxSpeed;
        cf.m_offsetDeltaTime = deltaTime;
    }

    // back to the size the camera started with
    public static void ZoomIn()
    {
        CameraFollow cf = Current;
        if (cf == null)
        {
            return;
        }
        ZoomIn(cf.m_initOrthographicSize, kZoomSmoothTime);
    }

    public static void ZoomIn(float size, float smoothTime)
    {
        CameraFollow cf = Current;
        if (cf == null)
        {
            return;
        }
        cf.StartZoom(size, smoothTime);
    }

    public static void ZoomOut(float size, float smoothTime)
    {
        CameraFollow cf = Current;
        if (cf == null)
        {
            return;
        }
        cf.StartZoom(size, smoothTime);
    }

    // the camera stays on target (or only along the fixed axes) and follows the character on the others
    public static void SetFixedTarget(Transform target, bool isFixedX, CameraFixedRatio ratioX, bool isFixedY, CameraFixedRatio ratioY)
    {
        CameraFollow cf = Current;
        if (cf == null || target == null)
        {
            return;
        }
        CameraFollowFixedTarget policy = new CameraFollowFixedTarget(cf);
        policy.SetFixedTarget(target, isFixedX, ratioX, isFixedY, ratioY);
        cf.m_policy = policy;
    }

    // the camera follows the character along X and climbs a slope of eulerAngleZ degrees from initPos
    public static void SetFixedEulerAngleZ(Vector2 initPos, float eulerAngleZ, CameraFixedRatio ratioX)
    {
        CameraFollow cf = Current;
        if (cf == null)
        {
            return;
        }
        CameraFollowFixedEulerAngleZ policy = new CameraFollowFixedEulerAngleZ(cf);
        policy.SetFixedEulerAngleZ(initPos, eulerAngleZ, ratioX);
        cf.m_policy = policy;
    }

    //------------------------------------------------ members

    public void SetSmoothTime(float smoothXTime, float smoothYTime)
    {
        m_smoothXTime = smoothXTime;
        m_smoothYTime = smoothYTime;
    }

    public void SetMinYAndMaxY(float minY, float maxY)
    {
        m_positionYMin = minY;
        m_positionYMax = maxY;
    }

    // whether the camera follows the character up and down inside the limits
    public void SetScrollY(bool scrollY)
    {
        m_scrollY = scrollY;
    }

    public void ResetShake()
    {
        m_shakeTime = 0f;
        m_shakeDelay = 0f;
        transform.position -= m_shakeOffset;
        m_shakeOffset = Vector3.zero;
    }

    public void ResetZoom()
    {
        m_isZooming = false;
        m_zoomVelocity = 0f;
        if (m_camera != null)
        {
            m_camera.orthographicSize = m_initOrthographicSize;
        }
    }

    public void ResetFollowPolicy()
    {
        m_policy = null;
    }

    void StartZoom(float size, float smoothTime)
    {
        m_isZooming = true;
        m_zoomSize = size;
        m_zoomSmoothTime = smoothTime;
        m_zoomVelocity = 0f;
    }

    void LateUpdate()
    {
        // nothing moves while the game is paused (timeScale 0)
        if (Time.deltaTime <= 0f)
        {
            return;
        }

        // follow from the unshaken position
        transform.position -= m_shakeOffset;
        m_shakeOffset = Vector3.zero;

        UpdateZoom();
        UpdateOffset();
        TrackTarget();
        UpdateShake();

        transform.position += m_shakeOffset;
    }

    void UpdateZoom()
    {
        if (!m_isZooming || m_camera == null)
        {
            return;
        }
        float size = Mathf.SmoothDamp(m_camera.orthographicSize, m_zoomSize, ref m_zoomVelocity, m_zoomSmoothTime);
        if (Mathf.Abs(size - m_zoomSize) < 0.001f)
        {
            size = m_zoomSize;
            m_isZooming = false;
        }
        m_camera.orthographicSize = size;
    }

    void UpdateOffset()
    {
        float deltaTime = m_offsetDeltaTime > 0f ? m_offsetDeltaTime : Time.deltaTime;
        m_offsetX = Mathf.SmoothDamp(m_offsetX, m_targetOffsetX, ref m_offsetVelocityX, m_offsetSmoothTime, m_offsetMaxSpeed, deltaTime);
        m_offsetY = Mathf.SmoothDamp(m_offsetY, m_targetOffsetY, ref m_offsetVelocityY, m_offsetSmoothTime, m_offsetMaxSpeed, deltaTime);
    }

    void TrackTarget()
    {
        if (m_policy != null)
        {
            m_policy.TrackTarget();
            return;
        }

        if (m_trackTarget == null || m_camera == null)
        {
            return;
        }

        float orthographicSize = m_camera.orthographicSize;
        Vector3 position = transform.position;

        float targetX = m_trackTarget.position.x + orthographicSize * m_camera.aspect * m_offsetX;
        float targetY = m_scrollY ? m_trackTarget.position.y + orthographicSize * m_offsetY : position.y;
        targetY = Mathf.Clamp(targetY, m_positionYMin + orthographicSize, m_positionYMax - orthographicSize);

        position.x = Mathf.SmoothDamp(position.x, targetX, ref m_velocityX, m_smoothXTime);
        position.y = Mathf.SmoothDamp(position.y, targetY, ref m_velocityY, m_smoothYTime);
        transform.position = position;
    }

    void UpdateShake()
    {
        if (m_shakeTime <= 0f)
        {
            return;
        }
        if (m_shakeDelay > 0f)
        {
            m_shakeDelay -= Time.deltaTime;
            return;
        }
        m_shakeTime -= Time.deltaTime;
        if (m_shakeTime <= 0f)
        {
            m_shakeTime = 0f;
            return;
        }
        float delta = m_shakeDelta * (m_shakeTime / m_shakeLength);
        m_shakeOffset = new Vector3(Random.Range(-delta, delta), Random.Range(-delta, delta), 0f);
    }
}
