// Stand-in for UnityEngine.AnimationClip and RuntimeAnimatorController: an animator's clips by name and length, with the events keyed in them (no animation is evaluated).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

        public float length { get; set; }
        public AnimationEvent[] events { get { return m_events.ToArray(); } }

        public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
