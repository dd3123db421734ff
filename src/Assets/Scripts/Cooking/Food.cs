/*
 * Drives one pooled ingredient: PoolInitialize hides it, Initialize drops it with a given gravity,
 * and Update each frame resets it when it leaves the play area, fades it out after RemoveFromBowl,
 * plays the meal glow while InBowl, or runs an idle timeout outside the bowl. Glow, Grab,
 * SetInBowl and RemoveFromBowl switch between these modes, and Reset returns every flag to its
 * pooled state with physics asleep.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
    public bool IsActive { get; set; }
    public bool InBowl { get; private set; }
    /// <summary> The duration of the glowing alpha to peak and few seconds after starting glow. </summary>
    public float GlowDuration
    {
        get
        {
            return GLOW_DURATION;
        }
    }

    private const float GLOW_DURATION = 1.0f;
    private const int GLOW_REPEAT = 0;
    private const float IDLE_TIME = 5.0f;

    [SerializeField]
    private GameObject glowObject = null;
    private Color targetColor;
    private float glowTimer = 0;
    private float glowCooldownTimer;
    private float idleTimer;
    private int glowRepeat = 0;
    private bool beingRemoved = false;

    private bool isGlowing = false;
    private bool isSelected = false;
    private bool isIdle = false;

    public void PoolInitialize()
    {
        if (glowObject != null)
        {
            glowObject.SetActive(false);
            // Each call enlarges the glow object by another 8 percent, so repeated calls compound.
            glowObject.transform.localScale *= 1.08f;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Initialization when food is about to spawn from hand.
    /// </summary>
    public void Initialize(float gravityScale)
    {
        IsActive = true;
        // Bring into existence
        gameObject.SetActive(true);

        targetColor.a = 0;
        // Starts it falling at one unit per second; WakeUp then makes the body simulate again
        // after Reset put it to sleep.
        rigidbody2D.velocity = -Vector2.up;
        rigidbody2D.gravityScale = gravityScale;
        renderer.material.color = Color.white;
        GetComponent<Collider2D>().enabled = true;
        rigidbody2D.WakeUp();
    }

    /// <summary>
    /// Reset to starting stage with position, velocity, and color. Also set active state to false
    /// </summary>
    private void Reset()
    {
        // Reset variables
        IsActive = false;
        InBowl = false;
        beingRemoved = false;
        isSelected = false;
        isIdle = false;
        isGlowing = false;
        glowTimer = 0;
        idleTimer = 0;

        // Set states
        renderer.material.color = Color.white;
        gameObject.SetActive(false);
        glowObject.SetActive(false);

        // Change position and state of physics server
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.Sleep();
        // Parks it at (0, 20), on the edge of the play bounds; with IsActive already false, Update
        // returns before the bounds test, so it stays parked.
        transform.position = Vector2.up * 20;
    }


    private void Update()
    {
        // This early return also lets the hand carry a parked food without the bounds test
        // resetting it.
        if (IsActive == false)
        {
            return;
        }

        // The play area is x in (-20, 20) and y in (-10, 20).
        if (transform.position.y <= -10 || transform.position.y >= 20
            || transform.position.x <= -20 || transform.position.x >= 20)
        {
            Reset();
            return;
        }

        if (beingRemoved)
        {
            Color renColor = renderer.material.color;
            // Alpha falls by one per second, so an opaque food vanishes in about a second before
            // Reset.
            renColor.a -= 1 * Time.deltaTime;
            renderer.material.color = renColor;
            if (renColor.a < 0)
            {
                Reset();
            }
        }
        else if (InBowl)
        {
            UpdateInBowl();
        }
        else
        {
            UpdateOutBowl();
        }
    }

    private void UpdateInBowl()
    {
        // Cooldown to get next glow
        if (glowCooldownTimer > 0)
        {
            glowCooldownTimer -= Time.deltaTime;
        }

        // Glowing color update
        if (isGlowing)
        {
            glowTimer -= Time.deltaTime;
            float cutoffPoint = 0.5f; // seconds to stay at peak highlight
            Color glow = Color.white;
            glow.a = 0;
            if (glowTimer >= cutoffPoint)
            {
                // With glowTimer starting at 1.0: at 0.75 the fraction is 0.5, at 0.5 it reaches
                // the full target color, and below that the second branch fades back to clear,
                // halfway there at 0.25.
                float percentageFromTarget = 1.0f - ((glowTimer - cutoffPoint) / cutoffPoint);
                glow = Color.Lerp(new Color(0, 0, 0, 0), targetColor, percentageFromTarget);
            }
            else if (glowTimer > 0)
            {
                glow = Color.Lerp(targetColor, new Color(0, 0, 0, 0), 1.0f - (glowTimer / cutoffPoint));
            }
            else
            {
                glow.a = 0;
                isGlowing = false;
                glowRepeat = 0;
                if (glowObject != null)
                {
                    glowObject.SetActive(false);
                }
            }

            glowObject.renderer.material.color = glow;
        }
    }

    private void UpdateOutBowl()
    {
        if (isIdle)
        {
            idleTimer -= Time.deltaTime;
            if (idleTimer < 0)
            {
                RemoveFromBowl();
            }
        }
        else if (rigidbody2D.velocity.magnitude == 0)
        {
            // An exactly zero speed marks the food as resting; if it is not grabbed or put in the
            // bowl within IDLE_TIME seconds, it starts the same fade as RemoveFromBowl.
            isIdle = true;
            idleTimer = IDLE_TIME;
        }
    }

    public void Glow(Color mealColor)
    {
        isGlowing = true;
        glowTimer = GLOW_DURATION;
        targetColor = mealColor;
        glowCooldownTimer = 0;
        glowObject.SetActive(true);
    }

    public void RemoveFromBowl()
    {
        beingRemoved = true;
        // Disabling the collider and gravity and sleeping the body keeps the food in place while
        // Update fades it.
        GetComponent<Collider2D>().enabled = false;
        rigidbody2D.gravityScale = 0;
        rigidbody2D.Sleep();
    }

    public void SetSelected(bool value)
    {
        isSelected = value;
    }

    public void Grab()
    {
        if (isIdle)
        {
            isIdle = false;
            // Grabbing an idle food cancels its timeout and restores opaque white.
            renderer.material.color = Color.white;
        }
    }

    public void SetInBowl(bool value)
    {
        InBowl = value;
        if (value)
        {
            // Bring out of deep sleep
            isIdle = false;
        }
        else
        {
            isGlowing = false;
            glowTimer = 0;
            glowObject.SetActive(false);
        }
    }
}
