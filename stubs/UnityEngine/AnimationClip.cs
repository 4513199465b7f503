// Stand-in for UnityEngine.AnimationClip and RuntimeAnimatorController: an animator's clips by name and length (no animation is evaluated).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
