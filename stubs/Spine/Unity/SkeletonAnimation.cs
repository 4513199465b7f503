// Stand-in for Spine.Unity.SkeletonAnimation (spine-unity): a SkeletonRenderer whose AnimationState the frame loop
// moves on each Update by Time.deltaTime * timeScale, so its Start/End/Complete/Event callbacks fire from the loop.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1;
        public bool loop;
        [SerializeField] string _animationName;
        [NonSerialized] Spine.AnimationState m_state;

        public Spine.AnimationState state
        {
            get
            {
                if (m_state == null) Reset();
                return m_state;
            }
        }

        // The animation on track 0; setting it plays that animation there (looping as loop says), or clears the track.
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                _animationName = value;
                if (value == AnimationName) return;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        // A new skeleton and a new AnimationState (callbacks added to the old one are not carried over), then the
        // initial animation.
        public override void Reset()
        {
            base.Reset();
            m_state = new Spine.AnimationState(SkeletonDataAsset.GetAnimationStateData());
            if (!string.IsNullOrEmpty(_animationName))
            {
                m_state.SetAnimation(0, _animationName, loop);
                m_state.Apply(skeleton);
            }
        }

        public virtual void Update()
        {
            float deltaTime = Time.deltaTime * timeScale;
            skeleton.Update(deltaTime);
            state.Update(deltaTime);
            state.Apply(skeleton);
            skeleton.UpdateWorldTransform();
        }
    }
}
