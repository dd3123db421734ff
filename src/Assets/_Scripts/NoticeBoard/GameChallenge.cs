/*
 * Runs one notice-board challenge card that groups up to three games, shows a grad-cap rating, and
 * pulses its sprite when asked to draw attention. Awake locks the card. GameLevelControl then
 * fills its game slots through AddGame and calls InitializeChallenge, which loads the stored
 * rating from the achievement entry keyed by the challenge name. Raising the rating writes it back
 * to that entry and, at one cap or more, asks GameLevelControl to unlock the next level. Touching
 * an unlocked card while the camera is in the stats state queues the challenge with the message
 * manager.
 */
using UnityEngine;

public class GameChallenge : SpriteButton {

    private const int MAX_GAMES = 3;
    private const int PASS_CAP_SCORE = 1;

	[SerializeField] private string challengeName = "NO NAME";
	[SerializeField] private GameObject[] gradCaps;
	
    /// <summary>
    /// Indexed in parallel with ChallengeGames, so the modifier in slot i belongs to the game
    /// AddGame placed in slot i.
    /// </summary>
    [SerializeField] private float[] challengeDifficultyModifiers = new float[MAX_GAMES];

	[SerializeField] private Color cardVisibleColor;
	[SerializeField] private Color cardShadowColor;

	private GameObject gradcapsObject;

	private SpriteRenderer spriteRenderer;

	private bool flashNote;

	private int flashCharges;

	private Timer flashNoteTimer;
	
	// Use this for initialization
	void Awake () {
		

		spriteRenderer = GetComponent<SpriteRenderer>();
		gradcapsObject = transform.FindChild("GradCapScore").gameObject;

        // Must exist before AddGame or GetDifficultyMod runs; all three slots start null, and
        // AddGame fills the first null one.
        ChallengeGames = new GameEvent[MAX_GAMES];
		GetComponentInChildren<TextMesh>().text = challengeName;
		
		// SetLocked reads spriteRenderer and gradcapsObject, so it has to come after both lookups
		// above.
		SetLocked(true);
		
		flashNoteTimer = new Timer(1.5f);


	}

    public void InitializeChallenge()
    {
        AchievementEntry entry = TamControl.Achievements.GetEntry(challengeName, false);
        SetGradCapScore(entry.HighestRating);
    }
	
	void Update()
	{
		if(flashNote)
		{
			// Each full timer period (1.5 s here) spends one charge, so the five charges from
			// FlashNote give five pulses before flashing stops.
			if(flashNoteTimer.Tick(true))
			{
				flashCharges--;
				if(flashCharges <= 0)
				{
					flashNote = false;
				}
			}
			else
			{
				//calculate what it means to be 1/4, half, and finished
				float timeQuater = flashNoteTimer.GetDecimalPercentage();

				float timeHalf = flashNoteTimer.TimerLength/2f;
				//current time remaining
				float timeLeft = flashNoteTimer.GetTicker();
				
				Color spriteColour = spriteRenderer.color;

				// Alpha follows a V over one period: with half = 0.75, ticker values 1.5, 0.75 and
				// 0 give alpha 1, 0 (clamped up to 0.2) and 1.
				if(timeLeft >= timeHalf)
				{
					timeLeft -= timeHalf;

					spriteColour.a = timeLeft/timeHalf;
				}
				else
				{
					spriteColour.a = 1-(timeLeft/timeHalf);
				}

				//keep the alpha value between one and 0.2
				spriteColour.a = Mathf.Clamp(spriteColour.a,0.2f,1f);

				spriteRenderer.color = spriteColour;
			}

		
		
		}
	}

	public string ChallengeName {
		get {
			return challengeName;
		}
	}

    /// <summary>
    /// Matches by reference in slot order and returns the modifier of the first match; a game not
    /// in this challenge logs an error and yields 0.
    /// </summary>
    public float GetDifficultyMod(GameEvent gameEvent)
    {
        for (int i = 0; i < ChallengeGames.Length; i++)
        {
            if (ChallengeGames[i] == gameEvent)
            {
                return challengeDifficultyModifiers[i];
            }
        }

        Debug.LogError("No difficult mod found for: " + gameEvent.EventName);
        return 0;
    }

    public GameEvent[] ChallengeGames {
		get;
		private set;
	}

	public int GradCapScore {
		get;
		private set;
	}

    /// <summary>
    /// Passed at PASS_CAP_SCORE (one cap) or more.
    /// </summary>
    public bool Completed { get { return GradCapScore >= PASS_CAP_SCORE; } }

	public bool IsLocked {
		get;
		private set;
	}

	public void FlashNote()
	{
		
		
		
		flashCharges = 5;
		flashNote = true;
	}

	public  void SetLocked(bool value)
	{
		Color pathTextColour = GetComponentInChildren<TextMesh>().color;
		Color cardSpriteColour = spriteRenderer.color;
		
		IsLocked = value;

		if(value)
		{
			pathTextColour.a = 0;
			cardSpriteColour = cardShadowColor;
		}
		else
		{
			
			pathTextColour.a = 1;
			cardSpriteColour = cardVisibleColor;
		}

		spriteRenderer.color = cardSpriteColour;

		GetComponentInChildren<TextMesh>().color = pathTextColour;
		
		gradcapsObject.SetActive(!value);
	}
	/// <summary>
	/// Fills the first empty slot only, so slot order follows call order; a fourth call finds no
	/// null slot and adds nothing, and a repeated game takes a second slot.
	/// </summary>
	public void AddGame(GameEvent gameEvent)
	{
        for (int i = 0; i < MAX_GAMES; i++)
        {
            if(ChallengeGames[i] == null)
            {
                ChallengeGames[i] = gameEvent;
                break;
            }
        }
	}

	/// <summary>
	/// Only raises the rating: an equal or lower score leaves GradCapScore and the achievement
	/// entry unchanged, but the caps are redrawn either way.
	/// </summary>
	public void SetGradCapScore(int score)
	{
		if(score > GradCapScore)
		{
			GradCapScore = score;
            AchievementEntry entry = TamControl.Achievements.GetEntry(challengeName, false);
            entry.HighestRating = (byte)GradCapScore;

            // Every rise that ends at one cap or more calls UnlockNextLevel, so a rise from 1 to 2
            // calls it again; UnlockNextLevel itself stops at the last level.
            if (GradCapScore >= PASS_CAP_SCORE)
			{
                FindObjectOfType<GameLevelControl>().UnlockNextLevel();
			}
		}

		UpdateGradCaps();
	}

	
	protected override void OnButtonTouched ()
	{
        base.OnButtonTouched();

        // The base handler runs first; queuing happens only for an unlocked card while the camera
        // is in the stats state.
        if(IsLocked == false){
		if(NoticeBoardControl.NBCamera.CameraTravelState == NoticeBoardCamera.TravelState.stats)
		{
			NoticeBoardMessageManager.Instance.QueueChallenge(this);
	
		}
        }
		

	}

	/// <summary>
	/// Shows the first GradCapScore of five caps and hides the rest; for example, a score of 2
	/// shows caps 0 and 1.
	/// </summary>
	private void UpdateGradCaps()
	{
		for(int i = 0; i < 5; i++)
		{
			if(i < GradCapScore)
			{
				gradCaps[i].SetActive(true);
			}
			else
			{
				gradCaps[i].SetActive(false);
			}
		}
	}

	

}
