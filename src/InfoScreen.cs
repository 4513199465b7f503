/*
 * Info panel that sets its title and body text and slides sideways by driving its Rigidbody2D
 * velocity, which SetIsMoving switches between moveSpeed along x and a full stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoScreen : MonoBehaviour 
{
    public Text titleText;
    public Text contentText;

    public float moveSpeed;
    private bool m_IsMoving;
    
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void FixedUpdate ()
    {
        if (m_IsMoving == true)
        {
        }
    }

    /// <summary>
    /// Needs a Rigidbody2D on this object; the Vector3 is converted to Vector2 and drops z, and a
    /// negative moveSpeed moves the panel left.
    /// </summary>
    public void SetIsMoving(bool givenBool)
    {
        m_IsMoving = givenBool;
        if (m_IsMoving == true)
        {
            gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(moveSpeed, 0f, 0f);
        }
        /// stop
        else
        {
            gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        }
    }

    public void SetTitleText(string givenText)
    {
        titleText.text = givenText;
    }

    public void SetContentText(string givenText)
    {
        contentText.text = givenText;
    }
}
