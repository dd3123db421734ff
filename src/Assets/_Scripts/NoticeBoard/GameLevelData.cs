/*
 * Runs one game card on the notice board: it shows the game's name and grad caps, pulses when
 * flashed, and queues its game when touched. Awake locks the card. GameLevelControl later calls
 * InitializeGameData, which binds the card to its GameEvent, loads the rating from the achievement
 * entry keyed by the game's scene name, and reports a pass so that the next card opens. The rating
 * is stored on the GameEvent itself, and UpdateGradCaps reads it from there.
 */
using UnityEngine;

public class GameLevelData : SpriteButton {


	[SerializeField] private TextMesh gameNameText;
	[SerializeField] private GameObject[] gradCaps;
	
	
	[SerializeField] private Color cardVisibleColor;
	[SerializeField] private Color cardShadowColor;

	private GameObject gradcapsObject;
	private GameEvent gameEvent;

	private GameLevelControl gameLevelControl;

	private SpriteRenderer spriteRenderer;

	private bool flashNote;

	private int flashCharges;

	private Timer flashNoteTimer;



	// Use this for initialization
	void Awake () {


	

		spriteRenderer = GetComponent<SpriteRenderer>();
		gradcapsObject = transform.FindChild("GradCapScore").gameObject;

		SetLocked(true);

		// A 0.8 s period, so the five charges from FlashNote pulse for about four seconds.
		flashNoteTimer = new Timer(0.8f);
	}

	
	void Update()
	{
		if(flashNote)
		{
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
				
				// With half = 0.4, ticker values 0.8, 0.4 and 0 give alpha 1, 0 (clamped up to
				// 0.2) and 1.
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

	/// <summary>
	/// Must run before UpdateGradCaps or OnButtonTouched, since both read gameEvent; it returns the
	/// rating so the caller can total it.
	/// </summary>
	public int InitializeGameData(GameLevelControl levelControl, GameEvent data, int levelIndex)
	{
		gameLevelControl = levelControl;

		gameEvent = data;
		gameNameText.text = gameEvent.EventName;


		AchievementEntry entry = TamControl.Achievements.GetEntry(gameEvent.SceneToLoad, false);

		// A missing entry counts as zero caps.
		if(entry == null)
		{
			gameEvent.GradCapScore = 0;
		}
		else
		{
			gameEvent.GradCapScore = entry.HighestRating;
		}


		// Any rating of one cap or more counts as passed and advances the level pointer.
		if(gameEvent.GradCapScore >= 1)
		{
			gameLevelControl.UnlockNextEvent(levelIndex);
		}

		UpdateGradCaps();

		return gameEvent.GradCapScore;
	}

	/// <summary>
	/// For example, a rating of 3 shows caps 0 to 2 and hides caps 3 and 4.
	/// </summary>
	public void UpdateGradCaps()
	{
		for(int i = 0; i < 5; i++)
		{
			if(i < gameEvent.GradCapScore)
			{
				gradCaps[i].SetActive(true);
			}
			else
			{
				gradCaps[i].SetActive(false);
			}
		}
	}

	public void FlashNote()
	{
		
		
		
		flashCharges = 5;
		flashNote = true;
	}

	public  void SetLocked(bool value)
	{
		Color pathTextColour = gameNameText.color;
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
		

		gameNameText.color = pathTextColour;
		
		spriteRenderer.color = cardSpriteColour;
		gradcapsObject.SetActive(!value);
	}

	public bool IsLocked {
		get;
		private set;
	}

	protected override void OnButtonTouched ()
	{
		// Queues only when the card is unlocked and the camera is in the stats state.
		if(IsLocked == false){
		if(NoticeBoardControl.NBCamera.CameraTravelState == NoticeBoardCamera.TravelState.stats)
		{
			NoticeBoardMessageManager.Instance.QueueGameEvent(gameEvent);
		}
		}
	}
}
