// Stands in for UnityEngine.AnimationEvent: a method that a clip calls by name at a time, and the argument that method gets.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }
}
