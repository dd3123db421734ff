/*
 * Base for the mobile minigames, layered on Scene's fade-in and fade-out. InitMinigame reads the
 * current GameEvent, picks the music, loads the play count and sets a start delay. UpdateMiniGame
 * waits out that delay, then calls onGameStarted once. When CurrentState becomes end, it calls
 * OnGameOver once and then finishMiniGame. finishMiniGame turns Score into grad caps, boosts a
 * stat, records results and fades to the next queued game or to SafetyTips. The static miniGame
 * and CurrentState are shared with other code through the last instance initialised.
 */
using UnityEngine;

public class MiniGame : Scene 
{
	public enum State
	{
		titleCard,
		game,
		end
	}

	/// <summary>
	/// The stored play count wraps to 0 once it reaches this value. The count is handed to
	/// FinishMiniGame.
	/// </summary>
	private const int TIMES_BEFORE_SAFETY = 8;

	[SerializeField] private Sprite GameOverSprite;

	private float amountOfStatToboostBy = 20.0f;
	/// <summary>
	/// Set true by InitMinigame and resetGame, and cleared the first frame the end state is seen,
	/// so OnGameOver runs once per round.
	/// </summary>
	private bool endEdge;
	private bool scorePassedOn;
	private StatEnum statToModify;
	[SerializeField] private float flatRateBoost;
	/// <summary>
	/// Read as ascending score thresholds. The number of leading thresholds the score reaches,
	/// minus one, is the grad-cap count.
	/// </summary>
	protected float[] mortarBoardsPerScore;
	[SerializeField] private float maximumScore;
	[SerializeField] private bool autoFinish;
	private GameTutorial gameTutorial;
	[SerializeField] private float minigameStartDelay;
	[SerializeField] private float autoFinishTimeAmount = 2f;
	private Timer startDelayTimer;
	public bool GameStarted { get; private set; }
	private Timer autoFinishTimer;
	private bool finish;

	private int timesPlayed;
	private string sceneCountID;

	[SerializeField] protected BackgroundMusic[] minigameAudio;
	[SerializeField] protected bool useAudioDifferently;

	/// <summary>
	/// Game hours added when a game finishes outside free play.
	/// </summary>
	protected  int hoursForGame = 1;
	protected BackgroundMusic[] challengeAudio = new BackgroundMusic[0];
	protected BackgroundMusic[] backgroundMusic;

	private float maxGradCapsTimerAmount = 3f;
	private float maxGradCapsTimer = 0f;
	private bool reachedMaxGradCaps = false;
	private Rect maxGradRect;

	private Rect fullScreen = new Rect(0,0,Utility.DevScreenSize.x,Utility.DevScreenSize.y);
	private StartEndMessage startEndMessage;

	public static MiniGame miniGame { get; private set; }
	public static State CurrentState { get; set; }

	public float Score { get; set; }
	public float DifficultyModifier { get; private set; }

	// Use this for initialization
	void Start ()
	{

	}

	public float[] GetMortarBoardScores()
	{
		return mortarBoardsPerScore;
	}

	protected virtual void onGameStarted()
	{
		GameStarted = true;
		if( gameTutorial != null )
		{
			gameTutorial.FadeOut();
		}

		if( startEndMessage )
		{
			startEndMessage.OnStart();
		}
	}

	protected virtual void modifyDifficulty(){}

	protected virtual void InitMinigame()
	{
		// Runs Scene's fade-in setup. The empty Start above hides Scene.Start, so it would not run
		// otherwise.
		base.Start();
		GameEvent currentGame = NoticeBoardMessageManager.Instance.Game;
		startEndMessage = FindObjectOfType<StartEndMessage>();

		reachedMaxGradCaps = false;
		maxGradCapsTimer = 0f;
		maxGradRect = new Rect( 0,0, Utility.DevScreenSize.x, Utility.DevScreenSize.y );

		mortarBoardsPerScore = currentGame.MortarBoardsPerScore;
		statToModify = getStatToModify(currentGame.SceneToLoad);

		CurrentState = State.game;

		autoFinishTimer = new Timer(autoFinishTimeAmount);

		endEdge = true;

		miniGame = this;
		TamControl.Stats.inMiniGame = true;

		// Challenges force the per-game audio path off so that the challenge music branch below is
		// used.
		if( NoticeBoardMessageManager.Instance.PlayingChallenge )
		{
			useAudioDifferently = false;
		}

		if( !useAudioDifferently )
		{
			if( NoticeBoardMessageManager.Instance.PlayingChallenge )
			{
				// In a challenge, objects tagged ChallengeAudio become the music and this game's
				// own tracks are destroyed.
				GameObject[] challengeAudio = GameObject.FindGameObjectsWithTag("ChallengeAudio");
				backgroundMusic = new BackgroundMusic[challengeAudio.Length];
				for( int i = 0; i < backgroundMusic.Length; ++i )
				{
					backgroundMusic[i] = challengeAudio[i].GetComponent<BackgroundMusic>();
				}

				for( int i = 0; i < minigameAudio.Length; ++i )
				{
					Destroy( minigameAudio[i].gameObject );
				}
			}
			else
			{
				backgroundMusic = minigameAudio;

				for( int i = 0; i < this.challengeAudio.Length; ++i )
				{
					Destroy( challengeAudio[i].gameObject );
				}
			}

			// Track 0 is faded in only if it is not already playing, so a playing track is not
			// restarted.
			if( backgroundMusic.Length > 0 && !backgroundMusic[0].IsPlaying() )
			{
				backgroundMusic[0].FadeMusicIn();
			}
		}

		if( NoticeBoardMessageManager.Instance.Game != null )
		{
			// The PlayerPrefs key is the scene name plus "Count". A missing key gives -1, so the
			// first finish stores 0.
			this.sceneCountID = NoticeBoardMessageManager.Instance.Game.SceneToLoad + "Count";

			if( PlayerPrefs.HasKey(this.sceneCountID) )
			{
				this.timesPlayed = PlayerPrefs.GetInt(this.sceneCountID);
			}
			else
			{
				this.timesPlayed = -1;
			}
		}

		float gameStartDelay = this.minigameStartDelay;

		// In a challenge, the difficulty modifier is applied and the tutorial is ended. With
		// tutorials turned off, the tutorial is just ended. Otherwise the tutorial's delay is
		// added to the start delay.
		if (NoticeBoardMessageManager.Instance.PlayingChallenge) {
			DifficultyModifier = NoticeBoardMessageManager.Instance.Challenge.GetDifficultyMod( currentGame );
			modifyDifficulty( );

			gameTutorial = FindObjectOfType<GameTutorial>();
			gameTutorial.EndTutorial();

		} else if (!Settings.Instance.ShowTutorials) {
			gameTutorial = FindObjectOfType<GameTutorial>();
			gameTutorial.EndTutorial();
		} else {
			gameTutorial = FindObjectOfType<GameTutorial>();
			gameStartDelay += gameTutorial.MinigameDelayTime;
		}

		

		this.startDelayTimer = new Timer(gameStartDelay);


	}

	protected virtual void UpdateMiniGame()
	{
		base.Update();

		// Has the game started yet?
		if( this.startDelayTimer.GetTicker() >= 0 )
		{
			this.startDelayTimer.Tick(false);
			return;
		}

		// GameStarted is set inside onGameStarted, so it fires once, on the first frame after the
		// delay.
		if( !GameStarted )
		{
			onGameStarted();
		}

		if( CurrentState == State.end )
		{

			if( endEdge )
			{
				endEdge = false;

				OnGameOver();
			}

			// A challenge finishes on the first end frame. Otherwise the game finishes only when
			// autoFinish is set and its timer completes; the timer is not ticked at all when
			// autoFinish is off.
			if( (autoFinish && autoFinishTimer.Tick(false)) || NoticeBoardMessageManager.Instance.PlayingChallenge )
			{
				finishMiniGame();
			}
		}

		// Escape leaves for the notice board stats view without calling finishMiniGame, so no
		// score, stat boost or play count is recorded.
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			NoticeBoardMessageManager.Instance.CameraView = NoticeBoardCamera.TravelState.stats;
			StartFadeOut("NoticeBoard");
		}

		// Track 1 starts whenever both tracks are silent and music is enabled, so it follows track
		// 0 and restarts after it ends.
		if( backgroundMusic.Length > 1 && !backgroundMusic[1].IsPlaying() && !backgroundMusic[0].IsPlaying() 
			&& Settings.Instance.PlayBackgroundMusic )
		{
			backgroundMusic[1].PlayMusic();
		}

	}

	protected virtual void OnGUI()
	{
		//only gui to be displayed is the full screen overlay for fading in/out levels.
		OnBlackOutGUI();
	}

	/// <summary>
	/// reachedMaxGradCaps becomes true after more than 3 seconds in total spent at or above the
	/// last threshold. The timer is not reset if the score drops.
	/// </summary>
	protected void UpdateScoreGUI()
	{
		//show grad score capped effects here, if we've hit the max
		if (Score >= mortarBoardsPerScore[mortarBoardsPerScore.Length-1])
		{

			if (!reachedMaxGradCaps)
			{
				maxGradCapsTimer += Time.deltaTime;
				if (maxGradCapsTimer > maxGradCapsTimerAmount)
				{
					reachedMaxGradCaps = true;
				}
			}

		}
	}

	private void moveToNoticeBoard()
	{
		sendMessageToNoticeBoardManager();

		// For example, a stored 7 becomes 8, which reaches the limit and wraps to 0.
		this.timesPlayed++;

		if( this.timesPlayed >= TIMES_BEFORE_SAFETY )
			this.timesPlayed = 0;

		if( this.sceneCountID != string.Empty )
		{

			PlayerPrefs.SetInt(this.sceneCountID, this.timesPlayed);
		}
	}

	/// <summary>
	/// The finish flag stops repeat calls. moveToNoticeBoard must run first because it sets the
	/// EndGameMessage whose MortarBoards the stat boost and challenge results read.
	/// </summary>
	protected void finishMiniGame()
	{
		//only want to call this once
		if (!finish)
		{
			finish = true;
			moveToNoticeBoard();
			if( !NoticeBoardMessageManager.Instance.FreePlay )
			{
				TamControl.DateTime.AddGameTime(hoursForGame);
				// With flatRateBoost 5 and 3 caps, the boost is 5 + 20 * 3 = 65. Scenes with no
				// mapped stat get 0.
				float boost = statToModify == StatEnum.none ? 0 : flatRateBoost + amountOfStatToboostBy * NoticeBoardMessageManager.Instance.EndGameMessage.MortarBoards;
				TamControl.Stats.BoostStat(statToModify, boost);
			}

			if ( NoticeBoardMessageManager.Instance.PlayingChallenge )
			{
				NoticeBoardMessageManager.Instance.Game.RecentCapScore = NoticeBoardMessageManager.
					Instance.EndGameMessage.MortarBoards;
				// Adding 0.5 before truncating rounds non-negative scores to the nearest whole
				// number, so 12.5 becomes 13.
				NoticeBoardMessageManager.Instance.Game.RecentHighscore = (int)( Score + 0.5f );
			}
			else
			{
				TamControl.Achievements.UpdateAchievements( );
			}

			// When no game is queued, the music fades, the manager gets the play count and the
			// scene fades to SafetyTips. Otherwise it fades straight into the next queued game's
			// scene.
			if ( NoticeBoardMessageManager.Instance.PeekNextQueuedGame() == null )
			{
				if( Settings.Instance.PlayBackgroundMusic )
				{
					for( int i = 0; i < backgroundMusic.Length; ++i )
					{
						if( backgroundMusic[i] != null )
							backgroundMusic[i].FadeMusicOut();
					}
				}

				NoticeBoardMessageManager.Instance.FinishMiniGame( this.timesPlayed );

				StartFadeOut("SafetyTips");
			}
			else
			{
				GameEvent nextGame = NoticeBoardMessageManager.Instance.GetNextQueuedGame();
				StartFadeOut( nextGame.SceneToLoad );
			}
		}
	}

	/// <summary>
	/// Matches the scene name against the four known events. Any other scene gets none, which gives
	/// no boost.
	/// </summary>
	private StatEnum getStatToModify(string sceneName)
	{
		Events events = TamControl.Events;
		if( sceneName == events.StudyGame.SceneToLoad )
			return StatEnum.education;
		if( sceneName == events.CookingGame.SceneToLoad )
			return StatEnum.food;
		if( sceneName == events.SleepingGame.SceneToLoad )
			return StatEnum.sleep;
		if( sceneName == events.HappinessGame.SceneToLoad )
			return StatEnum.happiness;
		return StatEnum.none;
	}

	/// <summary>
	/// Back to play with endEdge re-armed, so the next end again triggers OnGameOver once.
	/// </summary>
	protected virtual void resetGame()
	{
		CurrentState = State.game;
		endEdge = true;
	}

	protected virtual void OnGameOver()
	{
		if( startEndMessage )
		{
			startEndMessage.OnFinish();
		}
	}

	/// <summary>
	/// Example with thresholds [0,10,20,30] and a score of 25: the loop stops at i = 3 because 25
	/// &lt; 30, and i - 1 gives 2 caps. Above every threshold, i = 4 gives 3 caps. Below the first
	/// threshold, i = 0 clamps to 0. The clamp also caps the result at 5.
	/// </summary>
	private void sendMessageToNoticeBoardManager()
	{
		if( mortarBoardsPerScore.Length == 0 )
			Debug.LogError("Scoring system not set up for this game");
		
		int i = 0;
		for( ; i < mortarBoardsPerScore.Length; ++i )
		{
			if( Score >= mortarBoardsPerScore[i] )
				continue;

			break;
		}

		//just catching any weirdness with the way it shakes out straight above
		i = Mathf.Clamp( i-1, 0, 5);

		string textToPass = "You got a score of " + Mathf.Round( Score );

		if( maximumScore > 0 )
			textToPass += " out of " + maximumScore;

		textToPass += "\nYou got " + i + " Grad Cap";
		// Uses the plural for 0 or more than one cap.
		if( i > 1 || i == 0 )
			textToPass += "s";
		
		NoticeBoardMessageManager.Instance.EndGameMessage = new EndGameMessage(i, textToPass );
		
		scorePassedOn = true;
	}

}
