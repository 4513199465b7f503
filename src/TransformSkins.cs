using UnityEngine;

/// <summary>
/// The skins of a character, one per level: ReplaceSkin dresses the skeleton in skin index and
/// answers whether the skin was there to put on.
/// </summary>
public class TransformSkins : MonoBehaviour
{
    [SerializeField]
    private string[] m_skinNames = new string[0];

    public bool ReplaceSkin(int index)
    {
        if (index < 0 || index >= m_skinNames.Length || string.IsNullOrEmpty(m_skinNames[index]))
        {
            return false;
        }

        Spine.Unity.SkeletonAnimation skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
        if (skeletonAnimation == null || skeletonAnimation.skeleton == null)
        {
            return false;
        }

        skeletonAnimation.skeleton.SetSkin(m_skinNames[index]);
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        return true;
    }
}
