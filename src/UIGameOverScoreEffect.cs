/*
 * Drives one spinning score sprite on the game-over screen: it starts at a random angle and spin,
 * hops briefly, then flies to a target and reports back. Move starts a two-step iTween chain. Each
 * step's onComplete names the next method as a string (MoveToTarget, then OnMoveOver), so renaming
 * either breaks the chain. The final callback receives this instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameOverScoreEffect : MonoBehaviour {
    public SpriteRenderer sprite;
    public int value, type;

    private System.Action<UIGameOverScoreEffect> callback;
    private Vector3 to;
    private float rotateSpeed;

    // Use this for initialization
    void Start () {
        gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, Random.Range(0f, 359f));
        // The speed falls between 200 and 300 degrees per second.
        rotateSpeed = 200 + Random.Range(0f, 100f);
        // The integer Random.Range excludes its maximum, so this returns 0 or 1 and acts as a coin
        // flip that reverses the spin direction.
        rotateSpeed = Random.Range(0, 2) == 0 ? -rotateSpeed : rotateSpeed;
    }

    public void Move(Vector3 from, Vector3 to, System.Action<UIGameOverScoreEffect> callback) {
        transform.position = from;
        this.to = to;
        this.callback = callback;

        if (sprite != null) {
            // Only types 1 and 2 retint the sprite; any other type keeps its current color.
            switch (type) {
                case 1 :
                    sprite.color = new Color(167 / 255.0f, 247 / 255.0f, 1);
                    break;
                case 2 :
                    sprite.color = new Color(1, 103 / 255.0f, 187 / 255.0f);
                    break;
            }
        }
        // A 0.05 s hop to a random point within half a unit on x and y comes before the 0.5 s
        // flight to the target.
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0),
            "time", 0.05f,
            "easeType", iTween.EaseType.linear,
            "onComplete", "MoveToTarget"));
    }

    void MoveToTarget() {
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", to,
            "time", 0.5f,
            "easeType", iTween.EaseType.linear,
            "onComplete", "OnMoveOver"));
    }

    void OnMoveOver() {
        if (callback != null) {
            callback(this);
        }
    }

    // Update is called once per frame
    void Update() {
        gameObject.transform.Rotate(Vector3.forward, rotateSpeed * Time.deltaTime);
    }
}
