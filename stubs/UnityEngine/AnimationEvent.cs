// Stands in for UnityEngine.AnimationEvent: the argument an animation clip's event passes to the method it calls.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
    }
}
