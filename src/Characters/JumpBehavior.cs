using UnityEngine;

namespace Characters
{
    /// <summary>
    /// How a character jumps: CharacterBase.Jump applies the jump force through it.
    /// </summary>
    public interface JumpBehavior
    {
        void Jump(GameObject gameObject, float jumpForce);
    }
}
