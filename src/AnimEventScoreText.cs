/*
 * Relays an animation event to start the game-over screen's animation after a 0.3 second delay.
 */
using UnityEngine;

public class AnimEventScoreText : MonoBehaviour
{
	[SerializeField]
	private UIGameOver uiGameOver;

	public void AnimScoreTextDone(AnimationEvent ae)
	{
		Invoke("StartAnimation", 0.3f);
	}

	void StartAnimation()
    {
		if(uiGameOver != null)
        {
			uiGameOver.StartAnimation();
		}
	}
}
