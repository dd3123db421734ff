/*
 * Credits scene: it scrolls the camera down to a target height and pulses a "continue" prompt.
 * After an initial delay, a click fades the music and the screen out to the next scene. The fade
 * and the blackout drawing come from the Scene base class.
 */
using UnityEngine;

public class CreditsCamera : Scene
{
    private Color continueColor;
    private bool changeScene;
    private bool skipCredits;
    private bool increaseAlpha;
    private float timer;

    [SerializeField]
    private MeshRenderer continueRenderer;

    [SerializeField]
    private BackgroundMusic backgroundMusic;

    [SerializeField]
    private float cameraScrollSpeed;

    [SerializeField]
    private float initialTouchDelay;

    [SerializeField]
    private float targetYPosition;

    [SerializeField]
    private float flashLimit;

	void Start ()
    {
        this.fadeColor.a = 0f;
        this.backgroundMusic.FadeMusicIn();
        continueColor = continueRenderer.material.color;
	}

    void Update()
    {
        base.Update();
        // Scroll
        if (transform.position.y > targetYPosition)
            transform.Translate((Vector3.down) * cameraScrollSpeed * Time.deltaTime);
        // Alpha moves by 1/flashLimit per second, so each fade from 0 to 1 or back takes
        // flashLimit seconds.
        continueColor.a += Time.deltaTime / flashLimit * (increaseAlpha ? 1f : -1f);
        if (continueColor.a >= 1f)
        {
            continueColor.a = 1f;
            increaseAlpha = false;
        }
        else if (continueColor.a <= 0f)
        {
            continueColor.a = 0f;
            increaseAlpha = true;
        }
        continueRenderer.material.color = continueColor;

        // Touch control
        if (!skipCredits) 
        {
            if (initialTouchDelay >= 0f || changeScene)
            {
                timer += Time.deltaTime;
                if (initialTouchDelay >= 0f && timer >= initialTouchDelay)
                {
                    // A negative delay marks the wait as over; the value only needs to be below
                    // zero.
                    initialTouchDelay = -42f;
                }
            }

            if (Input.GetMouseButtonUp(0) && initialTouchDelay < 0f)
            {
                // Set first so that the fade-out starts only once.
                skipCredits = true;
                backgroundMusic.FadeMusicOut();
                this.StartFadeOut("TamRoom");
            }
        }
    }

    void OnGUI()
    {
        this.OnBlackOutGUI();
    }
}
