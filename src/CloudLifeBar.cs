/*
 * Tracks the minigame's lives as a row of cloud sprites and animates each loss. CloudNinja calls
 * ModifyLife when a life is lost, which flags the cloud at the new life count as bursting. Update
 * then grows that cloud every frame until it reaches burst size, when BurstCloud resets its scale,
 * greys it and asks the CloudNinja minigame for a particle burst. With one life left, Update also
 * pulses the first cloud's colour.
 */
using UnityEngine;

public class CloudLifeBar : MonoBehaviour
{
    //Constants and serialized fields
    const int MAX_LIVES = 3;
    const float BURST_SCALE_SPEED = 14.0f;

    [SerializeField]
    CloudNinja cloudMinigame;
    [SerializeField]
    SpriteRenderer[] cloudLifeSprites = null;

    //Member variable
    Vector2 initialCloudScale;
    /// <summary>
    /// One flag per cloud, true while that cloud is growing towards its burst.
    /// </summary>
    bool[] cloudBursting;
    int currentLives;

    //Timers
    Timer lowLifeTimer;

    //Methods
    void Start()
    {
        currentLives = MAX_LIVES;
        // Every cloud is reset to the first cloud's starting scale after it bursts.
        initialCloudScale = cloudLifeSprites[0].transform.localScale;
        cloudBursting = new bool[MAX_LIVES];
        //Init timer for low
        lowLifeTimer = new Timer(0.5f);
    }

    public void SetChallengeValues()
    {
        // Challenge play starts on a single life, so the other two clouds are hidden and the
        // low-life pulse in Update applies.
        currentLives = 1;
        cloudLifeSprites[2].gameObject.SetActive(false);
        cloudLifeSprites[1].gameObject.SetActive(false);
    }

    void Update()
    {
        //Pulsating lifeCloud opacity
        if (currentLives == 1)
        {
            lowLifeTimer.Tick(true);
            float timerPos = lowLifeTimer.GetDecimalPercentage();
            float timerMid = 0.5f;
            Color cloudColor = cloudLifeSprites[2].color;
            Color fromColor = new Color (0.8f, 0.8f, 0.8f, 0.8f);
            float lerpVal = 0.0f;

            if (timerPos >= timerMid)
            {
                // Triangle wave: a timer position of 0.25 gives 0.25 / 0.5 = 0.5, 0.5 gives 1, and
                // 0.75 gives (1 - 0.75) / 0.5 = 0.5, so the colour swings towards the dark target
                // and back each cycle.
                lerpVal = (1.0f - timerPos) / timerMid;
            }
            else
            {
                lerpVal = timerPos / timerMid;
            }

            cloudColor = Color.Lerp(fromColor, new Color(0.2f, 0.2f, 0.2f, 0.1f), lerpVal);
            cloudLifeSprites[0].color = cloudColor;
        }

        //Life cloud scaling animation
        for (int cloudLifeIncrement = MAX_LIVES - 1; cloudLifeIncrement >= 0; cloudLifeIncrement--)
        {
            if (cloudBursting[cloudLifeIncrement])
            {
                Vector2 cloudScale = cloudLifeSprites[cloudLifeIncrement].transform.localScale;
                cloudScale.x += BURST_SCALE_SPEED * Time.deltaTime;
                cloudScale.y += BURST_SCALE_SPEED * Time.deltaTime;
                cloudLifeSprites[cloudLifeIncrement].transform.localScale = cloudScale;

                // Scale grows by 14 per second on both axes until its length reaches 2.5 times the
                // starting length.
                if (cloudScale.magnitude >= (initialCloudScale * 2.5f).magnitude)
                {
                    BurstCloud(cloudLifeIncrement);
                }
            }
        }
    }

    public void ModifyLife(int value)
    {
        currentLives += value;

        if (currentLives < 0) currentLives = 0;

        if (value < 0)
        {
            //Damage
            cloudBursting[currentLives] = true;
        }
        else
        {
            //Gained life
        }

        //State checks
        if (currentLives >= MAX_LIVES)
            currentLives = MAX_LIVES;
        else if (currentLives == 0)
            MiniGame.CurrentState = MiniGame.State.end;
    }

    void BurstCloud(int index)
    {
        cloudBursting[index] = false;
        cloudLifeSprites[index].transform.localScale = initialCloudScale;
        cloudLifeSprites[index].color = new Color(0.4f, 0.4f, 0.4f, 0.8f);
        cloudMinigame.TriggerParticle(cloudLifeSprites[index].transform.position, Color.white, 4.0f);
    }
}
