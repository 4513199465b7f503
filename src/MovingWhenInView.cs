/*
 * Turns the assigned Action's movement on once this object's position falls inside the main
 * camera's view. Nothing in this class turns it back off.
 */
using UnityEngine;

public class MovingWhenInView : MonoBehaviour {
    [SerializeField]
    private Action m_move;

	// Use this for initialization
	void Awake () 
    {
        m_move.IsMoving = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (!m_move.IsMoving)
        {
            Camera camera = Camera.main;

            // This treats the camera as orthographic, with a half-width of aspect ×
            // orthographicSize. For example, a size of 5 at 16:9 gives about 8.9 units either
            // side.
            if (Mathf.Abs(camera.transform.position.x - this.transform.position.x) < camera.aspect * camera.orthographicSize)
            {
                if (Mathf.Abs(camera.transform.position.y - this.transform.position.y) < camera.orthographicSize)
                {
                    m_move.IsMoving = true;
                }
            }
        }
	}
}
