/*
 * Drives the notice board's game info panel as a state machine over GameOverview, HowToPlay and
 * Exam, switching which child objects are active for each state. ChangeGameInfoState reads the
 * manager's current game and falls back to HowToPlay when there is no game or its scene is empty.
 * HowToPlay pages through the current info item's instruction sprites, and the private Next,
 * Previous, End and Help methods can only be reached by message, as the notice board arrows send.
 * The help methods swap in a help info item only while the NoticeBoard scene is loaded. Update
 * also reports a missed exam once the exam window has passed.
 */
using UnityEngine;

public class DynamicGameSection : MonoBehaviour {

	private DynamicGameInfoItem currentInfo;

	private GameEvent gameEvent;

	[SerializeField]
	public DynamicGameInfoItem defaultDisplay;
	[SerializeField]
	private DynamicGameInfoItem statsHelp;
	[SerializeField]
	private DynamicGameInfoItem eventsHelp;
	[SerializeField]
	private DynamicGameInfoItem safetyHelp;
	[SerializeField]
	private DynamicGameInfoItem gameNotFoundDisplay;


	[SerializeField]
	private GameObject playButton;
	[SerializeField]
	private GameObject leftEndButton;
	[SerializeField]
	private GameObject rightEndButton;
	[SerializeField]
	private GameObject previousButton;
	[SerializeField]
	private GameObject nextButton;
	

	
	[SerializeField]
	private TextMesh titleMesh;

	[SerializeField]
	private TimeBoundInfo timeBounds;

	private SpriteRenderer spriteRenderer;

	private int currentSpriteIndex;

	[SerializeField]
	private TextMesh longTextExplaination;
	[SerializeField]
	private TextMesh tips;

	private bool overLappedButtonPressed;

	public GameInfoStates currentGameInfoState;

	[SerializeField]
	private GameObject gameOverviewGO;
	[SerializeField]
	private GameObject challengeOverviewGO;
	[SerializeField]
	private GameObject howToPlayGO;
	[SerializeField]
	private GameObject examsGO;
	public static ExamControl Exam {get; private set;}

	void Start () 
	{
		// Exam is static so other code can reach the ExamControl, but it is set only once this
		// Start has run.
		Exam = examsGO.GetComponent<ExamControl>();
		// currentInfo has to be non-null before the first state change, because the HowToPlay
		// branch reads its Instructions.
		currentInfo = defaultDisplay;
		ChangeGameInfoState(GameInfoStates.HowToPlay);
	}

	public void InitailiseDynamicSection()
	{
		gameEvent = NoticeBoardMessageManager.Instance.Game;

		if(NoticeBoardMessageManager.Instance.Game != null){
			ChangeGameInfoState(GameInfoStates.GameOverview);
		}
		else{
			ChangeGameInfoState(GameInfoStates.HowToPlay);
		}
	}

	void Update () {
		switch(currentGameInfoState){
		case GameInfoStates.GameOverview:
			break;
		case GameInfoStates.HowToPlay:
			// The flag lets only the first of Next, Previous or End act in a frame. It is cleared
			// only while in HowToPlay, so in other states those methods stay blocked after one
			// use.
			overLappedButtonPressed = false;
			break;
		case GameInfoStates.Exam:
			break;
		}

		// Once the time passes the end of the exam window on an exam day, MissExam is called on
		// every frame for as long as this condition holds.
		if(TamControl.Events.ExamDay && TamControl.DateTime.Time > Exam.TimeOfExam.End)
		{
			TamControl.Events.MissExam();
		}
	}

	public void ChangeGameInfoState(GameInfoStates newState)
	{
		currentGameInfoState = newState;
		// Every state change restarts instruction paging at the first sprite.
		currentSpriteIndex = 0;
		
		switch(currentGameInfoState){
		case GameInfoStates.GameOverview:
			gameOverviewGO.SetActive(true);
			howToPlayGO.SetActive(false);
			examsGO.SetActive(false);

			// With no game selected, this recurses into HowToPlay, which hides the overview object
			// that was just activated.
			if(NoticeBoardMessageManager.Instance.Game == null){
				ChangeGameInfoState(GameInfoStates.HowToPlay);
				break;
			}
			// A game with no scene shows the not-found info item in HowToPlay instead of an
			// overview.
			if(NoticeBoardMessageManager.Instance.Game.SceneToLoad == string.Empty){
				currentInfo = gameNotFoundDisplay;
				ChangeGameInfoState(GameInfoStates.HowToPlay);
				break;
			}
			currentInfo = NoticeBoardMessageManager.Instance.Game.NoticeBoardinfo;

			// Challenge mode swaps the single-game overview for the challenge overview, and each
			// panel refreshes itself from the manager.
			if(NoticeBoardMessageManager.Instance.PlayingChallenge)
			{
				gameOverviewGO.SetActive(false);
				challengeOverviewGO.SetActive(true);

				challengeOverviewGO.GetComponent<ChallengeOverview>().UpdateOverview();
			}else{
				challengeOverviewGO.SetActive(false);
				gameOverviewGO.SetActive(true);

				gameOverviewGO.GetComponent<GameOverview>().UpdateOverview();
			}
			setDymanicTextMeshes();
			break;
		case GameInfoStates.HowToPlay:
			gameOverviewGO.SetActive(false);
			challengeOverviewGO.SetActive(false);
			howToPlayGO.SetActive(true);
			examsGO.SetActive(false);

			// This guard matters because updateSprite indexes Instructions at currentSpriteIndex
			// and would throw on an empty array.
			if(currentInfo.Instructions.Length>0){
				updateSprite();
			}
			// Runs after updateSprite's UpdateArrows, so for the default display it overrides the
			// end buttons that UpdateArrows may have shown.
			if(InDefaultDisplay()){
				if(leftEndButton!=null){
					leftEndButton.SetActive(false);
				}
				if(rightEndButton!=null){
					rightEndButton.SetActive(false);
				}
			}
			// With one page, UpdateArrows has just shown the left end button at index 0, and this
			// hides it again.
			if(currentInfo.Instructions.Length == 1){
				if(leftEndButton!=null){
					leftEndButton.SetActive(false);
				}
			}
			setDymanicTextMeshes();
			break;
		case GameInfoStates.Exam:
			gameOverviewGO.SetActive(false);
			challengeOverviewGO.SetActive(false);
			howToPlayGO.SetActive(false);
			examsGO.SetActive(true);
		
			NoticeBoardControl.NBCamera.ViewGameInfo();
			titleMesh.text = "Exam";
			break;
		}
	}
	
	private void setDymanicTextMeshes(){
		Debug.Log("Info:" + currentInfo.DisplayTips);
		tips.text = currentInfo.Tips;
		longTextExplaination.text = currentInfo.LongTextExplaination;
	}

	private bool InDefaultDisplay(){
		return currentInfo == defaultDisplay;
	}

	private void checkPlayButtonForBounds()
	{
		if(! gameEvent.GetGameAllowed())
		{
			playButton.SetActive(false);
		}
		else if (gameEvent.SceneToLoad != string.Empty)
		{
			playButton.SetActive(true);
		}
	}

	private void Help(){

		if(currentGameInfoState != GameInfoStates.GameOverview){
			ChangeGameInfoState(GameInfoStates.GameOverview);
		}else{
			ChangeGameInfoState(GameInfoStates.HowToPlay);
			currentSpriteIndex =0;
			UpdateArrows();
		}
	}

	private void Next(){
		if(!overLappedButtonPressed){

			// There is no bounds check here; paging relies on UpdateArrows hiding the next button
			// on the last page, for example at index 2 of 3 sprites.
			currentSpriteIndex++;
			updateSprite();

			overLappedButtonPressed = true;
		}
	}
	private void Previous(){
		if(!overLappedButtonPressed){
			
			currentSpriteIndex--;
			updateSprite();
			
			overLappedButtonPressed = true;
		}
	}

	private void End(){
		if(!overLappedButtonPressed){
			currentSpriteIndex = 0;
			// Returns to the default info and asks for GameOverview, which falls back to HowToPlay
			// when no game is selected.
			currentInfo = defaultDisplay;
		
			ChangeGameInfoState(GameInfoStates.GameOverview);
			overLappedButtonPressed = true;
		}
	}

	public void GoToDefaultDisplay()
	{
		currentInfo = defaultDisplay;
	}

	private void updateSprite(){
		howToPlayGO.GetComponent<SpriteRenderer>().sprite = currentInfo.Instructions[currentSpriteIndex];
		UpdateArrows();
	}

	public void UpdateArrows(){
		// At index 0 the previous button is hidden and the left end button is shown. When index+1
		// reaches Length, for example index 2 of 3, next is hidden, the right end button appears
		// and the tips may show.
		if(currentSpriteIndex-1 < 0){
			previousButton.SetActive(false);
			if(leftEndButton!=null){
				leftEndButton.SetActive(true);
			}
		}
		else{
			if(leftEndButton!=null){
				leftEndButton.SetActive(false);
			}
			previousButton.SetActive(true);
		}
		if(currentSpriteIndex+1>= currentInfo.Instructions.Length){
			nextButton.SetActive(false);
			if(rightEndButton!=null){
				rightEndButton.SetActive(true);
			}
			setInstructionsActive(true);
		}
		else{
			nextButton.SetActive(true);
			setInstructionsActive(false);
			if(rightEndButton!=null){
				rightEndButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Sets the instructions active. When active is false, done is set to true.
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	private void setInstructionsActive(bool active){

		// should not be active if !displayTips
		active = currentInfo.DisplayTips ? active : false;

		// Toggles each TextMesh only if it exists, has text and is currently in the opposite
		// state; the bool cast is Unity's object existence check.
		if((bool)longTextExplaination && longTextExplaination.text != string.Empty && 
			longTextExplaination.gameObject.activeInHierarchy == ! active){
			  longTextExplaination.gameObject.SetActive(active);
		}
		if((bool) tips && tips.text != string.Empty && 
			tips.gameObject.activeInHierarchy == ! active){
				tips.gameObject.SetActive(active);
		}
	}

	public void StatHelp()
	{
		// Each help method changes the displayed info only when helpError confirms the NoticeBoard
		// scene; in any other scene it does nothing.
		if(helpError()){
			currentInfo = statsHelp;
			ChangeGameInfoState(GameInfoStates.HowToPlay);
		}
	}

	public void GameHelp(){
		if(helpError()){
			currentInfo = defaultDisplay;
			ChangeGameInfoState(GameInfoStates.HowToPlay);
		}
	}

	public void SafetyHelp(){
		if(helpError()){
			currentInfo = safetyHelp;
			ChangeGameInfoState(GameInfoStates.HowToPlay);
		}
	}

	public void EventHelp(){
		if(helpError()){
			currentInfo = eventsHelp;
			ChangeGameInfoState(GameInfoStates.HowToPlay);
		}
	}
	/// <summary>
	/// Helps the error. When used on the NoticeBoard, this will move the camera and nullify the current game
	/// </summary>
	/// <returns><c>true</c>, only the NoticeBoard is not the active Scene.</returns>
	private bool helpError()
	{
		// Outside the NoticeBoard scene this returns false with no side effects. Otherwise it
		// moves the camera and clears the current game, so a later GameOverview request falls back
		// to HowToPlay.
		if(Application.loadedLevelName != "NoticeBoard") return false;

		NoticeBoardControl.NBCamera.ViewGameInfo();
		NoticeBoardMessageManager.Instance.NullifyCurrentGame();
		
		currentSpriteIndex = 0;
		return true;
	}
}
