using UnityEngine;

/// <summary>
/// Driven by TutorialHand callbacks. The stage goes TappingItems, then SwipingItems, then
/// TappingColor, and the tutorial completes after that last section.
/// </summary>
public class CharacterCreationTutorial : MonoBehaviour, ITutorial
{
	#region Variables

	//--------------------------------------------------------------
	//	CONSTS
	//--------------------------------------------------------------

	const float FLASH_LIMIT = 0.4f;

	//--------------------------------------------------------------
	//	INPSECTOR INITIALIZED VARIABLES
	//--------------------------------------------------------------

	[SerializeField]
	private NewCustomisationRoom customisation; //Reference to the character customisation room script
	[SerializeField]
	private GameObject[] tapObjects; //Reference for the avatar pieces

	//--------------------------------------------------------------
	//	PRIVATE VARIABLES
	//--------------------------------------------------------------

	private TutorialStages tutorialStage;

	private int tutorialStep;
	private int tapIndex;
	private bool objectFlashed;
	private bool decreaseFlashColor;

	private bool tutorialTap;

	private int swipeIndex;

	#endregion

	#region Unity_Functions

	//--------------------------------------------------------------
	//	UNITY_FUNCTIONS
	//--------------------------------------------------------------

	// Use this for initialization
	void Start()
	{
		// A nonzero "CharacterCustomised" pref means the player has already customised, so the
		// tutorial is skipped. The default of 0 means it runs.
		if (PlayerPrefs.GetInt("CharacterCustomised",0) != 0)
		{
			CompleteTutorial();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		switch (tutorialStage)
		{
			case TutorialStages.TappingItems:
				break;
		}
	}

	#endregion

	//--------------------------------------------------------------
	//	ITUTORIAL_FUNCTIONS
	//--------------------------------------------------------------
	
	#region ITutorial_Funcs
	/// <summary>
	/// The ITutorial implementation of a tutorial hand.
	/// </summary>
	public TutorialHand HandInstance { get; set; }
	
	/// <summary>
	/// Triggers when the previous action in a section has been completed.
	/// </summary>
	/// <param name="actionIndex">The index of the last action completed.</param>
	public void ActionComplete(int actionIndex)
	{
		switch (tutorialStage)
		{
			case TutorialStages.TappingItems:
				StepTappingItems(false, actionIndex);
				break;
			case TutorialStages.SwipingItems:
				StepSwipingItems(false, actionIndex);
				break;
			case TutorialStages.TappingColor:
				// Colors are offset by 3, so action 0 picks ClothesColors[3]. The list needs an
				// entry at 3 + the highest action index.
				customisation.SetItemColor(customisation.ClothesColors[3 + actionIndex].ColorForItem);
				break;
		}
	}
	
	/// <summary>
	/// Triggers when the tutorial hand has completed a section.
	/// </summary>
	/// <param name="actionIndex">The index of the final action in the section.</param>
	/// <param name="repeatComplete">Use if the completed section will be repeated.</param>
	public void SectionComplete(int actionIndex, bool repeatComplete)
	{ 
		switch(tutorialStage)
		{
			case TutorialStages.TappingItems:
				StepTappingItems(true , actionIndex);
				break;
			case TutorialStages.SwipingItems:
				StepSwipingItems(true, actionIndex);
				break;
			case TutorialStages.TappingColor:
				CompleteTutorial();
				break;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is tutorial playing.
	/// </summary>
	/// <value><c>true</c> if this instance is tutorial playing; otherwise, <c>false</c>.</value>
	public bool IsTutorialPlaying { get; private set; }
	#endregion

	//--------------------------------------------------------------
	//	TUTORIAL_TRACKING_FUNCTIONS
	//--------------------------------------------------------------

	#region TutorialSteps

	private void StepTappingItems(bool sectionComplete, int actionIndex)
	{
		// Every step restarts the flash: fade out first, then back in.
		decreaseFlashColor = true;
		objectFlashed = false;

		if (sectionComplete)
		{
			tutorialStage = TutorialStages.SwipingItems;
		}
		else
		{
			// Action 4 reselects tapObjects[2] and keeps tapIndex as it is. Other indices must be
			// valid in tapObjects.
			if (actionIndex == 4)
			{
				customisation.SetSelectedItem(tapObjects[2]);
			}
			else
			{
				customisation.SetSelectedItem(tapObjects[actionIndex]);
				tapIndex = actionIndex;
			}
		}
	}

	/// <summary>
	/// Fades the tapped piece's alpha to 0 and back to 1, each leg taking FLASH_LIMIT (0.4 s). It
	/// then moves tapIndex on and stays idle until the next step resets the flags.
	/// </summary>
	private void UpdateTappingItems()
	{
		if (objectFlashed == true)
			return;

		if (decreaseFlashColor)
		{
			Debug.Log("FLASH DOWN");

			var spriteRender = tapObjects[tapIndex].GetComponent<SpriteRenderer>();
			var flashColor = spriteRender.color;
			
			flashColor.a -= Time.deltaTime / FLASH_LIMIT;
			
			if (flashColor.a <= 0)
			{
				flashColor.a = 0;
				decreaseFlashColor = false;
			}
			
			spriteRender.color = flashColor;
		}
		else
		{
			Debug.Log("FLASH UP");

			var spriteRender = tapObjects[tapIndex].GetComponent<SpriteRenderer>();
			var flashColor = spriteRender.color;
			flashColor.a += Time.deltaTime / FLASH_LIMIT;
			
			if (flashColor.a >= 1)
			{
				flashColor.a = 1;
				objectFlashed = true;
				tapIndex++;
			}
			
			spriteRender.color = flashColor;
		}
	}

	private void StepSwipingItems(bool sectionComplete, int actionIndex)
	{
		if (sectionComplete)
		{
			tutorialStage = TutorialStages.TappingColor;
		}
		else
		{
			// Only actions 0 and 1 trigger a swipe. Other indices do nothing here.
			if (actionIndex == 0)
			{
				customisation.SetItemSwipe(SwipeState.SwipedRight);
			}
			
			if (actionIndex == 1)
			{
				customisation.SetItemSwipe(SwipeState.SwipedLeft);
			}
		}
	}
	#endregion

	//--------------------------------------------------------------
	//	TUTORIAL_COMPLETE
	//--------------------------------------------------------------

	#region TutorialComplete
	private void CompleteTutorial()
	{
		// Deactivating the object stops its updates. Input is then handed back to the
		// customisation room.
		gameObject.SetActive(false);
		customisation.AllowInput = true;
		customisation.FinishTutorialFlash();
	}
	#endregion

	private enum TutorialStages
	{
		TappingItems,
		SwipingItems,
		TappingColor
	};
}
