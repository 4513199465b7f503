using UnityEngine;

public class AnimEventScoreBanner : MonoBehaviour {

	[SerializeField]
	ScoreToUnlockRoom	ScriptScore;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void	AnimScoreBannerDone( AnimationEvent ae )
	{
		if( ScriptScore != null )
			ScriptScore.AnimateScoreBar();
	}
}
