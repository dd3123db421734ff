using UnityEngine;

public class MiddleButtonControl : MonoBehaviour {

	[SerializeField]
	private GameObject playButton;
	[SerializeField]
	private GameObject[] EndButtons;
	[SerializeField]
	private GameObject[] BeginningButtons;


	public void GreyOutPlay()
	{
		playButton.SetActive(false);
	}

	public void ShowPreGameButtons()
	{
		setButtons(true);
	}

	public void ShowEndGameButtons()
	{
		setButtons(false);
	}
	/// <summary>
	/// General buttons are the end-game set.
	/// </summary>
	public void ShowGeneralButtons(){
		ShowEndGameButtons();
	}

	/// <summary>
	/// Sets the buttons active based on the value of beginning  
	/// </summary>
	/// <param name="beginning">whether the beginning of end buttons should be returned</param>
	private void setButtons(bool beginning){
		// true shows BeginningButtons and hides EndButtons, false the reverse, so this call never
		// leaves both sets visible.
		foreach(GameObject button in BeginningButtons)
			button.SetActive(beginning);

		foreach(GameObject button in EndButtons)
			button.SetActive(!beginning);
	}
}
