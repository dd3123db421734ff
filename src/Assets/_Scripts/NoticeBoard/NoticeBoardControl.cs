/*
 * Scene controller for the notice board. Static properties expose it, its camera, its events board
 * and its game-info section to cards and buttons. Awake sets Control early, and Start fills the
 * other statics and settles on one background music object. Each frame it forwards to the camera
 * behind a short pause timer. When the scene's fade finishes, it either loads sceneToLoad or,
 * after Cancel, returns to the room.
 */
using System;
using UnityEngine;

public class NoticeBoardControl : Scene {
	[SerializeField] private DynamicGameInfoItem defaultDisplay;
	[SerializeField] private DynamicGameInfoItem gameNotFoundDisplay;

    [SerializeField] private StatModifyDisplay statModifyDisplay;

	[SerializeField] private MiddleButtonControl buttons;
	[SerializeField] private DynamicGameSection dynamicGameInfo;
	
	[SerializeField] private NoticeBoardEvents noticeBoardEvents;


	[SerializeField] private float initailPauseAmount = 0.2f;

	private bool cancel;
	private Timer intialPauseTimer;

    private BackgroundMusic backgroundMusic;

	public bool GameFromEventsSection {get; set;}

	public static NoticeBoardControl Control{
		get;
		private set;
	}

	public static NoticeBoardCamera NBCamera{
		get;
		private set;
	}

	public static NoticeBoardEvents Events{
		get;
		private set;
	}

	public static DynamicGameSection GameInfoSection{
		get;
		private set;
	}

	public string sceneToLoad{get;set;}

	void Awake()
	{
		// Set in Awake so that other scripts' Start methods can already reach Control.
		Control = this;
	}

	// Use this for initialization
	void Start () {

		base.Start ();
		intialPauseTimer = new Timer(initailPauseAmount);
		NBCamera = Camera.main.GetComponent<NoticeBoardCamera>();
		Events = noticeBoardEvents;
		GameInfoSection = dynamicGameInfo;

        // With several music objects and exactly one named Noticeboard, that one is kept and faded
        // in. Otherwise every object not playing is destroyed, and the last playing one found is
        // kept without a fade-in. A single object is faded in; with none, backgroundMusic stays
        // null, which the fade-out overrides check.
        BackgroundMusic[] music = GameObject.FindObjectsOfType<BackgroundMusic>();
        int noticeBoardMusicCount = 0;
        if (music.Length > 1){
            for (int i = 0; i < music.Length; i++)
            {

                if (music[i].name.Contains("Noticeboard"))
                {
                    noticeBoardMusicCount++;
                }
            }

            //if there are more than one music... but only one is notice board
            if (noticeBoardMusicCount == 1)
            {
                for (int i = 0; i < music.Length; i++)
                {
                    
                    if (music[i].name.Contains ("Noticeboard"))
                    {
                        backgroundMusic = music[i];
                        backgroundMusic.FadeMusicIn();
						break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < music.Length; i++)
                {

                    if (!music[i].IsPlaying())
                    {
                        Destroy(music[i].gameObject);
                    }
                    else
                    {
                        backgroundMusic = music[i];
                    }
                }
            }
        }
        else if (music.Length == 1)
        {
            backgroundMusic = music[0];
            backgroundMusic.FadeMusicIn();
        }
        

   

	}
	
	// Update is called once per frame
	void Update () {
		base.Update ();
		if(intialPauseTimer.Tick())
		{
			// Sent by message, so a missing UpdateCamra receiver is tolerated.
			NBCamera.SendMessage("UpdateCamra",SendMessageOptions.DontRequireReceiver);
		}

		// FinishedFading comes from the base Scene; the cancel flag decides between loading
		// sceneToLoad and going back to the room.
		if(FinishedFading)
		{
			if(!cancel)
			{
				Application.LoadLevel(sceneToLoad);
			}
			else
			{
				NoticeBoardMessageManager.Instance.GoBackToRoom();
			}
		}

	}

    /// <summary>
    /// Sets cancel before fading so that the music keeps playing and Update returns to the room
    /// instead of loading a scene.
    /// </summary>
    public void Cancel() {
        cancel = true;
        StartFadeOut();
    }

    /// <summary>
    /// Music fades out only on the way to another scene, not when cancelling.
    /// </summary>
    public override void StartFadeOut()
    {
        base.StartFadeOut();

        if (!cancel) {
            if (backgroundMusic != null)
            {
                backgroundMusic.FadeMusicOut();
            }
        }

    }

    public override void StartFadeOut(string sceneToLoad)
    {
        base.StartFadeOut(sceneToLoad);
        if (!cancel)
        {
            if (backgroundMusic != null)
            {
                backgroundMusic.FadeMusicOut();
            }
        }
      
    }

    /// <summary>
    /// Shows stat changes only after a game has ended outside free play.
    /// </summary>
    public void ViewEndGameStats()
    {
        if (NoticeBoardMessageManager.Instance.GameEnded && !NoticeBoardMessageManager.Instance.FreePlay)
        {
            statModifyDisplay.UpdateDisplay();
        }
    }

	void OnGUI()
	{
		
		TamControl.DateTime.DrawGUI();
		
		OnBlackOutGUI();
		
	}

    public void SetupMiniGameInfo()
    {
        dynamicGameInfo.InitailiseDynamicSection();
    }




}
