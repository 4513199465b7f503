/*
 * Drives a group of paintings that come off the wall, spin at speeds that change at random, and
 * pull in the character they kill. Start gathers the Painting and ActionCycleZ components under
 * each ActionRotation. Update then waits until every painting is off the wall and the follower has
 * a target before it starts rotating. In flight, each full turn of the first ActionCycleZ counts
 * as one cycle. After a random number of cycles, ChangeSpeed draws a new speed, applies it to the
 * arts at once and to the cycle rotators after m_timeDelay through Invoke. On a kill, a new parent
 * transform carries the character to the killer and then shrinks it toward a minimum scale.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;

public class FlyPainting : MonoBehaviour {
	/// <summary>
	/// Method name used by Invoke and CancelInvoke; it resolves to the parameterless
	/// SetRotationSpeed overload.
	/// </summary>
	private const string FUNC_NAME_SET_SPEED_ROTATION = "SetRotationSpeed";

	[SerializeField]
	ActionRotation[] m_arts;
	[SerializeField]
	float m_timeDelay;
	Vector3 m_currentSpeed;
	RatioValueGetter<Vector3> m_speedProvider;
	List<Painting> m_paintings = new List<Painting>();
	List<ActionCycleZ> m_rotationz = new List<ActionCycleZ>();
	[SerializeField]
	List<Vector3> m_speeds;
	/// <summary>
	/// Range of completed cycles between speed changes; the IntervalChangeSpeed setter keeps min at
	/// 1 or more and max at min or more.
	/// </summary>
	[SerializeField]
	MinMax m_cyclesChangeSpeedRange;
	int m_cyclesChangeSpeed;
	[SerializeField]
	int m_cyclesStopRotating;
	/// <summary>
	/// m_cyclesCounter counts full turns of the first rotator; m_cyclesCounterLast holds its value
	/// at the last speed change.
	/// </summary>
	int m_cyclesCounter,m_cyclesCounterLast;
	float m_lastEulerZValue;

	[SerializeField]
	public Follower m_follower;
    bool m_isBegin;

    Transform m_characterParent;
	Transform m_killer;
	[SerializeField]
	float m_speedSuck;
	[SerializeField]
	Vector3 m_rotationSpeedSuck;
	/// <summary>
	/// m_directionRotateChanged is set in ChangeSpeed when the new z speed has the opposite sign to
	/// the current one.
	/// </summary>
	bool m_isSucked,m_directionRotateChanged;

    ShadowEllipsePath m_shadows;
    [SerializeField]
    [Range(0, 1.0f)]
    float m_percentageShowShadow;
    bool m_canStopCycle;
	bool m_canScaleToFrame;
    [SerializeField]
    float m_speedScale = 10.0f;
	[SerializeField]
	float m_characterScaleMin = 0.3f;

    [SerializeField]
	AudioClip m_soundRevive, m_soundSuckPlayer;

	/// <summary>
	/// Rebuilds the provider from an array copy of the list; Start builds it again from m_speeds,
	/// so a list assigned before Start still takes effect.
	/// </summary>
	public List<Vector3> Speeds {
		set {
			m_speeds = value;
			m_speedProvider = new RatioValueGetterDifferent<Vector3>(m_speeds.ToArray());
		}
	}
	/// <summary>
	/// Example: (0, 3) becomes (1, 3); (4, 2) becomes (4, 4).
	/// </summary>
	public MinMax IntervalChangeSpeed {
		set {
			float min = Mathf.Max(1, value.Min);
			float max = Mathf.Max(min,value.Max);
			m_cyclesChangeSpeedRange = new MinMax(min, max);
		}
	}
	public int Cycles {
		set {
			m_cyclesStopRotating = value;
		}
	}

	void Start()
	{
        m_shadows = GetComponent<ShadowEllipsePath>();
		// Runs the serialized range through the same clamp as values set from outside.
		IntervalChangeSpeed = m_cyclesChangeSpeedRange;
		m_speedProvider = new RatioValueGetterDifferent<Vector3>(m_speeds.ToArray());
		foreach (var art in m_arts)
		{
			Painting temp = art.GetComponentInChildren<Painting>();
			if (temp)
			{
				m_paintings.Add(temp);
				temp.Controller = this;
			}
			ActionCycleZ tempr = art.GetComponent<ActionCycleZ>();
			if (tempr)
			{
				m_rotationz.Add(tempr);
			}
		}
        // The shadow path follows the first rotator, the same one CheckToChangeSpeed counts turns
        // on.
        if (m_shadows && m_rotationz.Count > 0)
        {
            m_shadows.Init();
            m_shadows.SetPath(m_rotationz[0]);
        }
        // Rotation stays off until CheckToStartFly succeeds.
        StartRotate(false);
        if (m_follower)
        {
            m_follower.FixedX = false;
        }
    }

	/// <summary>
	/// Plays each painting's out animation and disables its collider; CheckToStartFly turns the
	/// colliders back on once all paintings are off the wall.
	/// </summary>
	public void Revive ()
	{
		PaintingsActive();
        SingletonBehaviour<AudioManager>.Instance().Play(m_soundRevive, transform);
    }
	void LoseTarget ()
	{
		if (m_follower)
		{
			m_follower.Target = null;
		}
	}
	void Update()
	{
		if (!m_isBegin)
		{
			CheckToStartFly();
		}
		else
		{
			// Pull phase: m_characterParent exists only after KilledTheCharacter; it moves and
			// spins toward the killer until it is within 0.0001 units.
			if (m_characterParent && !m_isSucked)
			{
				m_characterParent.position = Vector2.MoveTowards(m_characterParent.position, m_killer.position,m_speedSuck * Time.deltaTime);
				m_characterParent.Rotate(m_rotationSpeedSuck * Time.deltaTime);
				// On arrival the holder is parented to the killer, track 0 stops looping, rotation
				// resumes and the painting is told about the capture.
				if (Vector2.Distance(m_characterParent.position, m_killer.position) < 0.0001f)
				{
                    m_isSucked = true;
					m_canScaleToFrame = true;
                    m_characterParent.SetParentE(m_killer, true);
                    CharacterBase cb = SingletonBehaviour<GameController>.Instance().GetCharacter();
                    if (cb)
                    {
                        SkeletonAnimation sa = cb.GetComponent<SkeletonAnimation>();
                        if (sa) {
                            sa.state.GetCurrent(0).Loop = false;
                        }
                    }
					StartRotate(true);
					Painting p = m_killer.GetComponentInParent<Painting>();
					if (p)
						p.CapturedCharacter();
				}
			}
			else if (m_canScaleToFrame && m_characterParent)
			{
				Transform tf = m_characterParent.GetChild(0);
				if (tf)
				{
					// Shrinks the holder each frame until the child's scale, including its
					// parents, reaches m_characterScaleMin. It then sets the holder scale so
					// holder times child local x equals the minimum. Example: min 0.3 and child
					// local 0.5 give a holder scale of 0.6.
					if (tf.GetLocalScaleWithParents().x > m_characterScaleMin)
					{
						// Example: m_speedScale 10 and a 0.016 s frame give a factor of 0.84 per
						// frame.
						float b = 1.0f - m_speedScale * Time.deltaTime;
						m_characterParent.localScale *= b;
					}
					else
					{
						m_characterParent.localScale = Vector2.one * (m_characterScaleMin / (tf.localScale.x > 0 ? tf.localScale.x : 1));
						m_canScaleToFrame = false;
					}
				}
			}
			// Speed changes go on during and after the pull phase.
			if (CheckToChangeSpeed())
			{
				ChangeSpeed();
			}
		}
	}

    /// <summary>
    /// True when a new full turn brings the number of cycles since the last change up to
    /// m_cyclesChangeSpeed. It always returns false with fewer than two speeds, or while a shadow
    /// run is still going.
    /// </summary>
    bool CheckToChangeSpeed()
	{
		if (m_speeds == null || m_speeds.Count < 2)
			return false;
		if (m_shadows && !m_shadows.IsOver())
		{
			return false;
		}
		bool changeSpeed = false;
        if (m_rotationz.Count > 0)
        {
            ActionCycleZ temp = m_rotationz[0];
            // Turn n+1 is counted once RadianMoved reaches 2π(n+1); for example, after 2 counted
            // cycles the rotator must pass 6π.
            if (temp.IsMoving && temp.RadianMoved >= 2.0f * Mathf.PI * (1 + m_cyclesCounter))
            {
                m_cyclesCounter++;
                if (m_cyclesCounter - m_cyclesCounterLast >= m_cyclesChangeSpeed)
                {
                    changeSpeed = true;
                }
                // After WillStopCycle, the next full turn halts the rotators and drops the
                // follower target.
                if (m_canStopCycle)
                {
                    LoseTarget();
                    RotateMoving = false;
                }
            }
        }
		return changeSpeed;
	}

	void PaintingsActive()
	{
		for (int i = 0; i < m_paintings.Count; i++)
		{
			m_paintings[i].PlayOut();
			BoxCollider2D col = m_paintings[i].GetComponentInChildren<BoxCollider2D>();
			if (col)
			{
				col.enabled = false;
			}
		}
	}

	/// <summary>
	/// Starts flight only when every painting is off the wall and the follower has a target. If the
	/// character is in either god mode, the whole object is deactivated instead.
	/// </summary>
	void CheckToStartFly()
	{
		for (int i = 0; i < m_paintings.Count; i++)
		{
			if (!m_paintings[i].IsOutOffWall)
			{
				return;
			}
		}
		if (m_follower == null) return;
		if (m_follower.Target == null) return;
		
		GameController gameController = Helper.GetGameController();
		CharacterBase character = gameController != null ? gameController.GetCharacter() : null;
		if (character)
		{
            SkillGodMode god = character.GetComponent<SkillGodMode>();
            if (god && god.IsGod)
            {
                gameObject.SetActive(false);
                return;
            }
            GodModeBase godMode = character.GetComponent<GodModeBase>();
            if (godMode && godMode.IsGod())
            {
                gameObject.SetActive(false);
                return;
            }
        }

		for (int i = 0; i < m_paintings.Count; i++)
		{
			BoxCollider2D col = m_paintings[i].GetComponentInChildren<BoxCollider2D>();
			if (col)
			{
				col.enabled = true;
			}
		}
		// Colliders come on first, then rotation starts, the first speed is drawn and the
		// follower's X is locked.
		m_isBegin = true;
		StartRotate(true);
		ChangeSpeed();
		m_follower.FixedX = true;
	}
	/// <summary>
	/// Records the current cycle count, draws how many cycles to wait (at least 1) and picks a new
	/// speed from the provider.
	/// </summary>
	void ChangeSpeed()
	{
		if(m_speeds == null || m_speeds.Count < 1)
			return;
		m_cyclesCounterLast = m_cyclesCounter;

		m_cyclesChangeSpeed = m_cyclesChangeSpeedRange.RandomBetweenInt();
		if (m_cyclesChangeSpeed < 1)
			m_cyclesChangeSpeed = 1;
		
		Vector3 rotateRandom = m_speedProvider.GetARatioValue();
		// A negative product means the two z speeds point in opposite directions; a zero current
		// speed never counts as a change.
		if (rotateRandom.z * m_currentSpeed.z < 0)
			m_directionRotateChanged = true;
		SetRotationSpeed(rotateRandom);
	}
	/// <summary>
	/// The arts get twice the drawn vector at once. m_currentSpeed keeps the drawn value, and the
	/// rotators are stopped until the delayed overload gives them its z.
	/// </summary>
	void SetRotationSpeed(Vector3 speedRotation)
	{
		Vector3 newSpeedRotation = speedRotation * 2f;

		foreach (var art in m_arts)
		{
			art.EulerAnglesSpeed = newSpeedRotation;
		}

        if (m_shadows)
        {
            m_shadows.SetEulerAnglesSpeed(newSpeedRotation);
		}
		m_currentSpeed = speedRotation;
		RotateMoving = false;
		Invoke(FUNC_NAME_SET_SPEED_ROTATION,m_timeDelay);
	}
	/// <summary>
	/// Runs after m_timeDelay. Unless a stop is pending, it restarts the rotators and starts a
	/// shadow run with probability m_percentageShowShadow; the rotators always get the current z
	/// speed.
	/// </summary>
	void SetRotationSpeed()
	{
        if (!m_canStopCycle)
        {
            RotateMoving = true;
            if (m_shadows && Random.Range(0.0f, 1.0f) < m_percentageShowShadow)
            {
                m_shadows.BeginRun();
            }
        }
		foreach (var rot in m_rotationz)
		{
			rot.SpeedEuler = m_currentSpeed.z;
		}
	}
	/// <summary>
	/// Stores the killer and disables it. If the character is dead, this removes its Rigidbody2D
	/// and wraps it in a new holder centred on its renderer bounds, under the killer's parent, for
	/// Update to pull in. The sound plays in either case.
	/// </summary>
	void KilledTheCharacter(Killer killer)
	{
		m_killer = killer.transform;
		killer.enabled = false;
		CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
		if(character && character.IsDead()){
			Destroy(character.GetComponent<Rigidbody2D>());
			LoseTarget();
			m_canScaleToFrame = false;
			m_characterParent = new GameObject("characterParent").transform;
			Renderer rd = character.GetComponent<Renderer>();
			m_characterParent.position = rd.bounds.center;
			character.transform.SetParentE(m_characterParent,true);
			m_characterParent.SetParentE(m_killer.parent,true);
			// Rotation stops during the pull and is started again when the character arrives.
			StartRotate(false);
            character.ShowShadow(false);
        }
        SingletonBehaviour<AudioManager>.Instance().Play(m_soundSuckPlayer, m_killer);
    }
	public void StartRotate (bool start)
	{
		RotateMoving = start;
		foreach (var art in m_arts)
		{
			art.IsMoving = start;
		}
	}
	/// <summary>
	/// The getter reads only the first rotator; the setter sets every rotator.
	/// </summary>
	bool RotateMoving {
		get {
			return m_rotationz[0].IsMoving;
		}
		set {
			foreach (var rot in m_rotationz)
			{
				rot.IsMoving = value;
			}
		}
	}
	/// <summary>
	/// Only the first call acts. If the rotators are idle, waiting on the delayed speed, it cancels
	/// that restart and drops the target now. Otherwise CheckToChangeSpeed stops them at the next
	/// full turn.
	/// </summary>
	public void WillStopCycle(){
		if(m_canStopCycle) return;
		m_canStopCycle = true;
		if (!RotateMoving)
		{
			CancelInvoke(FUNC_NAME_SET_SPEED_ROTATION);
			LoseTarget();
		}
	}
}
