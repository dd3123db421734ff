using UnityEngine;
using System.Collections;

/*!
 * Controls the SafetyTip and manages the screens after a game completes.
 * Screens are shown one after another; unlock screens with nothing to show are skipped. When the last screen is passed, the scene changes to the next scene.
 */

public class STManager : Scene {
	private static STManager instance;

	public static STManager Instance {
		get {
			return instance;
		}
	}
	
	//Member Variables
	[SerializeField]
	private GameObject[] screenGOs;
	[SerializeField]
	private BackgroundMusic backgroundMusic;
	[SerializeField]
	private bool autoActivateButtons;
	[SerializeField]
	private int autoActivateTimerLength;
	private Timer autoActivateTimer;
	private bool loadFadeDone;

	private int currentScreenPointer;

	private void Awake(){
		// Instance refers to the most recently awakened STManager.
		instance = this;

		//Deactivate children gameobjects on start until they're needed later
		foreach(GameObject singleScreenct in screenGOs)
		{
			singleScreenct.SetActive(false);
		}
	}

	/**
	 * Activates the first screen: the safety tip if the game has one, otherwise the first other screen.
	 */
	private void Start(){
		base.Start ();
		GameEvent game = NoticeBoardMessageManager.Instance.Game;
		//Determines which screen will be the beginning of the screens
		if (game.SafetyTip != string.Empty) {
			for(int i = 0; i < screenGOs.Length; i++)
			{
				if(screenGOs[i].GetComponent<STSafetyTip>() != null)
				{
					currentScreenPointer = i;
					screenGOs[i].SetActive(true);
					screenGOs[i].GetComponent<STSafetyTip>().ShowSafetyTip(game);
					break;
				}
			}
		} else {
			for(int i = 0; i < screenGOs.Length; i++)
			{
				if(screenGOs[i].GetComponent<STSafetyTip>() == null)
				{
					currentScreenPointer = i;
					screenGOs[i].SetActive(true);
					break;
				}
			}
		}
		autoActivateTimer = new Timer (autoActivateTimerLength);
	}
	
	private void Update(){
		base.Update ();
		if (autoActivateButtons) {
			// When auto activation is on, the timer ending leaves for the next scene directly,
			// without stepping through the remaining screens.
			if (autoActivateTimer.Tick (false)) {
				FadeToNextScreen ();

			}
		}
	}

	/**
	 * Moves the pointer to the next screen, skipping unlock screens that have nothing to show.
     * @return True if the end of the screens has been reached, false otherwise.
	     */
	private bool pointerReachedEnd(){
		// Recursion skips unlock screens with nothing to show. At the end, the pointer is clamped
		// to the last index so indexing with it stays valid.
		currentScreenPointer++;
		if (currentScreenPointer >= screenGOs.Length) {
			currentScreenPointer = screenGOs.Length - 1;
			return true;
		}
		STNewUnlocks stnu = screenGOs [currentScreenPointer].GetComponent<STNewUnlocks>();
		if( stnu != null && !stnu.InitializedCorrectly())
			return pointerReachedEnd();

		return false;
	}

	/**
	 		* Navigates to the next scene, either Outro or the Noticeboard, based on the games status
      *
	 		* @param: -
	 		* @return void
	 		*/
	public void FadeToNextScreen() {
		// Without challenge data, the NullReferenceException routes to the Noticeboard.
		try {

			// Only a challenge named exactly "Final Challenge" marks the game completed and plays
			// the Outro.
			if (NoticeBoardMessageManager.Instance.PlayingChallenge && NoticeBoardMessageManager.Instance.Challenge.ChallengeName == "Final Challenge") {
				PlayerPrefs.SetInt ("GameCompleted", 1);
				backgroundMusic.FadeMusicOut();
				StartFadeOut ("Outro");
			}else{
				backgroundMusic.FadeMusicOut();
				StartFadeOut ("Noticeboard");
			}
		}catch (System.NullReferenceException e) {
			backgroundMusic.FadeMusicOut();
			StartFadeOut ("Noticeboard");
		}
	}

	/**
		* Controls the transition from one screen to the next and manages when
     * to change to the next scene.
     *
		* \param: -
		* \return IEnumerator
		*/
	public IEnumerator ChangeScreen()
	{		if (CurrentFadeState == FadeState.normal) {
			// Only one transition runs at a time. Calls made while a fade is in progress do
			// nothing.
			CurrentFadeState = FadeState.blackOut;
			FinishedFading = false;
			while (FinishedFading == false) {
				yield return null;
			}
			screenGOs [currentScreenPointer].SetActive (false);
			// Leaving the first screen starts the music.
			if (currentScreenPointer == 0) {
				backgroundMusic.FadeMusicIn();
			}
			if (pointerReachedEnd ()) {
				FadeToNextScreen();
				yield break;
			}
			// The next screen is switched on while the view is black, then the view fades back in.
			screenGOs [currentScreenPointer].SetActive (true);
			CurrentFadeState = FadeState.blackin;
			while (!(CurrentFadeState == FadeState.normal)) {
				yield return null;
			}
		}	}

	public override void StartFadeOut (string sceneToLoad) {
		// Every scene change started here, including a replay, also fades the music out.
		base.StartFadeOut (sceneToLoad);
		backgroundMusic.FadeMusicOut ();
	}
	
	private void OnGUI(){
		OnBlackOutGUI ();
	}
}
