/*
 * Cycles a Spine spider through down (2 s), looping still (5 s) and up (2 s) animations,
 * restarting from down whenever enabled.
 */
using UnityEngine;
using Spine.Unity;

public class HalloweenBlackSpider : MonoBehaviour {
    SkeletonAnimation spider;

    void Awake()
    {
        // Cached in Awake so the component exists before OnEnable first starts the cycle.
        spider = GetComponent<SkeletonAnimation>();
    }

    void OnEnable()
    {
        Down();
    }

    void Down()
    {
        spider.state.SetAnimation(0, "down", false);
        Invoke("Still", 2f);
    }

    void Still()
    {
        spider.state.SetAnimation(0, "still", true);
        Invoke("Up", 5f);
    }

    void Up()
    {
        spider.state.SetAnimation(0, "up", false);
        Invoke("Down", 2f);
    }
}
