/*
 * Scene controller for the student's room. Start shows the new-game-plus object when the saved
 * GameCompleted flag is 1, settles which background music player stays and plays, builds a
 * screen-scaling matrix and the banner button rectangles, returns a leftover eating, happy or
 * sleep animation state to idle, loads the idle animations and gives the notice board its game
 * event. Each frame, while the stats' animation state is Idle, the student walks between two
 * target positions and cycles through three idle animations. FadeIntoGame and FadeIntoScene start
 * a fade-out to a named scene or to a game event's scene, and OnGUI starts a fade to credits when
 * the settings GUI returns true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
#region Usings

#endregion Usings

public class TamPlayerRoom : Scene
{

    /// <summary>
    /// Set in Awake to the room that woke most recently, so other scripts can reach the current
    /// room through it.
    /// </summary>
    public static TamPlayerRoom Instance
    {
        get;
        private set;
    }

    #region Fields

    [SerializeField]
    private GameEvent level;
    [SerializeField]
    private GUISkin guiSkin;

    [SerializeField]
    private LoadCustomStudent customStudentScript;
    [SerializeField]
    private BackgroundMusic backgroundMusic;

    [SerializeField]
    private Texture2D buttonBanner;
    [SerializeField]
    private Texture2D calenderBackground;

    /// <summary>
    /// Seconds one walk between the two target positions takes; checkIdleAnimation divides the step
    /// by it.
    /// </summary>
    private float movementLength = 2f;
    private enum studentMovementState
    {
        NotMoving,
        MovingLeft,
        MovingRight
    }
    private studentMovementState currentMovementState;

    private GameObject sadnessBubble;
    private GameObject hungryBubble;
    private GameObject tiredBubble;

    private Rect eatingRectangle;
    private Rect eventRectangle;
    private Rect playRectangle;
    private Rect sleepRectangle;
    private Rect studyRectangle;
    private Rect changeRectangle;

    [SerializeField]
    private Vector3 leftTargetPosition;
    [SerializeField]
    private Vector3 rightTargetPosition;

    [HideInInspector]
    [SerializeField]
    private List<LevelButtonPair> calenderLevels;

    [SerializeField]
    private BubbleStartGame noticeBoard;

    [SerializeField]
    GameObject newGamePlusObject;

    private bool gameNotScene;
    private GameEvent gameToLoad;
    private string sceneToLoad;
    private Matrix4x4 scaledMatrix;
    private bool eatingAnimationStarted;
    private bool sleepingAnimationStarted;
    private bool goToCredits;
    private int idlePointer;
    /// <summary>
    /// Reference resolution that scaledMatrix maps from: on a 1920x1080 screen both scale factors
    /// are 1.5.
    /// </summary>
    private float originalWidth = 1280f;
    private float originalHeight = 720f;
    private Vector2 scrollPosition;

    #endregion Fields

    #region Methods

    void Awake()
    {
        Instance = this;
    }
    
    /// <summary>
    /// Use this for initialization.
    /// </summary>
    private void Start()
    {

		// The saved GameCompleted flag defaults to 0, so the object stays hidden when nothing was
		// saved.
		newGamePlusObject.SetActive(PlayerPrefs.GetInt("GameCompleted", 0) == 1);

        base.Start();

        BackgroundMusic[] backgroundMusics = FindObjectsOfType<BackgroundMusic>();

        // Counts players whose object name contains "Noticeboard"; exactly one such player selects
        // the first branch below.
        int notBackgroundMusic = 0;

        // Check that there is something to destroy.
        if(backgroundMusics.Length > 1)
        {

            // Locate number of invalid tunes.
            for(int i = 0; i < backgroundMusics.Length; i++)
            {
                if(backgroundMusics[i].name.Contains("Noticeboard"))
                {
                    notBackgroundMusic++;
                }
            }

            // Turn on music where necessary.

            if(notBackgroundMusic == 1)
            {
                for(int i = 0; i < backgroundMusics.Length; i++)
                {
                    if(backgroundMusics[i].name.Contains("Noticeboard"))
                    {
                        // The notice board player found replaces the serialized backgroundMusic
                        // reference and is faded in; the other players in the array are left as
                        // they are.
                        backgroundMusic = backgroundMusics[i];

                        // Turn on the music.

                        backgroundMusic.FadeMusicIn();

                        break;
                    }
                }
            }

            // Did not find a background track audio source.

            else
            {
                // Delete overflow of music players until we find a non-playing one.

                for(int i = 0; i < backgroundMusics.Length; i++)
                {
                    // Keeps each player that is playing or is the current reference and destroys
                    // the rest, and each kept player becomes the reference in turn. With A (the
                    // serialized reference, silent) and B (playing), A is kept because it is the
                    // reference, then B is kept and becomes the reference, so both survive.
                    if(!backgroundMusics[i].IsPlaying() && backgroundMusics[i] != backgroundMusic)
                    {
                        Destroy(backgroundMusics[i].gameObject);
                    }
                    else
                    {
                        backgroundMusic = backgroundMusics[i];
                    }
                }
                // Whichever player ended up as the reference is faded in only if it is silent.
                if(!backgroundMusic.IsPlaying())
                {
                    backgroundMusic.FadeMusicIn();
                }
            }
        }
        else if(backgroundMusics.Length == 1)
        {
            // With a single player in the scene, the serialized backgroundMusic reference is the
            // one faded in.
            backgroundMusic.FadeMusicIn();
        }

        // Maps GUI laid out in 1280x720 units onto the real screen; x and y scale separately, so
        // screens with another aspect ratio stretch.
        scaledMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / originalWidth, Screen.height / originalHeight, 1f));

        setUpButtonRectangles();

        // Happy and Eating go straight back to Idle, Sleep also sets sleepingAnimationStarted, and
        // Idle is left as it is.
        switch(TamControl.Stats.CurrentAnimState)
        {
            case PlayerStatsAnimState.Happy:
            TamControl.Stats.CurrentAnimState = PlayerStatsAnimState.Idle;


            break;
            case PlayerStatsAnimState.Idle:

            break;
            case PlayerStatsAnimState.Eating:
            TamControl.Stats.CurrentAnimState = PlayerStatsAnimState.Idle;


            break;
            case PlayerStatsAnimState.Sleep:
            sleepingAnimationStarted = true;
            TamControl.Stats.CurrentAnimState = PlayerStatsAnimState.Idle;
            break;
        }

        // Entering the room always starts from idle animation 0.
        idlePointer = 0;

        customStudentScript.LoadStudentAnimations("Student Room/Controllers","IdleState", idlePointer);

        // The notice board gets a new event with only its EventName set here.
        GameEvent noticeBoardGame = new GameEvent();
        noticeBoardGame.EventName = "NoticeBoard";
        noticeBoard.SetGame(noticeBoardGame);

    }

    /// <summary>
    /// Sets gameNotScene to false and fades out toward the given scene name.
    /// </summary>
    public void FadeIntoGame(string scene)
    {
        gameNotScene = false;

        sceneToLoad = scene;

        StartFadeOut(sceneToLoad);
    }

    /// <summary>
    /// The event is queued with the notice board message manager before the fade to its SceneToLoad
    /// starts.
    /// </summary>
    public void FadeIntoScene(GameEvent game)
    {
        gameToLoad = game;
        gameNotScene = true;
        NoticeBoardMessageManager.Instance.QueueGameEvent(gameToLoad);

        StartFadeOut(gameToLoad.SceneToLoad);
    }

    /// <summary>
    /// Lays out the banner buttons in developer-screen units: the banner texture is scaled to the
    /// full dev width, its scaled height gives the strip height, and the width is split into eight
    /// equal columns. Each button takes its GUI style's background texture size times that scale
    /// and is centred vertically in the strip.
    /// </summary>
    private void setUpButtonRectangles()
    {
        // Calculate Scale
        float scale = Utility.DevScreenSize.x / buttonBanner.width;

        // Area from bottom left to bottom of blue bar.
        float cutSpace = buttonBanner.height * scale;

        // Width of areas to draw buttons.
        float width = Utility.DevScreenSize.x / 8f;

        // Time display box: one column wide less 20, 60% of the strip high, centred vertically.
        Rect tempRectangle = new Rect(0,0, width - 20 ,cutSpace * 0.6f);
        tempRectangle.y = (cutSpace - tempRectangle.height) / 2f;

        eventRectangle = new Rect(0, 0, guiSkin.GetStyle("EventButton").normal.background.width * scale,
                                        guiSkin.GetStyle("EventButton").normal.background.height * scale);

        eventRectangle.y = (cutSpace - eventRectangle.height) / 2f;

        // Columns 0 and 1 hold the time box and the event button with three equal gaps; with a
        // column of 160, a 140-wide time box and a 100-wide event button, each gap is (320 - 240)
        // / 3, about 26.7.
        float seperation = ((width * 2f) - (tempRectangle.width + eventRectangle.width))/3f;

        tempRectangle.x = seperation;

        eventRectangle.x = tempRectangle.width + (seperation * 2);

        studyRectangle = new Rect(0, 0, guiSkin.GetStyle("StudyButton").normal.background.width * scale,
                                        guiSkin.GetStyle("StudyButton").normal.background.height * scale);

        // Study, eat, sleep and play are each centred in columns 2, 3, 4 and 5: a 100-wide button
        // in a 160 column 2 starts at 320 + 30 = 350.
        studyRectangle.x = (width * 2) + (width - studyRectangle.width) / 2;
        studyRectangle.y = (cutSpace - studyRectangle.height) / 2f;

        eatingRectangle = new Rect(0, 0, guiSkin.GetStyle("EatButton").normal.background.width * scale,
                                         guiSkin.GetStyle("EatButton").normal.background.height * scale);

        eatingRectangle.x = (width * 3) + (width - eatingRectangle.width) / 2;
        eatingRectangle.y = (cutSpace - eatingRectangle.height) / 2;

        sleepRectangle = new Rect(0, 0, guiSkin.GetStyle("SleepButton").normal.background.width * scale,
                                         guiSkin.GetStyle("SleepButton").normal.background.height * scale);

        sleepRectangle.x = (width * 4) + (width - sleepRectangle.width) / 2;
        sleepRectangle.y = (cutSpace - sleepRectangle.height) / 2;

        playRectangle = new Rect(0, 0, guiSkin.GetStyle("PlayButton").normal.background.width * scale,
                                         guiSkin.GetStyle("PlayButton").normal.background.height * scale);

        playRectangle.x = (width * 5) + (width - playRectangle.width) / 2;
        playRectangle.y = (cutSpace - playRectangle.height) / 2;

        changeRectangle = new Rect(0, 0, guiSkin.GetStyle("ChangeButton").normal.background.width * scale,
                                         guiSkin.GetStyle("ChangeButton").normal.background.height * scale);

        changeRectangle.y = (cutSpace - changeRectangle.height) / 2f;

        // Columns 6 and 7 use the same three-gap layout for the change button and a date box the
        // size of the time box.
        seperation = ((width * 2f) - (tempRectangle.width + changeRectangle.width))/3f;
        changeRectangle.x = (width * 6) + seperation;

        Rect dateRectangle = new Rect(0, tempRectangle.y, tempRectangle.width, tempRectangle.height);

        dateRectangle.x = changeRectangle.x + changeRectangle.width + seperation;

        // The time box is stored on the shared DateTime component, which draws the time there from
        // OnGUI.
        TamControl.DateTime.TimeRect = tempRectangle;
    }

    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    private void Update()
    {
        // Runs the base Scene update before the room's own bubble and animation checks.
        base.Update();
        checkBubbles();
        checkAnimations();
    }

    private void checkBubbles()
    {}

    /// <summary>
    /// Only the Idle state drives any behaviour; the other states are left untouched each frame.
    /// </summary>
    private void checkAnimations()
    {
        // Auto updated every frame
        switch(TamControl.Stats.CurrentAnimState)
        {
            case PlayerStatsAnimState.Eating:
            break;
            case PlayerStatsAnimState.Happy:
            break;
            case PlayerStatsAnimState.Idle:
                checkIdleAnimation();
            break;
            case PlayerStatsAnimState.Sleep:
            break;
        }
    }

    /// <summary>
    /// Two phases: while not moving, a walk starts once the animator reaches its "Walk" state,
    /// heading right when exactly at leftTargetPosition and left otherwise; while moving, the
    /// student steps toward the target each frame and stops on reaching it.
    /// </summary>
    private void checkIdleAnimation()
    {
        /* Walk Start*/
        if(currentMovementState == studentMovementState.NotMoving)
        {
            // Polled every frame, so walking begins only when the animator itself reaches "Walk".
            if(customStudentScript.CheckCurrentState("Walk") == true)
            {
                customStudentScript.ChangeAnimationBoolParameter("Walk", true);
                customStudentScript.LoadStudentSprites("Student Room/Walk/Walk 1");

                // Unity's Vector3 == is an approximate test; since stopping snaps the position
                // onto a target, after a left walk this test matches.
                if(transform.position == leftTargetPosition)
                {
                    currentMovementState = studentMovementState.MovingRight;
                }
                else
                {
                    currentMovementState = studentMovementState.MovingLeft;
                }
            }
        }

        else if(currentMovementState != studentMovementState.NotMoving)
        {
            // The step covers the full gap between the targets in movementLength seconds: targets
            // 4 units apart with movementLength 2 give 2 units per second. The raw vector points
            // from the right target to the left one, so MovingRight negates it.
            Vector3 distToGo = ((leftTargetPosition - rightTargetPosition) * Time.deltaTime) / movementLength;

            if(currentMovementState == studentMovementState.MovingRight)
            {
                distToGo = distToGo * -1f;
            }

            transform.position = transform.position + distToGo;


            // Check for stop.
            bool stopped = false;
            if(currentMovementState == studentMovementState.MovingRight)
            {
                // The stop test uses x only, so the right target must have the larger x; on
                // arrival the position snaps to the target and the student sprite turns 180
                // degrees about y.
                if(transform.position.x >= rightTargetPosition.x)
                {
                    stopped = true;
                    transform.position = rightTargetPosition;
                    customStudentScript.transform.eulerAngles = new Vector3(0,180f,0);
                }
            }

            if(currentMovementState == studentMovementState.MovingLeft)
            {
                // Reaching the left end snaps the position there and resets the sprite's rotation.
                if(transform.position.x <= leftTargetPosition.x)
                {
                    stopped = true;
                    transform.position = leftTargetPosition;
                    customStudentScript.transform.eulerAngles = new Vector3(0,0,0);
                }
            }


            if(stopped == true)
            {
                currentMovementState = studentMovementState.NotMoving;
                customStudentScript.ChangeAnimationBoolParameter("Walk", false);

                // Move onto new idle animation.

                idlePointer++;

                // idlePointer runs 0, 1, 2, 0 after each completed walk, selecting the next idle
                // animation through the IdleState parameter.
                if(idlePointer >= 3)
                {
                    idlePointer = 0;
                }

                customStudentScript.ChangeAnimationIntParameter("IdleState", idlePointer);
            }
        }
        /* Walk End*/
    }

    /// <summary>
    /// Called for each GUI event. When Settings.DrawGUI returns true a fade to the Credits scene
    /// starts; the date GUI and then the black-out overlay are drawn after it, so the overlay lies
    /// on top.
    /// </summary>
    private void OnGUI() 
    {
		// Settings Button.
		if(Settings.Instance.DrawGUI())
		{
            goToCredits = true;
			StartFadeOut("Credits");
		}

		TamControl.DateTime.DrawGUI();

		OnBlackOutGUI();
    }

    #endregion Methods
}
