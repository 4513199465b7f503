/*
 * Moves a companion object in along a curve, shows a hint for three seconds, then moves it back
 * out. A small state machine runs from sleep to following (started by FollowUp), to hinting once
 * the approach distance reaches zero, to unfollowing when the hint timer runs out or Unfollow is
 * called, and back to sleep. SetState calls OnStateChanged only when the state really changes, and
 * that is where parenting, child visibility, audio and animation are handled. Update advances the
 * distance and the local position every frame.
 */
using UnityEngine;


public class KAI : MonoBehaviour
{
	[SerializeField]
	public AnimationCurve	InPath;
	[SerializeField]
	public AnimationCurve	OutPath;
	[SerializeField]
	public float			InSpeed;
	[SerializeField]
	public float			OutSpeed;
	
	[SerializeField]
	public Vector2			OffsetScreenCenter;
	
	
	
	/// <summary>
	/// KSINIT is the enum's default value, so _myState holds it until Start switches to sleep.
	/// </summary>
	enum KAIState
	{		
		KSINIT,
		KSSLEEP,
		KSHINTING,
		KSFOLLOWINGUP,
		KSUNFOLLOWING
	};
	
	
	GameObject	_goFollowing;
	/// <summary>
	/// Full travel length. _curDistance counts down to 0 on the way in and back up to this value on
	/// the way out, so (start - cur) / start runs from 0 to 1 during the approach.
	/// </summary>
	float		_startDistance = 9.8f;
	float		_curDistance;
	/// <summary>
	/// Scales the curve's output into a vertical offset in the parent's local units.
	/// </summary>
	float		_yfactor = 3.0f;
	Vector2		_worldOffset;
	KAIState	_myState;
	float		_screenFadeinTimer;
	float		_hintTimer;
	
	
	/// <summary>
	/// Setting the current state again does nothing, so a second FollowUp while already following
	/// does not re-parent the object or replay the audio.
	/// </summary>
	void SetState(KAIState newState)
	{
		if(_myState != newState)
		{
			_myState = newState;
			OnStateChanged();
		}
	}
	
	void OnStateChanged()
	{
		if(_myState == KAIState.KSSLEEP)
		{
			// Resetting the distance here means the next follow always starts from the full
			// distance.
			_curDistance = _startDistance;

			transform.parent = null;
			
			_goFollowing = null;
		}
		
		if(_myState == KAIState.KSFOLLOWINGUP)
		{
			// Assigning a parent keeps the world scale by changing localScale, so the old local
			// value is written back afterwards.
			Vector3 originalScale = this.transform.localScale;
			this.transform.parent = _goFollowing.transform;
			this.transform.localScale = originalScale;
			
			// Child 0 holds the hint visuals, which stay hidden during the approach. At least one
			// child must exist, or GetChild throws.
			transform.GetChild(0).gameObject.SetActive(false);
			if(this.GetComponent<AudioSource>())
				this.GetComponent<AudioSource>().Play();
		}
		
		if(_myState == KAIState.KSUNFOLLOWING)
		{
			Animator animator	= this.transform.GetChild(0).GetComponentInChildren<Animator>();
			if(animator)
				animator.Play("ScreenScalingIn");
		}
		
		if(_myState == KAIState.KSHINTING)
		{
			transform.GetChild(0).gameObject.SetActive(true);
			// Update counts this down with Time.deltaTime, then switches to unfollowing.
			_hintTimer = 3.0f;
			
			UnityEngine.UI.Text text = transform.GetComponentInChildren<UnityEngine.UI.Text>();
			if(text)
			{
				Room activeRoom = SingletonBehaviour<GameController>.Instance().GetActiveRoom();
				if(activeRoom)
				{
					cfgKAI kai = Singleton<GameManager>.Instance().GetConfigsCenter().GetComponent<cfgKAI>();
					if(kai)
					{
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// Linear search of the config's TipMap that returns the first matching tip, or an empty string
	/// when there is no match or no cfgKAI.
	/// </summary>
	string findRoomAITip(int roomID)
	{
		string tip = string.Empty;
		
		cfgKAI kai = Singleton<GameManager>.Instance().GetConfigsCenter().GetComponent<cfgKAI>();
		if(kai)
		{
			for(int i = 0; i < kai.TipMap.Length; ++i)
			{
				if(kai.TipMap[i].RoomID == roomID)
				{
					tip = kai.TipMap[i].AITip;
					break;
				}
			}
		}
		
		return tip;
	}
	
	
	public void FollowUp(GameObject target)
	{
		_goFollowing = target;
		
		// If a camera object exists, it replaces the given target, so the companion is parented to
		// the camera.
		GameObject gameCamera = GameCamera.Instance.gameObject;
		if(gameCamera)
			_goFollowing = gameCamera;

		
		SetState(KAIState.KSFOLLOWINGUP);
	}
	
	public void Unfollow()
	{
		SetState(KAIState.KSUNFOLLOWING);
	}
	
	

	// Use this for initialization
	void Awake () 
	{
	
	}


	void Start ()
	{
		// orthographicSize is half the view height in world units, and dividing it by half the
		// screen height in pixels gives world units per pixel. For example, size 5 on a 1080-pixel
		// screen gives 5/540 ≈ 0.00926, so a 100-pixel offset becomes about 0.93 units.
		float scale = Camera.main.orthographicSize / (Screen.height / 2.0f);
		_worldOffset.y = OffsetScreenCenter.y * scale;
		
		scale = Camera.main.orthographicSize / (Screen.height / 2.0f);
		_worldOffset.x = OffsetScreenCenter.x * scale;
		
		
		SetState(KAIState.KSSLEEP);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_myState == KAIState.KSFOLLOWINGUP)
		{
			// With InSpeed 4.9 and a distance of 9.8, the approach takes 2 seconds. x goes from
			// -(9.8 + offset.x) to -offset.x while InPath is sampled from 0 to 1.
			if(_curDistance > 0)
			{
				_curDistance -= InSpeed * Time.deltaTime;
				
				float ycoord = InPath.Evaluate((_startDistance - _curDistance) / _startDistance);
				
				Vector3 pos = new Vector3(-(_curDistance + _worldOffset.x), (ycoord * _yfactor) + _worldOffset.y);
				transform.localPosition = pos;			
			}
			else
			{
				SetState(KAIState.KSHINTING);
			}
		}
		
		if(_myState == KAIState.KSUNFOLLOWING)
		{
			if(_curDistance < _startDistance)
			{
				_curDistance += OutSpeed * Time.deltaTime;
				
				// The progress is computed the same way as on the way in, so OutPath is sampled
				// from 1 back down to 0 as the object leaves.
				float ycoord = OutPath.Evaluate((_startDistance - _curDistance) / _startDistance);
			
				Vector3 pos = new Vector3(-(_curDistance + _worldOffset.x), (ycoord * _yfactor) + _worldOffset.y);
				transform.localPosition = pos;	
			}
			else
			{				
				SetState(KAIState.KSSLEEP);
			}
		}
		
		// The three checks run in order within one frame, so a hint entered earlier in this frame
		// already starts counting down now.
		if(_myState == KAIState.KSHINTING)
		{
			if(_hintTimer > 0.0f)
				_hintTimer -= Time.deltaTime;
			else
				SetState(KAIState.KSUNFOLLOWING);
		}
	}
}
