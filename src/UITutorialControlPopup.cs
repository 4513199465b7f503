/*
 * A tutorial popup that can also play a named Spine animation on track 0. The call is ignored when
 * no skeleton is assigned.
 */
using UnityEngine;
using Spine.Unity;

public class UITutorialControlPopup : UITutorialPopup
{
	[SerializeField]
	private SkeletonAnimation		m_skeletonAnimation;

	
	public void SetAnimation( string name, bool loop )
	{
		if( null != m_skeletonAnimation )
		{
			m_skeletonAnimation.state.SetAnimation(0, name, loop);
		}
	}
}
