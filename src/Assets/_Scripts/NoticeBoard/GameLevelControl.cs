/*
 * Drives level progression on the notice board. Each serialized level lists its games, and it is
 * matched by index to a child transform whose children hold one GameLevelData card per game plus a
 * GameChallenge. Start builds every level, which loads stored ratings, sums TotalGradCaps and
 * opens cards as passed games are found, and then flashes the card that is next to play. Game
 * cards call UnlockNextEvent when their game is passed, and a passed challenge calls
 * UnlockNextLevel.
 */
using UnityEngine;

public class GameLevelControl : MonoBehaviour {

	[System.Serializable]
	private class GameLevel
	{
		[SerializeField] private GameEvent[] levelGames;

		public GameEvent[] LevelGames {
			get {
				return levelGames;
			}
		}

		/// <summary>
		/// Index of the next card to open in the level; it equals LevelGames.Length once every game
		/// is passed, and at that point the challenge is the open card.
		/// </summary>
		public int CurrentGameIndex{get;set;}
		
		public GameChallenge LevelChallenge{get;set;}


	}

	
	[SerializeField] private GameLevel[] gameLevels;


	/// <summary>
	/// Only ever increases, through UnlockNextLevel; it is already advanced past passed challenges
	/// by the time Start reads it after InitializeLevels.
	/// </summary>
	private int currentLevelIndex;
	
	private int touchHackUnlock;

	private float touchTimer;
	private float touchReleaseTime = 0.8f;

	private int unlockCount = 5;

	// Use this for initialization
	void Start () {

		InitializeLevels();



		GameLevel level = gameLevels[currentLevelIndex];

		// Index 3 means the games before it are passed (for a three-game level, the challenge is
		// open); an unrated challenge flashes in place of a game card.
		int gameIndex = level.CurrentGameIndex;

		//check if we are onto the challenge section, but haven't earned any caps
		if(gameIndex == 3 && level.LevelChallenge.GradCapScore == 0)
		{
			level.LevelChallenge.FlashNote();
		}
		else
		{
			GameLevelData gameData = GetGameFromLevel(currentLevelIndex, gameIndex);
			gameData.FlashNote();
		}
	}

	public int TotalGradCaps{
		get;
		private set;
	}


	void Update()
	{
	}

	/// <summary>
	/// Advances the level pointer by one and opens the card it now points at, or the challenge on
	/// reaching LevelGames.Length. With three games, passes recorded in order open game 1, then
	/// game 2, then the challenge.
	/// </summary>
	public void UnlockNextEvent(int levelIndex)
	{
		GameLevel level = gameLevels[levelIndex];
		
		level.CurrentGameIndex++;


		//we looked at all the events, look for the challenge and unlock that
		if(gameLevels[levelIndex].CurrentGameIndex == gameLevels[levelIndex].LevelGames.Length)
		{
			gameLevels[levelIndex].LevelChallenge.SetLocked(false);
		}
		else
		{
			GetGameFromLevel(levelIndex, level.CurrentGameIndex).SetLocked(false);
		}

	}

	/// <summary>
	/// Stays on the last level; otherwise it moves on and opens that level's first game card.
	/// </summary>
	public void UnlockNextLevel(){



		if(currentLevelIndex < gameLevels.Length-1)
		{
			currentLevelIndex++;
			
			GetGameFromLevel(currentLevelIndex,0).SetLocked(false);
		}




	}

	

	/// <summary>
	/// Relies on level i being child i of this object and game j being child j of that level, in
	/// the same order as the serialized lists.
	/// </summary>
	private GameLevelData GetGameFromLevel(int levelIndex, int gameIndex)
	{
		Transform level = this.transform.GetChild(levelIndex);

		return level.GetChild(gameIndex).GetComponent<GameLevelData>();
	}

	private void InitializeLevels()
	{
		//level should be child, games should be grand-children

		int levelCount = this.transform.childCount;
		GameLevel tempLevel = null;
		Transform tempParentTransform = null;

		// Levels are built in order, so any UnlockNextLevel call fired while loading one level's
		// challenge opens the next level's first card before that level is built.
		for(int lvl = 0; lvl < gameLevels.Length; lvl++)
		{
			tempLevel = gameLevels[lvl];

			tempParentTransform = this.transform.GetChild(lvl);

			if(tempParentTransform == null)
			{
				Debug.LogError("Not enough transforms for amount of levels in collection. Aborting.");
				break;
			}

			UpdateLevelTransform(tempLevel, lvl, tempParentTransform);

		}
	}

	private void UpdateLevelTransform(GameLevel level, int levelIndex, Transform levelTransform)
	{
		GameLevelData currentData = null;
		Transform currentGameTransform = null;

		int gameCount = level.LevelGames.Length;


		GameChallenge challenge = levelTransform.GetComponentInChildren<GameChallenge>();
		
		// Locked before the game loop so that an UnlockNextEvent fired by the last passed game can
		// open the challenge afterwards.
		challenge.SetLocked(true);

		level.LevelChallenge = challenge;

		for(int gm = 0; gm < gameCount; gm++)
		{
			currentGameTransform = levelTransform.GetChild(gm);

			if(currentGameTransform == null)
			{
				Debug.LogError("Not enough children in level transform to display game data.");
				break;
			}
			
			//get the compnent from the transform
			currentData = levelTransform.GetChild(gm).GetComponent<GameLevelData>();

			// A missing card logs an error and ends this level's loop. Otherwise
			// InitializeGameData below returns the stored rating, which is added to TotalGradCaps,
			// and calls UnlockNextEvent when that rating is one or more.
			if(currentData == null)
			{
				Debug.LogError("No GameLevelData script on child " + gm + " of " + levelTransform.name);
				break;
			}

			//Set the data of the level
			TotalGradCaps += currentData.InitializeGameData(this,level.LevelGames[gm],levelIndex);
			//unlock the first video
			if(levelIndex == 0 && gm == 0)
			{
				currentData.SetLocked(false);
			}

			// Challenge slots follow LevelGames order, which GetDifficultyMod relies on to pair
			// each game with its modifier.
			challenge.AddGame(level.LevelGames[gm]);
		}
        // Runs after all games are added; a stored passing rating loaded here triggers
        // UnlockNextLevel.
        challenge.InitializeChallenge();
	}

	/// <summary>
	/// Writes five caps for every game and challenge, both in the achievement entries and on the
	/// cards, opens every card, and resets the level and game pointers to 0.
	/// </summary>
	private void UnlockAll()
	{
		currentLevelIndex = 0;

		GameLevelData tempData = null;

		AchievementEntry entry = null;
		for(int lvl = 0; lvl < gameLevels.Length; lvl++)
		{
			gameLevels[lvl].CurrentGameIndex = 0;

			GameEvent[] games = gameLevels[lvl].LevelGames;
			for(int gm = 0; gm < games.Length; gm++)
			{

				entry = TamControl.Achievements.GetEntry(games[gm].SceneToLoad, false);


				entry.HighestRating = 5;

				gameLevels[lvl].LevelGames[gm].GradCapScore = 5;
				tempData = GetGameFromLevel(lvl,gm);
				tempData.SetLocked(false);
				tempData.UpdateGradCaps();
			}
			gameLevels[lvl].LevelChallenge.SetLocked(false);
			gameLevels[lvl].LevelChallenge.SetGradCapScore(5);
		}
	}

	void OnGUI()
	{

		Rect labelRect = new Rect(0f, 0f,300,300);

	}
   

}
