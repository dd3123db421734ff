/*
 * Fills the single-game overview panel from the notice board's current game and its achievement
 * entry. It shows the title, highscore, length, cap rating, the score for each cap count and the
 * description.
 */
using UnityEngine;

public class GameOverview : MonoBehaviour {

	[SerializeField]
	private TextMesh titleText;
	[SerializeField]
	private TextMesh highscoreText;
	[SerializeField]
	private TextMesh lengthText;
	[SerializeField]
	private GradCapDisplay gradCapDisplay;
	[SerializeField]
	private TextMesh[] gradCapKeys;
	[SerializeField]
	private TextMesh descriptionText;

	/// <summary>
	/// Updates the gameInfo overview mode. This is checked whenever the singular gameInfo is checked 
	/// from the noticeboard
	/// </summary>
	public void UpdateOverview(){

		GameEvent game = NoticeBoardMessageManager.Instance.Game;
		AchievementEntry achievement = TamControl.Achievements.GetEntry(game.SceneToLoad);

		titleText.text = game.EventName;
		highscoreText.text = "Highscore: " + achievement.Highscore;
		int gradCaps = achievement.HighestRating;
		
		// A length of 0 shows "N/A" rather than "0 sec.".
		if(game.EventLength == 0){
			lengthText.text = "Length: N/A";
		}else { 
			lengthText.text = "Length: " + game.EventLength + " sec.";
		}
		gradCapDisplay.UpdateDisplay(gradCaps);

		for(int i = 0 ; i < gradCapKeys.Length ; i++)
		{
			// The keys are offset by one, so key 0 shows MortarBoardsPerScore[1]; that array
			// therefore needs at least one more entry than gradCapKeys.
			gradCapKeys[i].text = game.MortarBoardsPerScore[i+1].ToString();
		}
		descriptionText.text = game.EventDescription;
	}
}
