using UnityEngine;

public class DebugCharsScrollScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// 销毁
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("ERROR: Char Select Screen Destroy!");
    }


    void OnDisable()
    {
        Debug.Log("ERROR: Char Select Screen Inactive!");
    }
}
