/*
 * Shows end-of-game results, with Start choosing the challenge layout or the single-game layout
 * from the notice board manager. For a single game, it lights hat sprites one per timer tick up to
 * the earned count and shows the highscore message. For a challenge, it fills a result bar per
 * game and converts the summed cap scores into a five-cap rating. When that rating beats the
 * stored one, it saves each game's results.
 */
using UnityEngine;

public class MortarBoardsDisplay : MonoBehaviour {

	[SerializeField]
	private GameObject backGround;
	[SerializeField]
	private SpriteRenderer[] hats;

	[SerializeField]
	private TextMesh messageText;
	[SerializeField]
	private Sprite activeGradCap;
	[SerializeField]
	private Sprite inactiveGradCap;

	[SerializeField]
	private TextMesh highScoreTextMesh;

	[SerializeField]
	private GameObject gameResultObject;
	[SerializeField]
	private GameObject challengeResultObject;
	[SerializeField]
	private ChallengeResultBar[] challengeCapBars;
	[SerializeField]
	private GradCapDisplay overallChallengeCaps;

	private Timer timer;
	private int number;
	private int counter;

	[SerializeField]
	private float timeInBetweenMortars = 0.5f;

	void Start () 
	{
		timer = new Timer(timeInBetweenMortars);

		if(NoticeBoardMessageManager.Instance.PlayingChallenge)
		{
			InitializeChallenge();
		}else{
			InitializeSingleGame();
		}

	}

	private void InitializeSingleGame()
	{
		gameResultObject.SetActive(true);

		SetUpMortarBoardDisplay(NoticeBoardMessageManager.Instance.EndGameMessage.MortarBoards,NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		string scoreMessage = "Your ";
		
		if(TamControl.Achievements.NewHighScore){
			scoreMessage += " New ";
		}
		scoreMessage += "High Score is " + TamControl.Achievements.HighScore;
		
		highScoreTextMesh.text = scoreMessage;
	}

	private void InitializeChallenge()
	{
		challengeResultObject.SetActive(true);
		GameChallenge challenge = NoticeBoardMessageManager.Instance.Challenge;

		ChallengeResultBar[] bars = challengeResultObject.GetComponentsInChildren<ChallengeResultBar>();


		float maxCapsForChallenge = 15;
		float totalChallengeCaps = 0;
		GameEvent[] events = challenge.ChallengeGames;

		AchievementEntry entry;

		string fullString = string.Empty;
		messageText.fontSize /= 2;

		for(int i = 0; i < events.Length ; ++i)
		{
			totalChallengeCaps += events[i].RecentCapScore;

			// Bars come from the children in hierarchy order and are indexed by game, so there
			// must be at least as many bars as games.
			bars[i].UpdateBar(events[i].EventName, events[i].RecentCapScore);

		}
		// Scales the total against 15 onto 0–5, rounding to nearest: 11 caps gives 11/15*5 = 3.67,
		// plus 0.5, truncated to 4.
		int challengeCaps = (int)((totalChallengeCaps / maxCapsForChallenge) * 5 + .5);

		AchievementEntry challengeEntry;
		challengeEntry = TamControl.Achievements.GetEntry(challenge.ChallengeName);
		
		// We desireCaps to save all scores if new caps earned or higher caps earned
		if(challengeCaps > challengeEntry.HighestRating)
		{
			// Only a strictly higher rating saves anything, and then each game's entry is replaced
			// by the recent run even where its stored score was higher.
			challengeEntry.HighestRating = (byte)challengeCaps;
			for(int i = 0 ; i < events.Length ; ++i)
			{
				entry = TamControl.Achievements.GetEntry(events[i].SceneToLoad, true);
				entry.Highscore = events[i].RecentHighscore;
				entry.HighestRating = (byte)events[i].RecentCapScore;

			}
		}

		overallChallengeCaps.UpdateDisplay(challengeCaps);
		highScoreTextMesh.text = "Challenge Score: " + challengeCaps;
	}

	void Update () 
	{
		if(hats.Length>0){
			UpdateMortarDisplayDisplay();
		}
	}

	private void UpdateMortarDisplayDisplay()
	{
		// At most one hat lights per timer tick, and counter stops at number, which must not
		// exceed hats.Length. In challenge mode number stays 0, so no hats light.
		if(counter < number && timer.Tick(true)){
			hats[counter].sprite = activeGradCap;
			counter++;
		}
	}

	public void SetUpMortarBoardDisplay(int number,string message)
	{
		messageText.gameObject.SetActive(true);
		// Resetting counter restarts the animation from the first hat, but sprites that were
		// already switched are not reverted.
		this.number = number;
		counter = 0;
		messageText.text = message;
	}
}
