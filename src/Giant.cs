/*
 * Kills the player by pulling them into its mouth. The first player contact plays a one-time touch
 * animation and enables detection. While contact stays and the player is below and to the left of
 * the collider bounds, SuckIn kills the character, turns off the giant's collider and starts a
 * looping suck animation, sound and particle effect at the "mouth" child. Update then pulls the
 * dead character toward the mouth at an accelerating speed. On arrival, SuckDone hides the
 * character, re-enables the collider and plays the eat animation, with the eating sound timed to
 * start after it.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

using AnimationState = Spine.AnimationState;
using Debug = UnityEngine.Debug;

public class Giant : Killer
{
    [SerializeField] public AudioClip AudioSucking;
    [SerializeField] public AudioClip AudioEating;

    private bool _detectEnable;
    private bool _flagTouched;
    private bool _sucking;

    /// <summary>
    /// Pull speed is 20 + 0.5 * 10 * t² units per second, where t is the time spent sucking, e.g.
    /// 40 after two seconds.
    /// </summary>
    private float _originalVel = 20.0f;
    private float _acc = 10.0f;
    private float _forcetime = 0.0f;

    private GameObject _vfxSuking;
	[SerializeField] private AudioClip[] m_giantSounds;

    private void Awake()
    {
        deathCause = CharacterBase.eCharacterDeathCause.DEATH_CAUSE_GIANT;
    }

    private void Start()
    {
        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
        if (skeletonAnimation)
        {
            skeletonAnimation.GetComponent<Renderer>().sortingLayerName = "Player";
            skeletonAnimation.GetComponent<Renderer>().sortingOrder = 1;
            skeletonAnimation.state.SetAnimation(0, "idle", true);
        }

        _detectEnable = false;
    }

    public override void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (_flagTouched == false)
            {
                // Nothing in this class resets _flagTouched, so the touch reaction and detection
                // enabling happen once per instance.
                _flagTouched = true;
                _detectEnable = true;
                
                PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
                if (collider)
                {
                    // Touch plays only when the player's right edge is past the giant's left edge.
                    if (other.collider.bounds.max.x > collider.bounds.min.x)
                    {
                        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
                        if (skeletonAnimation)
                        {
                            // Touch uses track 1 and starts only when that track is free, so a
                            // running touch is not restarted.
                            TrackEntry trackEntry = skeletonAnimation.state.GetCurrent(1);
                            if (trackEntry == null)
                            {
                                skeletonAnimation.Reset();
                                skeletonAnimation.state.SetAnimation(1, "touch", false);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Any non-player collision turns detection off until the next first touch.
            _detectEnable = false;
        }

		// The sound plays on every collision, player or not.
		if (m_giantSounds.Length > 0) {
			GetComponent<AudioSource>().PlayOneShot (m_giantSounds[Random.Range (0, m_giantSounds.Length)]);
		}            
    }

    private void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.tag != "Player")
            return;
        if (_detectEnable)
        {
            PolygonCollider2D collider = GetComponent<PolygonCollider2D>();
            if (collider)
            {
                // The player's position must be left of and below the collider's bounds before the
                // pull starts; detection is cleared first so it fires once.
                if (other.transform.position.x < collider.bounds.min.x)
                {
                    if (other.transform.position.y < collider.bounds.min.y)
                    {
                        _detectEnable = false;
                        SuckIn();
                    }
                }
            }
        }
    }

    public void SuckIn()
    {
        CharacterBase ci = SingletonBehaviour<GameController>.Instance().GetCharacter();
        // A missing character or one already out of control cannot be sucked in again.
        if (ci == null || ci.IsNotControl()) return;
        
        _sucking = true;
        // The collider stays off for the whole pull so no new collisions start it again; SuckDone
        // turns it back on.
        GetComponent<Collider2D>().enabled = false;
        ci.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        
        ci.Die(this, transform);

        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
        if (skeletonAnimation)
        {
            skeletonAnimation.Reset();
            // Suck, touch and eat each use their own track (2, 1 and 3).
            skeletonAnimation.state.SetAnimation(2, "suck2", true);
            
            GetComponent<AudioSource>().clip = AudioSucking;
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().Play();
        }
        
        Transform mouth = transform.Find("mouth");
        if (mouth)
        {
            if (_vfxSuking)
            {
                // Any earlier effect is removed first so only one suck effect exists.
                Destroy(_vfxSuking, 0);
            }

            _vfxSuking = Instantiate(Resources.Load("VFX/bighead_suck")) as GameObject;
            if (_vfxSuking != null)
            {
                _vfxSuking.transform.position = mouth.position;
                _vfxSuking.GetComponent<Renderer>().sortingLayerName = "FGVFX";
                _vfxSuking.GetComponent<ParticleSystem>().Play();
            }
        }
    }

    public void SuckDone()
    {
        _sucking = false;
        GetComponent<Collider2D>().enabled = true;

        CharacterBase ci = SingletonBehaviour<GameController>.Instance().GetCharacter();
        if (ci != null)
        {
            // The character is frozen and hidden rather than destroyed.
            ci.GetComponent<Rigidbody2D>().isKinematic = true;
            ci.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            ci.gameObject.SetActive(false);
        }

        if (_vfxSuking)
        {
            Destroy(_vfxSuking, 0);
        }

        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
        if (skeletonAnimation)
        {
            skeletonAnimation.Reset();
            TrackEntry trackEntry = skeletonAnimation.state.SetAnimation(3, "eat", true);
            if (trackEntry != null)
            {
                GetComponent<AudioSource>().clip = AudioEating;
                GetComponent<AudioSource>().loop = false;
                // Schedules the clip on the audio DSP clock to begin when one pass of the eat
                // animation ends, since Duration is in seconds.
                GetComponent<AudioSource>().PlayScheduled(AudioSettings.dspTime + trackEntry.animation.Duration);
            }
        }
    }

    private void Update()
    {
        if (_sucking)
        {
            CharacterBase ci = SingletonBehaviour<GameController>.Instance().GetCharacter();
            if (ci == null)
                return;
            // If the character is no longer dead, the pull stops without calling SuckDone.
            if (!ci.IsDead())
            {
                _sucking = false;
                return;
            }

            Transform mouth = transform.Find("mouth");
            if (mouth)
            {
                float step = _originalVel + 0.5f * _acc * _forcetime * _forcetime;
                Vector2 pos = Vector2.MoveTowards((Vector2) ci.transform.position, (Vector2) mouth.position,
                    Time.deltaTime * step);
                ci.transform.position = pos;
                // The comparison is exact; MoveTowards returns the target's x and y exactly once
                // it is within one step.
                if (ci.transform.position.Equals(mouth.position))
                {
                    SuckDone();
                }

                _forcetime += Time.deltaTime;
            }
        }
    }
}
