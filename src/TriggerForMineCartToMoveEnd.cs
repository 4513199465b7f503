/*
 * Holds inspector-tunable forces for the end of a path on flat, rising and falling ground, plus a
 * forward rotation speed.
 */
using UnityEngine;

public class TriggerForMineCartToMoveEnd : MonoBehaviour
{
    public Vector2 kPathEndForceOnFlat = new Vector2( 400.0f, 0.0f );
	public Vector2 kPathEndForceOnUpSlope = new Vector2( 250.0f, 300.0f );
	public Vector2 kPathEndForceOnDownSlope = new Vector2( 200.0f, 0.0f );
	public float kForwardRotationSpeed = 10.0f; // 由多大的力度旋转掉

}
