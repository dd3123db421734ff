/*
 * Trigger zone in front of a road crossing. It adds ApproachingCrossing when the player enters. If
 * the player leaves while still in that state, it swaps it for FailedCrossing. While visible, it
 * drives the traffic light sprite from those states.
 */
using UnityEngine;

public class SWHCrossingBefore : MonoBehaviour {

    #region Serialized Variables

    [SerializeField]
    private SpriteRenderer trafficLightRenderer;

    [SerializeField]
    private Sprite dontCrossSprite;

    [SerializeField]
    private Sprite crossSprite;
    #endregion

    #region Private Variables

    private SpriteRenderer rendererComponent;

    private bool playerEnteredCrossing;
    #endregion

    // Use this for initialization
    void Start () {
        rendererComponent = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        if (rendererComponent.isVisible) {
            // The light shows cross only after the player has entered and both states are absent,
            // meaning some other code removed ApproachingCrossing without a failure.
            if (!playerEnteredCrossing || SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.ApproachingCrossing) || SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.FailedCrossing)) {
                trafficLightRenderer.sprite = dontCrossSprite;
            } else {
                trafficLightRenderer.sprite = crossSprite;
            }
        }
	}

    void OnTriggerEnter2D (Collider2D collider) {
        if (collider.tag == "Player") {
            playerEnteredCrossing = true;
            SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.ApproachingCrossing);
        }
    }

    void OnTriggerExit2D (Collider2D collider) {
        // Leaving the zone while still approaching counts as crossing against the light.
        if (collider.tag == "Player" && SWHManager.Instance.CurrentPlayerState.Contains(SWHPlayerStates.ApproachingCrossing)) {
            SWHManager.Instance.RemoveState(SWHPlayerStates.ApproachingCrossing);
            SWHManager.Instance.CurrentPlayerState.Add(SWHPlayerStates.FailedCrossing);
        }
    }
}
