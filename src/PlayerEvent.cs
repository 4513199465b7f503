/*
 * Forwards an Inspector-configured player event to the PlayerEventMgr singleton each time a
 * Player-tagged object touches it. The handlers cover both solid and trigger colliders. Each
 * contact sends a new parameter object carrying pe and EventParam.
 */
using UnityEngine;

public class PlayerEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    [SerializeField]
    public RoDPlayerEvent pe;

    [SerializeField]
    public int EventParam = 0;


    /// <summary>
    /// This has the same body as the trigger handler below, so the event fires whichever way the
    /// collider is configured.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            PlayerEventParam pep = new PlayerEventParam();
            pep.pe = pe;
            pep.paramN = EventParam;
            Singleton<PlayerEventMgr>.Instance().SendEvent(pep);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            PlayerEventParam pep = new PlayerEventParam();
            pep.pe = pe;
            pep.paramN = EventParam;
            Singleton<PlayerEventMgr>.Instance().SendEvent(pep);
        }
    }
}
