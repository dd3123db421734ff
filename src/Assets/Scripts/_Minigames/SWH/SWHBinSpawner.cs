/*
 * Runs a mugger that pops out of an alley bin once the bin's sprite comes into view. The first
 * visible frame either removes this component, when UseThisBin is false, or clones the mugger
 * prefab at the bin's x and spawn height under the bin's parent. Later visible frames raise the
 * mugger while the shared player state holds ApproachingAlley and lower it otherwise. Sinking back
 * to the spawn height removes both the mugger and this component. When the bin leaves view with
 * the player still approaching, that state is cleared and the manager's alley mugger attack
 * starts.
 */
using UnityEngine;

public enum SWHBinMuggerDirection { NotMoving, MovingUp, MovingDown }
public class SWHBinSpawner : MonoBehaviour {

    #region Public Variables

    public bool UseThisBin;
    public SWHBinMuggerDirection MuggerDirection = SWHBinMuggerDirection.MovingUp;

    #endregion

    #region Serialized Variables

    [SerializeField]
    private GameObject muggerGO;

    [SerializeField]
    private float muggerSpawnYPosition;

    [SerializeField]
    private float muggerFinishYPosition;

    #endregion

    #region Private Variables

    private SpriteRenderer rendererComponent;

    private Transform muggerTransform;

    private bool muggerSpawned;

    private bool muggerFinishedMovingUp, checkInvisible = true;

    private float muggerMovementLimit = 1.5f;

    #endregion



    // Use this for initialization
    void Start () {
        rendererComponent = GetComponent<SpriteRenderer>();

        // The serialized heights are offsets from the bin and become world heights here, once.
        // Update compares them with the mugger's world y.
        muggerSpawnYPosition += transform.position.y;
        muggerFinishYPosition += transform.position.y;

        // In challenge play the rise takes half as long, for example 0.75 s instead of 1.5 s.
        if (NoticeBoardMessageManager.Instance.PlayingChallenge)
            muggerMovementLimit /= 2;
    }
	
	// Update is called once per frame
	void Update () {
        if (rendererComponent.isVisible) {
            checkInvisible = true;
            if (!UseThisBin) {
                Destroy(this);
                return;
            } else if (!muggerSpawned) {
                // The clone replaces the prefab reference, so the Destroy(muggerGO) below removes
                // the spawned mugger and not the prefab asset.
                muggerGO = (GameObject)Instantiate(muggerGO, new Vector3(transform.position.x, muggerSpawnYPosition, transform.position.z), Quaternion.identity);
                muggerTransform = muggerGO.GetComponent<Transform>();

                muggerTransform.parent = transform.parent;
                muggerSpawned = true;
            } else {               
                // The direction is recomputed every frame from the player state, so a NotMoving
                // set at the finish height lasts only until the next frame.
                MuggerDirection = SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.ApproachingAlley) ? SWHBinMuggerDirection.MovingUp : SWHBinMuggerDirection.MovingDown;
                if (MuggerDirection != SWHBinMuggerDirection.NotMoving) {
                    Vector3 directionVector = Vector3.up;
                    if (MuggerDirection == SWHBinMuggerDirection.MovingDown)
                        directionVector = Vector3.down;

                    // The speed is the distance divided by the time limit. With spawn 0, finish 3
                    // and limit 1.5, the mugger moves 2 units per second and takes 1.5 s to rise
                    // fully.
                    muggerTransform.Translate(directionVector * Time.deltaTime * (muggerFinishYPosition - muggerSpawnYPosition) / muggerMovementLimit);

                    if (muggerTransform.position.y >= muggerFinishYPosition) {
                        MuggerDirection = SWHBinMuggerDirection.NotMoving;
                        // Snaps to the finish height so that overshooting by one frame's step does
                        // not drift.
                        muggerTransform.position = new Vector3(transform.position.x, muggerFinishYPosition, transform.position.z);
                    }
                        else if (muggerTransform.position.y <= muggerSpawnYPosition) {
                        Destroy(muggerGO);
                        Destroy(this);
                    }
                }
            }
        } else if (!renderer.isVisible && muggerSpawned && checkInvisible) {
            checkInvisible = false;
            if (SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.ApproachingAlley)) {
                SWHManager.Instance.RemoveState(SWHPlayerStates.ApproachingAlley);
                SWHManager.Instance.ActivateAlleyMugger();
            }
        }

	}
}
