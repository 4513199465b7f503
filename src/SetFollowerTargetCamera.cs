/*
 * Makes a Follower on the same object follow the main camera once the camera's x reaches this
 * object's x, and releases it once the object's local x reaches m_maxFollowedX. Reset clears the
 * target, restores the local position captured in Start and re-arms the trigger.
 */
using UnityEngine;

public class SetFollowerTargetCamera : MonoBehaviour, Resettable {

    private Follower m_follower;
    private bool m_isTriggered = false;

    [SerializeField]
    private float m_maxFollowedX = 0f;
    Vector3 m_initPos;
    /// <summary>
    /// If called before Start, m_initPos is still its default zero vector.
    /// </summary>
    public void Reset() {
        if (m_follower)
        {
            m_follower.Target = null;
        }

        transform.localPosition = m_initPos;
        m_isTriggered = false;
    }

    void Start()
    {
        m_initPos = transform.localPosition;
        m_follower = GetComponent<Follower>();
    }

    // Update is called once per frame
    void Update () {

        if (m_follower)
        {

            if (m_isTriggered)
            {
                if (m_follower.Target)
                {
                    // The release limit compares local x, while the trigger compares world x.
                    // After release the trigger stays set, so following does not restart until
                    // Reset.
                    if (transform.localPosition.x >= m_maxFollowedX)
                    {
                        m_follower.Target = null;
                    }
                }
            }
            else
            {
                Camera camera = Camera.main;
                if (camera != null)
                {
                    // Camera.main is looked up each frame until the trigger fires.
                    if (camera.transform.position.x >= transform.position.x) //camera position x が自分に追いついたら
                    {
                        m_follower.Target = (camera.transform);
                        m_isTriggered = true;
                    }
                }
            }
        }
    }
}
