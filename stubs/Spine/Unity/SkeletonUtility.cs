// Stand-in for Spine.Unity.SkeletonUtility (spine-unity): the component that mirrors a skeleton's bones as child
// transforms under boneRoot; here only the holder of boneRoot.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtility : MonoBehaviour
    {
        public Transform boneRoot;
    }
}
