using UnityEngine;

// Moving2D tells its listeners (on its parents and children) when it turns at an end of its range
public interface Moving2DMessageListener
{
    void OnMovingToPingPongPoint(GameObject sender);
}
