/*
 * Fills a challenge summary panel from the notice board's current challenge. For each game it
 * shows the name, the stored highscore and the grad-cap rating, then it sets the challenge title
 * and the challenge's own cap rating. The per-game TextMesh and display arrays are indexed in step
 * with the challenge's game list, so each one needs at least as many entries as there are games.
 */
using UnityEngine;

public class ChallengeOverview : MonoBehaviour {
	[SerializeField]
	private TextMesh titleText;
	[SerializeField]
	private TextMesh[] gameTitles;
	[SerializeField]
	private GradCapDisplay challengeCapDisplay;
	[SerializeField]
	private GradCapDisplay[] gameCapDisplays;
	[SerializeField]
	private TextMesh[] gameHighscores;

	public void UpdateOverview()
	{
		GameChallenge challenge = NoticeBoardMessageManager.Instance.Challenge;

		AchievementEntry achievement = TamControl.Achievements.GetEntry(challenge.ChallengeName);
		GameEvent[] challengeGames = challenge.ChallengeGames;

		float lengthSum = 0; 
		AchievementEntry gameAchievement = null;
		for (int i = 0; i < challengeGames.Length ; ++i) {

			// Scene to load tends to be a perfect identifier
			gameAchievement = TamControl.Achievements.GetEntry(challengeGames[i].SceneToLoad, true); 
			gameTitles[i].text = challengeGames[i].EventName;
			lengthSum += challengeGames[i].EventLength;

			gameHighscores[i].text = gameAchievement.Highscore.ToString();
			gameCapDisplays[i].UpdateDisplay(gameAchievement.HighestRating);
		}

		titleText.text = challenge.ChallengeName;
		challengeCapDisplay.UpdateDisplay(achievement.HighestRating);
	}

}
