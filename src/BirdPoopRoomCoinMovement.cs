/*
 * Flies a coin toward a destination's horizontal position and hands it back to a pool on arrival.
 * Reset places the coin at a local x, and StartMoving then arms the flight from its current world
 * height. Each Update moves the coin toward the target. Until a countdown runs out, the coin moves
 * straight at a fixed speed. After that it moves at the given speed with a sine bob around its
 * starting height. Reaching the target clears both flags and returns the child coin to the pool.
 */
using UnityEngine;

public class BirdPoopRoomCoinMovement : MonoBehaviour {

    public const int MIN_MOVE_X_SPEED = 3;
    public const int MAX_MOVE_X_SPEED = 6;

    public const int INITIAL_SPEED = 8;

    /// <summary>
    /// Only the x and z of this target are used, because its y is replaced with origY every frame.
    /// </summary>
    public Transform finalDest;
    private bool isMoving;
    private bool isMovingY;

    private float sinMovementDelay;
    private float sinMovementTimeOffset;
    private float sinFrequency = 5f;
    private float sinMagnitude = 2f;

    /// <summary>
    /// World height taken in Reset and StartMoving; it is both the target height and the center of
    /// the sine bob.
    /// </summary>
    private float origY;
    private float xMoveSpeed = 0;

    public void Reset(float givenX)
    {
        isMoving = false;
        isMovingY = false;
        Vector3 temp = transform.localPosition;
        temp.y = 0;
        temp.x = givenX;
        transform.localPosition = temp;
        origY = transform.position.y;
    }

    public void StartMoving(float givenSinMovementDelay, float givenXMoveSpeed)
    {
        origY = transform.position.y;
        isMoving = true;
        sinMovementDelay = givenSinMovementDelay;
        xMoveSpeed = givenXMoveSpeed;
    }
	
	// Update is called once per frame
	void Update () {
        if (isMoving)
        {
            Vector3 startPos = transform.position;
            Vector3 endPos = finalDest.position;
            endPos.y = origY;
            float speed = xMoveSpeed;
            if (isMovingY == false)
            {
                // Before the bob starts, the speed passed to StartMoving is ignored and the coin
                // travels at 8 units per second.
                speed = INITIAL_SPEED;
            }
            Vector3 movePos = Vector3.MoveTowards(startPos,
                endPos,
                speed * Time.deltaTime);
            if (isMovingY)
            {
                // Subtracting the start time makes the sine begin at 0, so the bob starts without
                // a jump; with frequency 5 and magnitude 2 the coin swings up to 2 units above and
                // below origY, with a period of about 1.26 seconds.
                Vector3 sinMovement = Vector3.up * Mathf.Sin((Time.time - sinMovementTimeOffset) * sinFrequency) * sinMagnitude;
                movePos.y = origY + sinMovement.y;
            }
            else
            {
                sinMovementDelay -= Time.deltaTime;
                if (sinMovementDelay <= 0)
                {
                    isMovingY = true;
                    sinMovementTimeOffset = Time.time;
                }
            }
            transform.position = movePos;
            // Arrival checks only the x distance, so a y offset from the bob or any z gap does not
            // delay it.
            if (Mathf.Abs(movePos.x - endPos.x) <= 1)
            {
                isMoving = false;
                isMovingY = false;
                Destroy();
            }
        }
	}
    void Destroy()
    {
        // Child 0 is treated as the coin; if that coin has more than one child, its child at index
        // 1 is deactivated and detached before the coin goes back to the pool.
        if (gameObject.transform.childCount > 0)
        {
            GameObject coin = gameObject.transform.GetChild(0).gameObject;
            if (coin != null && coin.transform.childCount > 1)
            {
                coin.transform.GetChild(1).gameObject.SetActive(false);
                coin.transform.GetChild(1).parent = null;
            }
            SingletonBehaviour<PoolManager>.Instance().StoreCoin(coin.GetComponent<Coin>());
        }
    }
}
