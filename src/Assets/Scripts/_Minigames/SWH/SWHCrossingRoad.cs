/*
 * Road tile whose car moves in after a failed crossing. While the tile is visible, the car moves
 * from its start toward carTargetPosition and grows toward scale 1 over carChangeLimit seconds.
 * The player touching this trigger in that state stops the scroll and becomes Dead.
 */
using UnityEngine;

public class SWHCrossingRoad : MonoBehaviour {

    #region Serialized Variables

    [SerializeField]

    private Transform carTransform;

    [SerializeField]
    private Vector3 carTargetPosition;

    #endregion

    #region Private Variables

    private SpriteRenderer spriteRenderer;

    private Vector3 carStartPosition;

    private float carStartScale;

    private float carChangeTimer, carChangeLimit = 6;

    #endregion

    // Use this for initialization
    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        carStartPosition = carTransform.localPosition;
        carStartScale = carTransform.localScale.x;
    }
	
	// Update is called once per frame
	void Update () {

        // The timer check stops the motion after 6 seconds, once the whole offset has been
        // applied.
        if (spriteRenderer.isVisible && SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.FailedCrossing) && carChangeTimer < carChangeLimit) {
                carChangeTimer += Time.deltaTime;
                carTransform.position += ((carTargetPosition - carStartPosition)) * Time.deltaTime / carChangeLimit;

                // The scale moves linearly from carStartScale to 1 on every axis. From 0.4, it
                // grows 0.1 per second over 6 seconds.
                carTransform.localScale += (new Vector3(1, 1, 1)) * (1 - carStartScale) * Time.deltaTime / carChangeLimit;

        }
                
    }

    void OnTriggerEnter2D (Collider2D collider) {
        if (collider.tag == "Player" && SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.FailedCrossing)) {
            Debug.Log("Player hit by car");
            SWHManager.Instance.ScrollLevel = false;

            // Clearing the list first leaves Dead as the only state, which the manager's Update
            // turns into the end of the game.
            SWHManager.Instance.CurrentPlayerState.Clear();
            SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.Dead);
        }
    }
}
