using UnityEngine;

public class Points : MonoBehaviour {

    /// <summary>
    /// Amount of time that the score stays opaque.
    /// </summary>
    private float alphaTimer;
    /// <summary>
    /// Amount of time it takes for the score to fade.
    /// </summary>
    private float fadeTimer;
    /// <summary>
    /// Rate at which the score ascends.
    /// </summary>
    private float ascentSpeed;
    /// <summary>
    /// Internal timer
    /// </summary>
    private float timer;
    /// <summary>
    /// Sprite renderer
    /// </summary>
    private SpriteRenderer spriteRenderer;

    // Called on creation.
    void Start()
    {
        timer = 0;
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        alphaTimer = 0.3f;
        fadeTimer = 0.3f;
        ascentSpeed = 1.0f;
        // The object stays hidden until spawnPoints activates it.
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step.
        timer += Time.deltaTime;
        float valueToFade = timer - alphaTimer;
        // The factors of 10 cancel, so alpha = 1 - (timer - alphaTimer) / fadeTimer. With 0.3 and
        // 0.3, it is above 1 until 0.3s and reaches 0 at 0.6s.
        float alphaRemaining = 1 - 1 / (fadeTimer * 10) * (valueToFade * 10);

        if( alphaRemaining < 0)
        {
            alphaRemaining = 0;
        }

        spriteRenderer.color = new Color(1, 1, 1, 1 * alphaRemaining);

        Vector3 scoreMovement = new Vector3(0, ascentSpeed * Time.deltaTime, 0);
        transform.Translate(scoreMovement);

        // With the defaults, the object hides at 1.6s.
        if(timer > fadeTimer + alphaTimer + 1.0f)
        {
            gameObject.SetActive(false);
        }
    }

    public void spawnPoints(Vector3 spawnPosition)
    {
        timer = 0;

        gameObject.SetActive(true);

        transform.position = spawnPosition;
    }

    public void spawnPoints(Vector3 spawnPosition, float fadeTime)
    {
        spawnPoints(spawnPosition);

        // This sticks for later spawns too, because spawnPoints(Vector3) never restores the 0.3
        // default.
        fadeTimer = fadeTime;
    }
}
