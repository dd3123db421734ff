/*
 * Plays a scripted on-screen hand through sections of tap and swipe actions, reporting to an
 * ITutorial component on the same object. Each action goes Idle (delay), Waiting (start delay),
 * Moving to its target, then, for swipes, Active while sliding along SwipeDirection. Finishing an
 * action calls ActionComplete. Running past a section's end calls SectionComplete and then replays
 * or advances. The sprite renderer stays disabled, and the hand is drawn with GUI.DrawTexture
 * instead.
 */
using UnityEngine;
using System;

[Serializable]
public class TutorialHandAction
{
	public TutorialHandActions HandAction;
	public bool UseScreenPercentage;
	/// <summary>
	/// These are world coordinates, or screen percentages from 0 to 100 with y measured from the
	/// top when UseScreenPercentage is set.
	/// </summary>
	public Vector2 ActionPosition;
	public Vector2 SwipeDirection;
	public float StartDelay;
	public float ReleaseDelay;
	public float EndDelay;
}

[Serializable]
public class TutorialSection
{
	public string SectionName;
	/// <summary>
	/// Once replays the section a single extra time, Continuous replays it forever, and any other
	/// value advances.
	/// </summary>
	public SectionRepeatTypes RepeatType;
	public TutorialHandAction[] SectionActions;
}

public class TutorialHand : MonoBehaviour
{
	private enum HandCommands
	{
		Tap,
		Swipe
	}

	private enum HandStates
	{
		Idle,            //Nothing is currently happening
		Waiting,         //Waiting for start delay to finish before moving
		Moving,          //Moving to it's target
		Active,          //Performing an action 
		EndOfTutorial    //No sections left in the tutorial
	}

	#region Variables
	[SerializeField]
	private TutorialSection[] actionList;

	[SerializeField]
	private int tapsPerTrigger = 1;

	[SerializeField]
	private float tapReleaseTime = 0.40f; //The Hand's animation holds the tap down (similar to key down then key up)

	[SerializeField]
	private float moveSpeed = 5; //The speed with which the hand moves to a position

	[SerializeField]
	private Sprite tapUpSprite; //The sprite used for tap release

	[SerializeField]
	private Sprite tapDownSprite; // The sprite used for the initial tap press

	private ITutorial tutorialInterface;

	private TrailRenderer swipeTrail;

	private bool tutorialComplete; // Boolean whether the tutorial is complete


	#region Action_Trackers
	private int sectionIndex;
    private int actionIndex;

	private Vector2 targetPosition; //The position to move to (Or the position to perform action)
	private float delayTimer; //The start delay timer
	private float commandTimer; //The length of time the tap is held down

	private SpriteRenderer spriteRenderer; //Reference to the hand's sprite renderer

	private Vector2 spriteScale; //The ratio between the TutorialDevSize and the screen resolution

	private HandStates handState;
	private HandCommands handCommand;
	#endregion

	private Rect handRect;
	#endregion

	#region Unity_Functions
	// Use this for initialization
	void Start()
	{
		IsVisible = true;

		bool tutorialInterfaceCheck = false;

		tutorialInterface = (ITutorial)GetComponent(typeof(ITutorial));

		if (tutorialInterface == null)
			tutorialInterfaceCheck = true;

		if (tutorialInterfaceCheck)
			Debug.LogError("No ITutorial script has been found on the hand instance.");

		tutorialInterface.HandInstance = this;

		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.enabled = false;

		delayTimer = 0;

		spriteScale = new Vector2(Screen.width / Utility.DevScreenSize.x, Screen.height / Utility.DevScreenSize.y);

		handRect.width = 405 * spriteScale.x;
		handRect.height = 260 * spriteScale.y;

        float spriteScaler;
        Vector2 handSpriteRatio = new Vector2(1680.0f, 880.0f);
        // Fits a 1680x880 reference area by the smaller ratio. On 1920x1080 the width ratio is
        // 1.14 and the height ratio 1.23, so the hand becomes about 463x297 pixels.
        if (Screen.width / handSpriteRatio.x >= Screen.height / handSpriteRatio.y)
        {
            spriteScaler = Screen.height / handSpriteRatio.y;
        }
        else
        {
            spriteScaler = Screen.width / handSpriteRatio.x;
        }

        handRect.width = 405 * spriteScaler;
        handRect.height = 260 * spriteScaler;

		swipeTrail = GetComponentInChildren<TrailRenderer>();

		if (swipeTrail != null)
		{
			swipeTrail.gameObject.SetActive(false);
			swipeTrail.renderer.sortingLayerName = "Timer";

			// Re-places the trail using its screen y passed through the GUI scaling matrix, then
			// converts back to world space with z zeroed. The matrix is reset afterwards.
			Vector2 screenPoint = (Vector2)Camera.main.WorldToScreenPoint(swipeTrail.transform.position);
			screenPoint.y = Screen.height - screenPoint.y;
			
			Utility.SetGUIScalingMatrix();
			
			screenPoint.y = GUI.matrix.MultiplyPoint3x4(screenPoint).y;
			
			Vector3 position = Camera.main.ScreenToWorldPoint(screenPoint);
			position.z = 0.0f;
			
			swipeTrail.transform.position = position;
			
			Utility.ResetGUIScalingMatrix();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (tutorialComplete)
		{
			return;
		}

		#region HandStateUpdate
		switch (handState)
		{
			case HandStates.Idle:
				// Counts down the accumulated release and end delays before reading the next
				// action.
				if (delayTimer >= 0)
				{
					delayTimer -= Time.deltaTime;
				}
				else
				{
					ReadNextAction();
				}
				break;

			case HandStates.Waiting:
				if (delayTimer > 0)
				{
					delayTimer -= Time.deltaTime;
				}
				else
				{
					handState = HandStates.Moving;
				}
				break;

			case HandStates.Moving:
				Vector2 newMove = Vector2.MoveTowards((Vector2)transform.position, targetPosition, moveSpeed * Time.deltaTime);
				transform.position = newMove;

				// Exact equality holds because MoveTowards returns the target itself once within
				// one step.
				if (newMove == targetPosition)
				{
					if (GetCurrentAction().HandAction == TutorialHandActions.Tap)
					{
						// Taps skip Active, and their ReleaseDelay is added to the idle wait
						// instead.
						delayTimer += GetCurrentAction().ReleaseDelay;
						CompleteAction();
					}
					else
					{
						handState = HandStates.Active;
						commandTimer = GetCurrentAction().ReleaseDelay;
					}
				}
				break;

			case HandStates.Active:
				switch (GetCurrentAction().HandAction)
				{
					case TutorialHandActions.Tap:
						UpdateTapping();
						break;
					case TutorialHandActions.Swipe:
						UpdateSwiping();
						break;
				}
				break;
		}
		#endregion
	}
	#endregion

	#region Public_Functions
    public bool IsVisible{ get; set; }

	private void ReadNextAction()
	{
		// Past the last action, actionIndex resets and RepeatType decides between repeating and
		// advancing. The last action's index is then reported, with whether the section finished.
		if (actionIndex >= actionList[sectionIndex].SectionActions.Length)
		{
			actionIndex = 0;

			bool sectionDone = false;

			int sectionRef = actionList[sectionIndex].SectionActions.Length - 1;

			if (actionList[sectionIndex].RepeatType == SectionRepeatTypes.Once)
			{
				// Downgrading the type sends the next pass to the advancing branch, so Once plays
				// the section twice.
				actionList[sectionIndex].RepeatType = SectionRepeatTypes.DontRepeat;
			}
			else if (actionList[sectionIndex].RepeatType == SectionRepeatTypes.Continuous)
			{
			}
			else
			{
				sectionIndex++;
				sectionDone = true;

				if (sectionIndex >= actionList.Length)
				{
					tutorialComplete = true;
				}
			}
			// Section Complete Implementation

			tutorialInterface.SectionComplete(sectionRef, sectionDone);
		}
		else
		{
			targetPosition = GetCurrentAction().ActionPosition;
			
			if (GetCurrentAction().UseScreenPercentage)
			{
                Vector2 handSpriteRatio = new Vector2(1680.0f, 880.0f);
                Vector2 spriteScale = new Vector2(Screen.width / handSpriteRatio.x, Screen.height / handSpriteRatio.y);
                float spriteScaler = 0;
                if (Screen.width / handSpriteRatio.x >= Screen.height / handSpriteRatio.y)
                {
                    spriteScaler = Screen.height / handSpriteRatio.y;
                }
                else
				{
                    spriteScaler = Screen.width / handSpriteRatio.x;
                }

				Vector2 tempPosition = new Vector2();
				// Percentages become screen fractions with y flipped, so (25, 10) becomes (0.25,
				// 0.9).
				Vector2 screenPosition = new Vector2(targetPosition.x / 100, (100 - targetPosition.y) / 100);
				
				tempPosition.x = Screen.width * screenPosition.x;
				tempPosition.y = Screen.height * screenPosition.y;

                // On a 1080-high screen with a scaler of 1.14, y 972 has a 108 displacement scaled
                // to about 123, leaving about 849 before the border difference.
                float verticalDisplacement = Screen.height - tempPosition.y; //The delta between the inverted y position and the size of the screen
                verticalDisplacement = verticalDisplacement * spriteScaler;
                tempPosition.y -= verticalDisplacement;

                tempPosition.y -= Utility.getBorderDifference();
				
				targetPosition = Camera.main.ScreenToWorldPoint(tempPosition);
			}
			
			delayTimer = GetCurrentAction().StartDelay;
			handState = HandStates.Waiting;
		}
	}

	public TutorialHandAction GetCurrentAction()
	{
		return actionList[sectionIndex].SectionActions[actionIndex];
	}

	void UpdateSwiping()
	{
		
        if (commandTimer > 0)
			{

				spriteRenderer.sprite = tapDownSprite;
				commandTimer -= Time.deltaTime;

				Vector2 movement = (Vector2)transform.position;
				// A (1, 0) direction at speed 5 for a 0.4 s release covers 2 world units.
				movement += GetCurrentAction().SwipeDirection * moveSpeed * Time.deltaTime;
				
				transform.position = movement;

			}
        else
        {
			spriteRenderer.sprite = tapUpSprite;
			CompleteAction();
        }
	}
	
	void UpdateTapping()
	{
		if (commandTimer > 0)
		{
			spriteRenderer.sprite = tapDownSprite;
			commandTimer -= Time.deltaTime;
		}
		else
		{
			spriteRenderer.sprite = tapUpSprite;
			CompleteAction();
		}
	}





	public void CompleteAction()
	{
		handState = HandStates.Idle;
		// Adds to the timer, so a tap's ReleaseDelay queued on arrival is kept.
		delayTimer += GetCurrentAction().EndDelay;

		tutorialInterface.ActionComplete(actionIndex);
		
		// Incremented after the callback, so ActionComplete receives the index of the action just
		// performed.
		actionIndex++;
	}
	#endregion

	#region GUI_Funcs

	void OnGUI()
	{
        if (IsVisible == false)
        {
            return;
        }
		Vector2 screenPosition = (Vector2)Camera.main.WorldToScreenPoint(renderer.bounds.center);
		screenPosition.y = Screen.height - screenPosition.y;
		// Centres the hand texture on the renderer bounds, converted to GUI coordinates with y
		// flipped.
		handRect.center = screenPosition;

		GUI.DrawTexture(handRect, spriteRenderer.sprite.texture);

	}
	#endregion
}
