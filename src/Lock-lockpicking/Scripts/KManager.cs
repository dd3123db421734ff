/*
 * Moves this object to a fixed keyhole position over one second, then ends the mini-game. Unity's
 * trigger callbacks track whether the object overlaps a collider tagged "KeyholeBackground".
 * Releasing the left mouse button while overlapping starts the move. The J key starts it without
 * any overlap.
 */
using UnityEngine;

public class KManager : TimedMiniGame
{
    [SerializeField]
    private Vector3 keyholePosition;

    private Transform transformReference;

    private Vector3 moveToKeyholeTranslate;

    /// <summary>
    /// Set on trigger enter and cleared on trigger exit for the "KeyholeBackground" tag, or forced
    /// true by the J key.
    /// </summary>
    private bool collidedWithKeyhole;

    private bool moveToKeyhole;

    private float moveToKeyholeTimer;

    /// <summary>
    /// Length of the move in seconds, and the divisor that turns the offset into a velocity.
    /// </summary>
    private float moveToKeyholeLimit = 1f;

    // Use this for initialization
    void Start ()
    {
        InitMinigame();
        transformReference = gameObject.GetComponent<Transform>();
    }    
	
	// Update is called once per frame
	void Update ()
    {
        UpdateMiniGame();
        // The J key marks the keyhole as reached, so the move starts even without an overlap.
        if (Input.GetKeyDown(KeyCode.J))
        {
            collidedWithKeyhole = true;
            attemptUnlock();
        }

        if (Input.GetMouseButtonUp(0))
        {
            attemptUnlock();
        }

        if (moveToKeyhole)
        {
            updateMoveToKeyhole();
        }
    }

    private void attemptUnlock()
    {
        if (collidedWithKeyhole)
        {
            moveToKeyhole = true;
            moveToKeyholeTranslate = new Vector3(keyholePosition.x - transformReference.position.x,
                keyholePosition.y - transformReference.position.y,
                keyholePosition.z - transformReference.position.z);
            // Example: starting at (0,0,0) with the keyhole at (2,1,0) and a limit of 1, the
            // velocity is (2,1,0) per second. Calling again mid-move recomputes it but keeps the
            // running timer.
            moveToKeyholeTranslate /= moveToKeyholeLimit; 
        }
    }

    private void updateMoveToKeyhole()
    {
        moveToKeyholeTimer += Time.deltaTime;
        transformReference.Translate(moveToKeyholeTranslate * Time.deltaTime);
        // The last frame can overshoot, so the position is snapped to the keyhole before the state
        // changes.
        if(moveToKeyholeTimer >= moveToKeyholeLimit)
        {
            transformReference.position = keyholePosition;
            MiniGame.CurrentState = MiniGame.State.end;
        }
    }

    void OnGUI()
    {

    }


    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "KeyholeBackground")
        {
            collidedWithKeyhole = true;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "KeyholeBackground")
        {
            collidedWithKeyhole = false;
        }
    }
}
