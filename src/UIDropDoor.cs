/*
 * Watches for its first collision with an object named Floor and calls ShowHouse once, until
 * ToReset clears the flag.
 */
using UnityEngine;

public class UIDropDoor : MonoBehaviour {


	protected bool m_isOnFLoor;
	public float m_delayShowHouse = 1.5f;
	public UIRoomGacha m_host;
	void OnCollisionEnter2D(Collision2D other){
		if(other.gameObject.name == "Floor"){
			// The flag keeps bounces or repeated contacts from calling ShowHouse again.
			if(!m_isOnFLoor){

				m_isOnFLoor = true;

				ShowHouse();
			}
		}
	}



	void ShowHouse(){

		if(m_host){
		}
	}

	public void ToReset(){
		m_isOnFLoor = false;
	}
}
