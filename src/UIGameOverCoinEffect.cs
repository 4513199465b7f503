/*
 * Flies a spinning coin sprite to a target and reports its arrival. Move places the coin, then
 * iTween nudges it up to 0.5 units off in 0.05 s. The onComplete messages then chain MoveToTarget,
 * which takes 0.5 s to reach the stored target, and then OnMoveOver, which hands this coin to the
 * caller's callback.
 */
using DG.Tweening;
using UnityEngine;

public class UIGameOverCoinEffect : MonoBehaviour
{
    public int value;
    public int type;

    private System.Action<UIGameOverCoinEffect> callback;
    private Vector3 to;
    private float rotateSpeed;

    void Start()
    {
        gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, Random.Range(0f, 359f));
        // Speed is 200 to 300 degrees per second, and the next line reverses it whenever the
        // integer Random.Range(0, 2) returns 0.
        rotateSpeed = 200f + Random.Range(0f, 100f);
        rotateSpeed = Random.Range(0, 2) == 0 ? -rotateSpeed : rotateSpeed;
    }

    public void Move(Vector3 from, Vector3 to, System.Action<UIGameOverCoinEffect> callback)
    {
        this.transform.position = from;
        this.to = to;
        this.callback = callback;
        iTween.MoveTo(gameObject, iTween.Hash("position", this.transform.position + new Vector3(Random.Range(-0.5f,0.5f), Random.Range(-0.5f, 0.5f), 0), "time", 0.05f, "easeType", iTween.EaseType.linear, "onComplete", "MoveToTarget"));
    }

    /// <summary>
    /// iTween invokes this by the name given in onComplete, so renaming it breaks the chain.
    /// </summary>
    void MoveToTarget()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", to, "time", 0.5f, "easeType", iTween.EaseType.linear, "onComplete", "OnMoveOver"));
    }

    void OnMoveOver()
    {
        if (callback != null)
            callback(this);
    }

    void Update()
    {
        gameObject.transform.Rotate(Vector3.forward, rotateSpeed * Time.deltaTime);
    }
}
