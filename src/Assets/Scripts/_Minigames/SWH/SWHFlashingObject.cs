/*
 * Makes a prompt that flashes and can be clicked while the player holds stateToFlashIn. While
 * visible in that state, its alpha pulses between 0 and 1, and a press and release that both land
 * on it clears the state. That click then either removes the headphones or answers the phone and
 * restarts scrolling, adding score in both cases. Hit testing uses a rectangle sized from the
 * collider in Start, after which the collider is destroyed. Once the state is gone, the sprite is
 * hidden again.
 */
using UnityEngine;

public class SWHFlashingObject : MonoBehaviour {

    #region Serialized Variables

    [SerializeField]
    private SWHPlayerStates stateToFlashIn, stateWhenPressed;

    [SerializeField]
    private bool playAnimationWhenPressed;

    [SerializeField]
    private float flashLimit;

    #endregion

    #region Private Variables

    private Transform transformComponent;

    private SpriteRenderer rendererComponent;

    private Vector2 widthHegith;

    private FadeStates currentFadeState = FadeStates.FadingIn;

    private bool objectPressed;

    private Color flashingColor = new Color(1, 1, 1, 0);
    #endregion


    // Use this for initialization
    void Start () {
        transformComponent = GetComponent<Transform>();
        rendererComponent = GetComponent<SpriteRenderer>();
        rendererComponent.color = flashingColor;


        // The size must be read before the collider is destroyed below, because isMouseOnObject
        // relies on it afterwards.
        widthHegith = new Vector2(GetComponent<BoxCollider2D>().bounds.size.x, GetComponent<BoxCollider2D>().bounds.size.y);

        Destroy(GetComponent<BoxCollider2D>());
    }
	
	// Update is called once per frame
	void Update () {
        if (rendererComponent.isVisible && SWHManager.Instance.CurrentPlayerState.Contains(stateToFlashIn)) {
            // Alpha changes at one unit per second, so a full fade in or out takes one second.
            flashingColor.a += (currentFadeState == FadeStates.FadingIn ? 1 : -1) * Time.deltaTime;
            
            if (flashingColor.a >= 1) {
                flashingColor.a = 1;
                currentFadeState = FadeStates.FadingOut;
            } else if (flashingColor.a <= 0) {
                flashingColor.a = 0;
                currentFadeState = FadeStates.FadingIn;
            }

            // A press marks the object only if it starts on it. A release off the object, or after
            // a press elsewhere, does nothing but reset the mark.
            if (Input.GetMouseButtonDown(0)) {
                if (isMouseOnObject()) {
                    objectPressed = true;
                } else {
                    objectPressed = false;
                }
            } else if (Input.GetMouseButtonUp(0)) {
                if (objectPressed && isMouseOnObject()) {
                    SWHManager.Instance.RemoveState(stateToFlashIn);
                    flashingColor.a = 0;

                    // This flag picks the headphone path; otherwise the click answers the phone
                    // and restarts scrolling.
                    if (playAnimationWhenPressed) {
                        SWHManager.Instance.IncreaseHeadphoneScore();
                        SWHManager.Instance.RemoveHeadphones();
                    } else {
                        SWHManager.Instance.IncreasePhoneScore();
                        SWHManager.Instance.ScrollLevel = true;
                    }

                }

                objectPressed = false;
            }

            rendererComponent.color = flashingColor;
        } else if (!SWHManager.Instance.CurrentPlayerState.Contains(stateToFlashIn) && flashingColor.a != 0) {
            flashingColor.a = 0;
            rendererComponent.color = flashingColor;
        }
    }

    private bool isMouseOnObject () {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // A rectangle centred on the object. Position (2, 1) with size (1, 0.5) gives x from 1.5
        // to 2.5 and y from 0.75 to 1.25. Rect.Contains checks only x and y.
        Rect objectRect = new Rect(transformComponent.position.x - widthHegith.x / 2.0f, transformComponent.position.y - widthHegith.y / 2.0f, widthHegith.x, widthHegith.y);

        if (objectRect.Contains(mousePosition)) {
            return true;
        }
        return false;
    }

}
