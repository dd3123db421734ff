/*
 * Deactivates its object when the stats already record the tutorial as done, or when the hand
 * finishes a section with repeatComplete set. HideTutorial flips the hand's visibility.
 */
using UnityEngine;

public class TamRoomTutorial : MonoBehaviour, ITutorial
{
	void Start()
	{
		if (TamControl.Stats.CompletedTutorial == true)
		{
			CompleteTutorial();
		}
	}
	
	public TutorialHand HandInstance { get; set; }

	public void ActionComplete(int actionIndex)
	{

	}
	
	public void SectionComplete(int actionIndex, bool repeatComplete)
	{ 
		if (repeatComplete == true)
		{
			CompleteTutorial();
		}
	}

	public void HideTutorial( bool value )
	{
		HandInstance.IsVisible = !value;
	}

	private void CompleteTutorial()
	{
		gameObject.SetActive(false);
	}
}
