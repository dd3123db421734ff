/*
 * Bobs an object up and down at a constant speed, flipping direction every bobLimit seconds.
 * Subclasses can skip base.Update and call updateBob only when they want motion.
 */
using UnityEngine;

public class SWHBobbingPerson : MonoBehaviour {
	
	#region Protected Variables

	protected Transform transformComponent;

    private float bobTimer;

	protected float minHeightOfBob;

	protected float startingYPosition;

	protected bool increaseHeight = true;

    protected float bobLimit = .75f;

    protected float maxHeightOfBob = .3f;

	#endregion
	// Use this for initialization
	protected virtual void Start () {
		transformComponent = GetComponent<Transform>();

        startingYPosition = transformComponent.position.y;

        minHeightOfBob = -maxHeightOfBob;
    }
	
	// Update is called once per frame
	protected virtual void Update () {
		updateBob();
	}

	#region Bob Update
	protected void updateBob () {

        bobTimer += Time.deltaTime;

        // Each half-cycle moves a total of maxHeightOfBob. With 0.3 over 0.75 s, that is 0.4 units
        // per second.
        transformComponent.Translate(Vector3.up * (increaseHeight ? maxHeightOfBob : -maxHeightOfBob) * (Time.deltaTime / bobLimit));

        // The timer restarts at each flip, so rising and falling each last bobLimit seconds.
        if (bobTimer >= bobLimit && increaseHeight) {
            increaseHeight = false;
            bobTimer = 0f;
        } else if (bobTimer >= bobLimit && !increaseHeight) {
            increaseHeight = true;
            bobTimer = 0f;
        }
	}
	#endregion

}
