/*
 * Waits two seconds, then starts the game controller and destroys itself.
 */
using UnityEngine;

public class UICopyright : MonoBehaviour {
    void Start(){
        Invoke("Finish",2);
    }

	void Finish () {
		SingletonBehaviour<GameController>.Instance().Begin();
		Destroy(gameObject);
	}
}
