// Stand-in for Spine.AnimationStateData (Spine runtime): the skeleton data an AnimationState plays, and the mix
// durations between animations (kept; the stand-in does not blend poses).
using System.Collections.Generic;

namespace Spine
{
    public class AnimationStateData
    {
        public SkeletonData skeletonData;
        readonly Dictionary<KeyValuePair<Animation, Animation>, float> m_mix = new Dictionary<KeyValuePair<Animation, Animation>, float>();
        float m_defaultMix;

        public AnimationStateData(SkeletonData skeletonData) { this.skeletonData = skeletonData; }
        public float DefaultMix { get { return m_defaultMix; } set { m_defaultMix = value; } }

        public void SetMix(string fromName, string toName, float duration)
        {
            SetMix(skeletonData.FindAnimation(fromName), skeletonData.FindAnimation(toName), duration);
        }

        public void SetMix(Animation from, Animation to, float duration)
        {
            m_mix[new KeyValuePair<Animation, Animation>(from, to)] = duration;
        }

        public float GetMix(Animation from, Animation to)
        {
            float duration;
            if (m_mix.TryGetValue(new KeyValuePair<Animation, Animation>(from, to), out duration)) return duration;
            return m_defaultMix;
        }
    }
}
