// Stand-in for Spine.Unity.SkeletonRenderer (spine-unity): the component holding a Skeleton made from its
// SkeletonDataAsset (a blank one when none is set). Nothing is drawn; the MeshRenderer it needs is added with it.
using System;
using UnityEngine;

namespace Spine.Unity
{
    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool useThriftMode;
        [NonSerialized] Skeleton m_skeleton;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get
            {
                if (skeletonDataAsset == null) skeletonDataAsset = new SkeletonDataAsset { name = name };
                return skeletonDataAsset;
            }
        }

        // Made on first use, as the engine's Awake would have made it before any other script looks.
        public Skeleton skeleton
        {
            get
            {
                if (m_skeleton == null) Reset();
                return m_skeleton;
            }
        }

        // A new skeleton in its setup pose, with the initial skin.
        public virtual void Reset()
        {
            m_skeleton = new Skeleton(SkeletonDataAsset.GetSkeletonData(false));
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
                m_skeleton.SetSkin(initialSkinName);
            m_skeleton.UpdateWorldTransform();
        }
    }
}
