using UnityEngine;

// On the main camera: in the main room the camera glides between the main room (where it starts)
// and the room gallery (the doors screen, whose staged door plays its sound only there), and tells
// the tutorial and the doors where it is.
public class CameraMove : MonoBehaviour
{
    enum eLocation
    {
        MAIN_ROOM,
        ROOM_GALLERY,
    }

    [SerializeField] float m_smoothTime = 0.3f;

    eLocation m_location = eLocation.MAIN_ROOM;
    Vector3 m_mainRoomPosition;
    Vector3 m_targetPosition;
    Vector3 m_velocity;
    bool m_isMoving;

    void Awake()
    {
        m_mainRoomPosition = transform.position;
    }

    public bool IsAtMainRoom()
    {
        return m_location == eLocation.MAIN_ROOM && !m_isMoving;
    }

    public bool IsAtRoomGallery()
    {
        return m_location == eLocation.ROOM_GALLERY && !m_isMoving;
    }

    public bool IsAtDoorsScreen()
    {
        return IsAtRoomGallery();
    }

    public void MoveToMainRoom()
    {
        MoveTo(eLocation.MAIN_ROOM, m_mainRoomPosition);
    }

    public void MoveToRoomGallery(Vector3 position)
    {
        MoveTo(eLocation.ROOM_GALLERY, position);
    }

    void MoveTo(eLocation location, Vector3 position)
    {
        m_location = location;
        m_targetPosition = new Vector3(position.x, position.y, transform.position.z);
        m_velocity = Vector3.zero;
        m_isMoving = true;
    }

    void Update()
    {
        if (!m_isMoving || Time.unscaledDeltaTime <= 0f)
        {
            return;
        }
        Vector3 position = transform.position;
        position.x = Mathf.SmoothDamp(position.x, m_targetPosition.x, ref m_velocity.x, m_smoothTime, float.PositiveInfinity, Time.unscaledDeltaTime);
        position.y = Mathf.SmoothDamp(position.y, m_targetPosition.y, ref m_velocity.y, m_smoothTime, float.PositiveInfinity, Time.unscaledDeltaTime);
        if ((position - m_targetPosition).sqrMagnitude < 0.0001f)
        {
            position = m_targetPosition;
            m_isMoving = false;
        }
        transform.position = position;
    }
}
