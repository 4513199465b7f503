/*
 * Makes a 2D body flap upward with the same force each time; dropping a prop does nothing.
 */
using UnityEngine;

namespace Characters
{
    public class FlyBase : FlyBehavior
    {
        #region 公有方法（Public Methods）
        public void Flap(GameObject gameObject, float flapForce)
        {
            Vector3 velocity = gameObject.GetComponent<Rigidbody2D>().velocity;
            // Clearing the vertical speed first keeps flap height independent of prior motion.
            velocity.y = 0;
            gameObject.GetComponent<Rigidbody2D>().velocity = velocity;
            gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.up * flapForce);
        }

        public void DropProp()
        {
        }
        #endregion
    }
}
