// Stand-in for Spine.Unity.SkeletonDataAsset (spine-unity): the asset holding a skeleton's setup data and its mix
// settings. No skeleton file ships, so its SkeletonData starts blank and holds what is asked for by name.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object
    {
        public float defaultMix;
        [System.NonSerialized] SkeletonData m_skeletonData;
        [System.NonSerialized] AnimationStateData m_stateData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (m_skeletonData == null) m_skeletonData = new SkeletonData { name = name };
            return m_skeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            if (m_stateData == null) m_stateData = new AnimationStateData(GetSkeletonData(true)) { DefaultMix = defaultMix };
            return m_stateData;
        }
    }
}
