/*
 * Flag marker that is tinted red at Start, then turns green and plays checkPointSound through its
 * AudioSource each time a Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class Flag: MonoBehaviour {

    public AudioClip checkPointSound;

    // Use this for initialization
    void Start () {
        gameObject.GetComponent<SpriteRenderer>().material.color = Color.red;
    }
  
    void Update()
    {     
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            gameObject.GetComponent<SpriteRenderer>().material.color = Color.green;
            this.GetComponent<AudioSource>().clip = checkPointSound;
            this.GetComponent<AudioSource>().Play();
        }
    }
}
