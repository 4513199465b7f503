/*
 * Drives a Spine-animated plant that fires projectiles in a timer loop built from Invoke calls by
 * method name. SetFireIntervalTime cancels pending invokes and starts the cycle. Idle waits a
 * random time up to the interval, ReadyFire shows the warning and waits m_aniTimeReady, and Fire
 * plays the attack and schedules FireBall after m_aniTimeAttack. FireBall spawns one ball and then
 * either schedules Fire again for a burst or leaves the loop to the animation End handler, which
 * returns to Idle. The string constants must match the method names for Invoke to find them.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class Cannon : MonoBehaviour
{
    private const string FUN_NAME_FIRE = "Fire";
    private const string FUN_NAME_READY_FIRE = "ReadyFire";
    private const string FUN_NAME_IDLE = "Idle";
    private const string FUN_NAME_FIRE_BALL = "FireBall";

    [SerializeField]
    private Transform m_cannonBallSpawn;
    [SerializeField]
    private Transform m_cannonBall;
    private Vector2 m_speed;
    public Vector2 SpeedCannonBall
    {
        set{ m_speed = value;}
    }

	[SerializeField]
	private string m_aniIdle = "flower_idle";
	[SerializeField]
	private string m_aniReady = "flower_ready";
    [SerializeField]
    private string m_aniAttack = "flower_attack";

    [SerializeField]
    private SkeletonAnimation m_flower;
    [SerializeField]
    private float m_aniTimeReady;
    [SerializeField]
    private float m_aniTimeAttack;

    [SerializeField]
    private Direction m_directionFire;
    public Direction DirectionFire
    {
        get{ return m_directionFire;}
    }

    [SerializeField]
    private int m_amountContinuous;
    [SerializeField]
    private float m_intervalContinuous;
    private int m_countContinuous;

    private float m_intervalFire;
    [SerializeField]
    private AudioClip m_soundSpitting;

	[SerializeField]
	private GameObject m_warningAnim;

    void Start()
    {
        m_flower.useThriftMode = false;
    }

    public void SetFireIntervalTime(float seconds)
    {
        m_intervalFire = seconds;
        // Cancelling first stops an earlier cycle from running alongside the new one; Start does
        // not begin the loop, and this call does.
        CancelInvoke();
        Idle();
    }

    void Idle()
    {
        m_countContinuous = 0;
		m_flower.state.SetAnimation(0,m_aniIdle,true);
		if (m_warningAnim)
		{
			m_warningAnim.SetActive(false);
		}
        // The random delay keeps cannons that share an interval from readying in step; with an
        // interval of 2, the first ready comes somewhere between 0 and 2 seconds.
        Invoke(FUN_NAME_READY_FIRE, Random.Range(0.0f, m_intervalFire));
    }

    void ReadyFire()
    {
		m_flower.state.SetAnimation(0,m_aniReady,true);
		if (m_warningAnim)
		{
			m_warningAnim.SetActive(true);
		}
        Invoke(FUN_NAME_FIRE, m_aniTimeReady);
    }

    void Fire()
    {
        m_flower.state.SetAnimation(0, m_aniAttack, false);
		if (m_warningAnim)
		{
			m_warningAnim.SetActive(false);
		}
        // Only the last shot of a burst hooks the End event, so Idle runs once per burst. With an
        // amount of 3 the hook is added on the third Fire, when the count is 2. An amount of 0 or
        // 1 hooks every Fire and gives single shots.
        if (m_amountContinuous == 0 || (m_countContinuous + 1) == m_amountContinuous)
        {
            m_flower.state.End += FireAniOver;
        }
        Invoke(FUN_NAME_FIRE_BALL, m_aniTimeAttack);
    }

    void FireBall()
    {
        Transform newBall = (Transform)Instantiate(m_cannonBall);
        if (newBall)
        {
            newBall.name = newBall.name + "_" + m_cannonBallSpawn.parent.position.ToString();
            newBall.parent = m_cannonBallSpawn;
            newBall.localPosition = Vector3.zero;
            newBall.localScale = Vector3.one;
            Projectile proj = newBall.GetComponent<Projectile>();
            if (proj)
            {
                Vector2 speed = m_speed;
                // Right or left forces horizontal travel, with the sign taken from the direction
                // and y dropped; other directions keep the set speed unchanged.
                if (m_directionFire == Direction.RIGHT)
                {
                    speed.x = Mathf.Abs(speed.x);
                    speed.y = 0.0f;
                }
                else if (m_directionFire == Direction.LEFT)
                {
                    speed.x = - Mathf.Abs(speed.x);
                    speed.y = 0.0f;
                }
                proj.Speed = speed;
            }
            TriggerToAddVFXR trigger = GetComponent<TriggerToAddVFXR>();
            if (trigger)
            {
                trigger.Triggering(m_cannonBallSpawn.position);
            }
            GetComponent<AudioSource>().PlayOneShot(m_soundSpitting);
        }
        // The count advances even if instantiation failed, so a burst still ends.
        m_countContinuous++;
        if (m_countContinuous < m_amountContinuous)
        {
            Invoke(FUN_NAME_FIRE, m_intervalContinuous);
        }
    }

    /// <summary>
    /// Removing the handler first means each hook returns to Idle only once.
    /// </summary>
    void FireAniOver(Spine.AnimationState state, int trackIndex)
    {
        state.End -= FireAniOver;
        Idle();
    }
}
