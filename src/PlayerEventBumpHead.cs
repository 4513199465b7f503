using UnityEngine;

public class PlayerEventBumpHead : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            PlayerEventParam pep = new PlayerEventParam();

            pep.pe = RoDPlayerEvent.PE_CHABUMPHEAD;

            Singleton<PlayerEventMgr>.Instance().SendEvent(pep);
        }
    }
}
