/*
 * Fills the safety tip screen from a GameEvent. The tip text goes into the text mesh, and the link
 * button gets the event's URL, or the serialized default when that URL is empty.
 */
using UnityEngine;

public class STSafetyTip : MonoBehaviour 
{
	[SerializeField]
	private TextMesh safetyTip;
	[SerializeField]
	private GoToWebsite urlPlace;
	[SerializeField]
	private string defaultURL = "http://www.campus.example/wellbeing/needhelpwithaproblem/studentwelfare/toptips/";
	
	public void ShowSafetyTip(GameEvent game){
		Debug.Log (game.SceneToLoad + "  " + game.SafetyTip);

		if(game.SafetyURL == string.Empty){
			urlPlace.SetURL(defaultURL);
		}else{
			urlPlace.SetURL(game.SafetyURL);
		}


		safetyTip.text = game.SafetyTip;
	
	}

}
