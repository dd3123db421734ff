/*
 * Title text that pulses in size and alpha until the first mouse click, then hides, fades a black
 * sprite in over endFadeTimerLimit seconds and loads the set-up scene. Background music is looked
 * up only when the PlayBackgroundMusic preference is 1, which is the default, and is faded out on
 * the click.
 */
using UnityEngine;

public class TitleText : MonoBehaviour 
{
    [SerializeField]
    private TextMesh textMesh;

    private float fadeTimer;
    [SerializeField]
    private float fadeTimerLimit;
    [SerializeField]
    private float endFadeTimerLimit;
    private float endFadeTimer;

    [SerializeField]
    private float minScale;
    [SerializeField]
    private float maxScale;

    [SerializeField]
    private SpriteRenderer blackObject;

    bool isFading;

    private float currentSize;
    private float alphaValue;
    private float fadeDirection;

    private Transform transform;

    private BackgroundMusic backgroundMusic;

	// Use this for initialization
	void Start ()
    {
        fadeDirection = -1f;
        renderer.sortingLayerID = 1;
        transform = gameObject.transform;
        endFadeTimer = 0;

        if (PlayerPrefs.GetInt("PlayBackgroundMusic", 1) == 1)
        {
            backgroundMusic = FindObjectOfType<BackgroundMusic>();
        }
	}

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            isFading = true;

            if(backgroundMusic != null)
            {
                backgroundMusic.FadeMusicOut();
            }
        }

        if(isFading)
        {
            endFadeTimer += Time.smoothDeltaTime;

            // Share of the end fade elapsed: with endFadeTimerLimit 2 and 1 second elapsed, the
            // black sprite's alpha is 0.5.
            float fadeTime = 1.0f / endFadeTimerLimit * endFadeTimer;

            if(fadeTime < 0)
            {
                fadeTime = 0.0f;
            }

            blackObject.color = new Color(blackObject.color.r,
                                          blackObject.color.g,
                                          blackObject.color.b,
                                          fadeTime);

            // Loading waits 10% past the fade time, so the screen is fully black first: with a
            // limit of 2, loading starts at 2.2 seconds.
            if(endFadeTimer >= endFadeTimerLimit * 1.1f)
            {
                Application.LoadLevel("SetUpScene");
            }
        }

        if(!isFading)
        {
            // While pulsing, alpha is fadeTimer divided by fadeTimerLimit; once fading, the text
            // drops to alpha 0 and the minimum size.
            alphaValue = 1.0f / fadeTimerLimit * fadeTimer;
        }
        else
        {
            alphaValue = 0;
        }

        // Size follows alpha linearly: alpha 0.5 with minScale 1 and maxScale 3 gives 2.
        currentSize = minScale + (alphaValue * (maxScale - minScale));

        // fadeTimer starts at 0 with direction -1, so on the first frame it goes below 0 and the
        // check below turns it to count up.
        fadeTimer += Time.deltaTime * fadeDirection;

        if(!isFading)
        {
            // Direction flips once the timer passes either end; the alpha set here is what this
            // frame draws, while the size was already computed from the earlier value.
            if(fadeTimer > fadeTimerLimit)
            {
                fadeDirection = -1.0f;
                alphaValue = 1.0f;
            }

            if(fadeTimer < 0.0f)
            {
                fadeDirection = 1.0f;
                alphaValue = 0;
            }
        }
        transform.localScale = new Vector2(currentSize, currentSize);
        textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, alphaValue);
    }
}
