/*
 * Applies an upward impulse scaled by the body's mass, so the velocity change equals jumpForce
 * whatever the mass.
 */
using UnityEngine;

namespace Characters
{
    public class JumpBase : JumpBehavior
    {
        public void Jump(GameObject gameObject, float jumpForce)
        {
            gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.up * jumpForce * gameObject.GetComponent<Rigidbody2D>().mass, ForceMode2D.Impulse);
        }
    }
}
