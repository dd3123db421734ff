/*
 * Runs the minigame in which hands try to grab the phone. The phone's body sleeps until the game
 * starts, and extra arms are spawned as the level timer runs. Each score change plays a ding sized
 * by the amount. FinishGame ends the round by setting the state to end, and AddScore adds points
 * to Score.
 */
using UnityEngine;

public class EyesOnThePrize : TimedMiniGame
{
    private int numberOfHands;
    [SerializeField]
    private int minNumberOfHands;
    [SerializeField]
    private int maxNumberOfHands;

    public static EyesOnThePrize Instance { get; set; }

    [SerializeField]
    private GameObject arm;

    [SerializeField]
    private GameObject phone;
    private Rigidbody2D phoneBody;

    [SerializeField]
    private GameObject smallDing;

    [SerializeField]
    private GameObject averageDing;

    [SerializeField]
    private GameObject massiveDing;

    private GameObject audioInstance;

    [SerializeField]
    private GameObject talkingBGM;

    private float score;

	// Use this for initialization
	void Start ()
    {
        Instance = this;
        phoneBody = phone.GetComponent<Rigidbody2D>();
        phoneBody.Sleep();
        base.InitMinigame();
        numberOfHands = minNumberOfHands;
        Debug.Log("Num: " + numberOfHands);
        Debug.Log("Min: " + minNumberOfHands);
        Debug.Log("Max: " + maxNumberOfHands);
        score = Score;
        Instantiate(talkingBGM);
	}

    protected override void modifyDifficulty()
    {
        minNumberOfHands += 1;
        maxNumberOfHands += 2;
        Instantiate(arm);
    }

    protected override void onGameStarted()
    {
        base.onGameStarted();
        phoneBody.WakeUp();
        FindObjectOfType<Table>().SpawnObjects();
    }

	// Update is called once per frame
	void Update () 
    {
        base.UpdateMiniGame();

        if (!GameStarted)
        {
            return;
        }

        // numberOfHands / maxNumberOfHands is the share of the hand budget already used. Another
        // arm is added whenever 1 minus the level timer's fraction exceeds that share, at most one
        // per frame. Example: 2 of 6 hands gives 0.33, so a spawn follows once 1 minus the
        // fraction passes 0.33.
        float maxHandsPercentage = (float)numberOfHands / (float)maxNumberOfHands;

        float handPercentage = TimedMiniGame.currentTimedGame.levelOverTimer.GetDecimalPercentage();

        if (handPercentage > 0 && 1 - handPercentage > maxHandsPercentage)
        {
            Instantiate(arm);
            numberOfHands++;
        }

        if (score != Score)
        {
            GameObject ding;
            // A gain of exactly 10 or 20 picks the small or average ding; any other change,
            // including a loss, picks the massive one. The previous ding is stopped first, so only
            // one plays at a time.
            if (Score - score == 10)
            {
                ding = smallDing;
            }
            else if (Score - score == 20)
            {
                ding = averageDing;
            }
            else
            {
                ding = massiveDing;
            }

            if (audioInstance != null)
            {
                audioInstance.audio.Stop();
            }

            audioInstance = (GameObject)Instantiate(ding);
        }

        score = Score;
	}

    public void FinishGame()
    {
        CurrentState = MiniGame.State.end;
    }

    public void AddScore(float value)
    {
        Score += value;
    }
}
