/*
 * When an object tagged Player enters this trigger or collides with it, reconfigures the
 * CameraFollow on the main camera. It sets the camera's smoothing times and a vertical clamp taken
 * from two marker transforms. The clamp is first narrowed to the active room's camera range.
 * Nothing changes unless the main camera, its CameraFollow and both markers exist.
 */
using UnityEngine;

public class TriggerToSetCameraClampY : MonoBehaviour
{
    [SerializeField] private Transform minTransform;
    [SerializeField] private Transform maxTransform;
    [SerializeField] private float m_smoothXTime = 0.15f;
    [SerializeField] private float m_smoothYTime = 0.3f;
    private Vector3 m_maxNewPosition = Vector3.zero;

    void OnCollisionEnter2D( Collision2D other )
    {
        Check( other.gameObject );
    }

    void OnTriggerEnter2D( Collider2D other )
    {
        Check( other.gameObject );
    }
    void Check( GameObject player )
    {
        // Both the trigger path and the collision path go through this tag check, so any other
        // object is ignored.
        if( player.CompareTag( "Player" ) )
        {
            Triggering();
        }
    }

    void Triggering()
    {
        Camera camera = Camera.main;
        if( camera )
        {
            var cameraFollow = camera.gameObject.GetComponent<CameraFollow>();
            if( cameraFollow && minTransform && maxTransform )
            {
                cameraFollow.SetSmoothTime( m_smoothXTime, m_smoothYTime );
                float maxY = maxTransform.position.y;
                float minY = minTransform.position.y;
                // Without an active room the two marker heights are used unchanged.
                var room = SingletonBehaviour<GameController>.Instance().GetActiveRoom();
                if( room )
                {
                    //取得room相機範圍
                    Vector3 roomMaxPos = room.GetCameraMaxPosition();
                    Vector3 roomMinPos = room.GetCameraMinPosition();
                    // The room range can only narrow the clamp: a max marker at y 12 in a room
                    // whose camera max is y 10 becomes 10, while a marker at y 8 stays 8; the min
                    // is raised in the same way and never lowered.
                    if( maxY > roomMaxPos.y )
                    {
                        maxY = roomMaxPos.y;
                    }
                    if( minY < roomMinPos.y )
                    {
                        minY = roomMinPos.y;
                    }
                }
                cameraFollow.SetMinYAndMaxY( minY, maxY );
            }
        }
    }
}
