/*
 * One row of challenge results: Awake finds the child text mesh and the grad cap display, and
 * UpdateBar writes a game's name and cap score into them.
 */
using UnityEngine;

public class ChallengeResultBar : MonoBehaviour 
{
	private TextMesh gameTitleText;
	private GradCapDisplay gradCapDisplay;

	void Awake(){
		gameTitleText = GetComponentInChildren<TextMesh>();
		gradCapDisplay = GetComponentInChildren<GradCapDisplay>();
	}

	public void UpdateBar(string gameName, int capScore){
		gameTitleText.text = gameName;
		gradCapDisplay.UpdateDisplay(capScore);
	}
}
