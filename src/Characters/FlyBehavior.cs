using UnityEngine;

namespace Characters
{
    /// <summary>
    /// What lets a character fly: CharacterBase.Flap lifts through it and StopFly drops the prop.
    /// </summary>
    public interface FlyBehavior
    {
        void Flap(GameObject gameObject, float flapForce);

        void DropProp();
    }
}
