/*
 * Runs the swipe-to-pop bubble minigame on top of the MiniGame base class. Each frame, held mouse
 * input becomes a world-space swipe segment, the segment is raycast against the TouchObject layer,
 * and any bubble whose CheckTouch accepts it is killed. Killing a bubble either costs a life
 * through CloudLifeBar or adds score, and shows a swipe effect and a particle burst. Particles and
 * floating texts come from pools built once in Start, so effects reuse inactive instances instead
 * of creating new ones.
 */
using UnityEngine;

public class CloudNinja : MiniGame
{
    //Constants and serialized fields
    const int MAX_BUBBLE_PARTICLES = 14;
    const int MAX_TEXT_INSTANCES = 3;
    const float SCORE_POSITION_Y = 1.8f;
    const float SCORE_SCALE = 0.2f;

    //Serialised
    [SerializeField]
    GUISkin guiSkin = null;
    [SerializeField]
    CloudLifeBar cloudLifeBar = null;
    [SerializeField]
    StudyStudentAnimation studentAnimation = null;
    [SerializeField]
    TrailRenderer swipeTrail = null;

    [SerializeField]
    GameObject bigSwipe = null;
    [SerializeField]
    GameObject littleSwipe = null;

    //Member variables
    TextMesh[] scoreTexts;
    TextMesh comboText;
    TextMesh[] penaltyTexts;
    ParticleSystem[] bubbleParticles;

    Vector2 previousSwipePosition;
    bool swiping;

    Vector2 lastHitPosition;
    //Timers
    float lowLifeTimer;

    //Methods
    void Start()
    {
        // The trail is drawn on the Foreground layer at order 100, the same as the pooled bubble
        // particles.
        swipeTrail.renderer.sortingLayerName = "Foreground";
        swipeTrail.renderer.sortingOrder = 100;

        InitializePoolObjects();

        InitMinigame();
    }

    protected override void modifyDifficulty()
    {
        // Harder difficulty is applied by dropping the life bar to a single life.
        cloudLifeBar.SetChallengeValues();
    }

    void InitializePoolObjects()
    {
        bubbleParticles = new ParticleSystem[MAX_BUBBLE_PARTICLES];
        GameObject pfab = null;

        for (int i = 0; i < MAX_BUBBLE_PARTICLES; i++)
        {
            // Loads and instantiates the prefab once per slot; each system is stopped so it only
            // plays when TriggerParticle picks it.
            pfab = Instantiate(Resources.Load<GameObject>("Prefabs/CloudNinja/BubbleParticle")) as GameObject;
            bubbleParticles[i] = pfab.GetComponent<ParticleSystem>();
            bubbleParticles[i].renderer.sortingLayerName = "Foreground";
            bubbleParticles[i].renderer.sortingOrder = 100;
            bubbleParticles[i].Stop();
        }

        //Score text
        scoreTexts = new TextMesh[MAX_TEXT_INSTANCES];
        GameObject textPrefab = Resources.Load<GameObject>("Prefabs/CloudNinja/ScoreText");
        for(int i = 0; i < MAX_TEXT_INSTANCES; i++)
        {
            scoreTexts[i] = (Instantiate(textPrefab) as GameObject).GetComponent<TextMesh>();
            scoreTexts[i].renderer.sortingLayerName = "Player";
            scoreTexts[i].gameObject.SetActive(false);
        }

        //Combo text
        comboText = (Instantiate(textPrefab) as GameObject).GetComponent<TextMesh>();
        comboText.renderer.sortingLayerName = "Player";
        comboText.gameObject.SetActive(false);

        //Penalty text
        penaltyTexts = new TextMesh[MAX_TEXT_INSTANCES];
        for (int i = 0; i < MAX_TEXT_INSTANCES; i++)
        {
            penaltyTexts[i] = (Instantiate(textPrefab) as GameObject).GetComponent<TextMesh>();
            penaltyTexts[i].renderer.sortingLayerName = "Player";
            penaltyTexts[i].gameObject.SetActive(false);
        }
    }

    void Update()
    {
        UpdateMiniGame();
        UpdateInput();
        UpdatePenaltyText();
    }

    public void ModifyScore(int value)
    {
        if (NoticeBoardMessageManager.Instance.PlayingChallenge)
        {
            // Challenge play scores four times the bubble's value, so a bubble worth 5 adds 20;
            // the total is then clamped so it never goes below zero.
            Score += value * 4;
        }
        else
        {
            Score += value;
        }

        //Clamp score to 0
        if (Score < 0)
            Score = 0;
    }

    public void ReduceLife()
    {
        ModifyLives(-1);
    }

    void UpdateInput()
    {
        if (Input.GetMouseButton(0))
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float swipeLength = Vector2.Distance(previousSwipePosition, mousePos);
            // Movements shorter than this are ignored; on a 1920-pixel-wide screen the threshold
            // is 0.192 world units, so it scales with screen width.
            float swipeThreshold = Screen.width / 10000.0f;
            float maxSwipeLength = Screen.width * 0.002f;

            // The first frame of a press only records the position, so a segment always starts
            // from a point sampled earlier in the same press.
            if (swiping)
            {
                //If too small of swipe then deny
                if (swipeLength >= swipeThreshold)
                {
                    swipeTrail.transform.position = new Vector3(mousePos.x, mousePos.y, -1.0f);
                    RaycastArea(previousSwipePosition, mousePos);
                }
            }
            else
            {
                //First swipe, register pos only
                swiping = true;
            }

            // Updated even after a too-short move, so the next segment starts at the latest
            // sampled point.
            previousSwipePosition = mousePos;
        }
        else
        {
            swiping = false;
        }
    }

    void RaycastArea(Vector2 startPosition, Vector2 endPosition)
    {
        int layerMask = 1 << LayerMask.NameToLayer("TouchObject");

        //If equals then you are stationary, give raycast a length
        float raycastLength = 0.5f;
        // A stationary press still casts 0.5 units instead of a zero length.
        if (startPosition != endPosition)
        {
            raycastLength = Vector2.Distance(startPosition, endPosition);
        }

        //Raycast
        RaycastHit2D[] hits = Physics2D.RaycastAll(startPosition, endPosition - startPosition, raycastLength, layerMask);
        for (int i = 0; i < hits.Length; i++)
        {
            // The code assumes every collider hit on the TouchObject layer carries a BubbleBase;
            // the bubble itself decides through CheckTouch whether the segment counts.
            BubbleBase bubble = hits[i].collider.GetComponent<BubbleBase>();
            if (bubble.CheckTouch(startPosition, endPosition))
            {
                KillBubble(bubble);
            }
        }
    }

    void TriggerPenaltyText(Vector2 screenPosition)
    {
        // Uses the first inactive slot of three; when all three are showing, no penalty text
        // appears.
        for (int i = 0; i < penaltyTexts.Length; i++)
        {
            if (!penaltyTexts[i].gameObject.activeSelf)
            {
                penaltyTexts[i].transform.position = screenPosition;
                penaltyTexts[i].color = Color.red;
                Color penaltyColor = penaltyTexts[i].renderer.material.color;
                // Alpha is restored to 1 because UpdatePenaltyText fades the material while the
                // text is shown.
                penaltyColor.a = 1;
                penaltyTexts[i].renderer.material.color = penaltyColor;
                penaltyTexts[i].text = "-LIFE";
                penaltyTexts[i].gameObject.SetActive(true);
                break;
            }
        }
    }

    void UpdatePenaltyText()
    {
        for (int i = 0; i < penaltyTexts.Length; i++)
        {
            if (penaltyTexts[i].gameObject.activeSelf)
            {
                //Scroll up
                penaltyTexts[i].transform.Translate(-Vector2.up * (1.5f * Time.deltaTime));

                //Fade out
                Color penaltyColor = penaltyTexts[i].renderer.material.color;
                penaltyColor.a -= 0.5f * Time.deltaTime;
                penaltyTexts[i].renderer.material.color = penaltyColor;

                //Switch off when invisible
                if (penaltyTexts[i].transform.position.y < 0)
                {
                    penaltyTexts[i].gameObject.SetActive(false);
                }
            }
        }
    }

    void KillBubble(BubbleBase bubble)
    {
        lastHitPosition = bubble.transform.position;

        //Penalty vs positive
        Color particleColor = Color.white;
        // Cutting a positive bubble shows -LIFE and costs a life with a white burst; any other
        // bubble gives a grey burst and adds its ScoreValue.
        if (bubble.IsPositiveBubble)
        {
            TriggerPenaltyText(bubble.transform.position);
            ModifyLives(-1);
        }
        else
        {
            particleColor = Color.gray;
            ModifyScore(bubble.ScoreValue);
        }

        //Effects
        if (bubble.GetType() == typeof(SplitBubble))
        {
            Instantiate(littleSwipe);
        }
        else
        {
            Instantiate(bigSwipe);
        }
        TriggerParticle(bubble.transform.position, particleColor);
    }

    public void TriggerParticle(Vector3 worldPosition, Color particleColor, float gravityValue = 1.2f)
    {
        for (int i = 0; i < MAX_BUBBLE_PARTICLES; i++)
        {
            // A slot is reused if it has stopped or its renderer is off screen; if all 14 are busy
            // and visible, no burst plays. Gravity defaults to 1.2, while CloudLifeBar passes 4
            // for cloud bursts.
            if (!bubbleParticles[i].isPlaying || !bubbleParticles[i].renderer.isVisible)
            {
                bubbleParticles[i].transform.position = worldPosition;
                bubbleParticles[i].startColor = particleColor;
                bubbleParticles[i].gravityModifier = gravityValue;
                bubbleParticles[i].Play();
                break;
            }
        }
    }

    void ModifyLives(int value)
    {
        cloudLifeBar.ModifyLife(value);
    }
}
