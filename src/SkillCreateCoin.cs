/*
 * Makes an attached Launcher fire bursts at random intervals while the skill is active. TakeEffect
 * finds and arms the Launcher once and starts the timer loop. Update then queues a random shot
 * count toward a point offset along m_direction, and LoseEffect disarms the Launcher. The skill
 * carries over into two room types only.
 */
using UnityEngine;

public class SkillCreateCoin : SkillBase {
    protected float m_timer;
    protected bool m_isEffective;
    protected Launcher m_launcher;

    public Vector2 m_direction = Vector2.right;
    public int m_minCoinNum = 1;
    public int m_maxCoinNum = 5;
    public float m_minInterval = 1;
    public float m_maxInterval = 3;

    // Use this for initialization
    void Start () {
	
	}

    void Init() {

    }
	
	// Update is called once per frame
	void Update () {
        if (m_isEffective) {
            m_timer -= Time.deltaTime;
            // The timer starts at 0, so the first burst fires on the first active frame.
            if (m_timer < 0) {
                m_timer = Random.Range(m_minInterval, m_maxInterval);

                // Integer Random.Range excludes its maximum, hence the +1: with the defaults this
                // gives 1 to 5 coins.
                int num = Random.Range(m_minCoinNum, m_maxCoinNum + 1);
                // The Launcher must be in manual mode, because Shoot is ignored when auto-shoot is
                // on.
                m_launcher.Shoot((Vector2)transform.position + m_direction, num);
            }
        }
	}

    public void TakeEffect() {
        if (m_launcher == null) {
            m_launcher = GetComponent<Launcher>();
            if (m_launcher != null) {
                m_launcher.SetON();
            }
        }

        m_isEffective = true;
    }

    public void LoseEffect() {
        if (m_isEffective) {
            m_isEffective = false;
            if (m_launcher != null) {
                m_launcher.SetOFF();
            }
        }
    }

    public bool IsEffective() {
        return m_isEffective;
    }

    public override bool IsEffectiveNextRoom(RoomManager.RoomType roomType)
    {
        if (roomType == RoomManager.RoomType.PIRANHA_TANK || roomType == RoomManager.RoomType.BIRDPOOP_ROOM)
        {// 关卡中有水箱，则不用失效
            return true;
        }

        return false;
    }
}
