/*
 * Sets an alpha value on every child Spine skeleton and applies a configured local scale to this
 * object.
 */
using UnityEngine;
using Spine.Unity;

public class SkeletonAnimationAttribute : MonoBehaviour {
    [Range(0f, 1f)]
    [SerializeField]
    private float m_a = 0f;

    [SerializeField]
    private Vector2 m_scale = Vector2.one;
	void Start () {
        // A zero-delay Invoke runs SetAttributeValue later rather than inside Start itself.
        Invoke("SetAttributeValue", 0f);
    }

    void SetAttributeValue()
    {
        SkeletonAnimation[] skelAnims = GetComponentsInChildren<SkeletonAnimation>();
        foreach (SkeletonAnimation skelAnim in skelAnims)
        {
            // Skeletons that are not built yet are skipped and keep their alpha.
            if (skelAnim.skeleton != null)
            {
                skelAnim.skeleton.A = m_a;
            }
        }
        
        transform.localScale = m_scale;
    }
}
