/*
 * Holds a queue of up to three GameEvent entries and the state around playing them: the current
 * index, whether a challenge or free play is running, the end-of-game result and the camera view
 * to use afterward. Callers queue either one game or a challenge's games. Queueing resets the
 * index and end state and, when the notice board scene is loaded, refreshes its info panel.
 * GetNextQueuedGame then steps the index forward, FinishMiniGame records the outcome, and
 * GoBackToRoom clears it. When internet use is enabled, Awake also starts three downloads that
 * fill the poster sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class NoticeBoardMessageManager : MonoBehaviour
{
    [SerializeField]
    private string smallPoster1URL;

    [SerializeField]
    private string smallPoster2URL;

    [SerializeField]
    private string largePosterURL;

    [SerializeField]
    private string NoticeBoardSceneName = "NoticeBoard";

	public static NoticeBoardMessageManager Instance { get; private set; }
	public NoticeBoardCamera.TravelState CameraView { get; set; }
	/// <summary>
	/// Reads the slot at queuedGameIndex, so it is null when that slot was never filled or was
	/// cleared.
	/// </summary>
	public GameEvent Game { get { return QueuedGameEvents[queuedGameIndex]; } }
	/// <summary>
	/// Only valid once queuedGameIndex is at least 1; at 0 it would read index -1.
	/// </summary>
	public GameEvent PreviousGame{ get{ return QueuedGameEvents[queuedGameIndex - 1];}}
	public GameChallenge Challenge { get; set; }
	public bool PlayingChallenge { get; private set; }
	public GameEvent[] QueuedGameEvents { get; private set; }
	/// <summary>
	/// Falls back to 1 when the current slot is empty, so callers that multiply by the result keep
	/// their values unchanged.
	/// </summary>
	public float GetGameModifier()
	{
		if(Game != null)
		{
		return Game.GetModifier(); 
		}
			else
			return 1;
	}
	public bool GameEnded { get; private set; }
	public EndGameMessage EndGameMessage { get; set; }
	public bool FreePlay{ get; set; }
	public Sprite SmallPoster1 { get; private set; }
    public Sprite SmallPoster2 { get; private set; }
    public Sprite LargePoster1 { get; private set; }
	public int TimesPlayed { get; private set; }
	public int queuedGameIndex { get; private set; }

	private void Start()
	{
		// The queue has a fixed capacity of three, and every queue method below indexes into this
		// array, so none of them may run before Start.
		QueuedGameEvents = new GameEvent[3];
	}

	public void NullifyCurrentGame()
	{
		GameEnded = false;
		ClearGameQueue();
	}

	private void Awake() 
	{
		GameEnded = false;
		// Each Awake overwrites this static reference, so whichever object ran Awake last serves
		// every Instance caller.
		Instance = this;

        // Each download runs as its own coroutine, so the posters may arrive in any order, and a
        // poster property stays null until its own request succeeds.
        if (Settings.Instance.UseInternet)
        {
            StartCoroutine(setSprite1FromURL(smallPoster1URL));
            StartCoroutine(setSprite2FromURL(smallPoster2URL));
            StartCoroutine(setSprite3FromURL(largePosterURL));
        }
	}

	private void Update() 
	{
	}

	/// <summary>
	/// Changes the scene to the noticeboard and sets up necessary gui text.
	/// </summary>
    public void StartMiniGame(GameEvent game)
    {
        QueueGameEvent(game);

        Application.LoadLevel("NoticeBoard");        
	}

    public void StartMiniGameFromEventCard(GameEvent game)
    {
        // Updates the notice board scene's controls in place instead of loading the scene, so it
        // refuses to run anywhere else.
        if (Application.loadedLevelName != "NoticeBoard")
        {
            Debug.LogError("Cannot call StartMiniGameFromEvent() from outside the noticeboard");
            return;
        }

        QueueGameEvent(game);

        NoticeBoardControl.Control.SetupMiniGameInfo();
        NoticeBoardControl.NBCamera.ViewGameInfo();
    }

	public void ClearGameQueue()
	{
		PlayingChallenge = false;
		
		for(int i = 0; i < QueuedGameEvents.Length; i++)
		{
			QueuedGameEvents[i] = null;
		}
	}

	public void QueueChallenge(GameChallenge challenge)
	{
		Challenge = challenge;
		// Set before queueing because the array overload, unlike the single-game one, leaves
		// PlayingChallenge untouched.
		PlayingChallenge = true;

		QueueGameEvent(challenge.ChallengeGames);
	}

	public void RestartGameQueue()
	{
		queuedGameIndex = 0;
	}

	public void QueueGameEvent(GameEvent[] gameEvents)
	{
		queuedGameIndex = 0;

		// gameEvents may hold at most three entries; a longer array throws when the copy writes
		// past QueuedGameEvents.
		for(int i = 0; i < gameEvents.Length; i++)
		{
			QueuedGameEvents[i] = gameEvents[i];
		}

        prepNoticeBoardForGame();
	}

	public void QueueGameEvent(GameEvent game)
	{
		PlayingChallenge = false;

		queuedGameIndex = 0;
		// Empties all three slots, so a single game leaves slots 1 and 2 null, and
		// Peek/GetNextQueuedGame then return null.
		ClearGameQueue();

		QueuedGameEvents[0] = game;

        prepNoticeBoardForGame();
	}

    private void prepNoticeBoardForGame()
    {
        GameEnded = false;
        EndGameMessage = null;
        FreePlay = false;

        // Control is null outside the notice board scene, so there only the state reset above
        // runs.
        if (NoticeBoardControl.Control == null) return;
        NoticeBoardControl.NBCamera.ViewGameInfo();
        NoticeBoardControl.Control.SetupMiniGameInfo();
    }

	public GameEvent PeekNextQueuedGame()
	{
		// With three slots the last index is 2: at index 0 this returns slot 1, at 1 it returns
		// slot 2, and at 2 it returns null. An empty slot also yields null.
		if(queuedGameIndex >= QueuedGameEvents.Length - 1)
		{
			return null;
		}
		else
		{
			return QueuedGameEvents[queuedGameIndex + 1]; 
		}
	}

	public GameEvent GetNextQueuedGame()
	{
		if(queuedGameIndex >= QueuedGameEvents.Length - 1)
		{
			return null;
		}
		else
		{
			// Pre-increment moves the index before reading, so Game afterward reports the same
			// entry returned here.
			return QueuedGameEvents[++queuedGameIndex]; 
		}
	}

	public void FinishMiniGame(int score, string message)
    {
        GameEnded = true;

		Application.LoadLevel("SafetyTips");

		TamControl.Stats.inMiniGame = false;

		EndGameMessage = new EndGameMessage(score, message);

		Instance.CameraView = NoticeBoardCamera.TravelState.stats;
    }

	public void FinishMiniGame(int timesPlayed)
	{
		TamControl.Stats.inMiniGame = false;

		GameEnded = true;
		// Unlike the score overload, this one loads no scene and records a play count instead of
		// an EndGameMessage.
		TimesPlayed = timesPlayed;

		Instance.CameraView = NoticeBoardCamera.TravelState.stats;
	}

	public void GoBackToRoom()
	{
		GameEnded = false;
		CameraView = NoticeBoardCamera.TravelState.notMoving;
		Application.LoadLevel("TamRoom");
	}

    private IEnumerator setSprite1FromURL(string path)
    {
        WWW www = new WWW(path);

        yield return www;

        while (!www.isDone)
        {
            yield return null;
        }

        // Skips sprite creation when the URL field is empty or the request reported an error,
        // leaving that poster property unchanged.
        if (path != string.Empty && www.error == null)
        {
            Rect spriteRect = getSpriteRect(www.texture);
            // The rect spans the whole texture, the pivot is its centre, and 100 pixels make one
            // world unit, so a 512x256 download becomes a 5.12 by 2.56 unit sprite.
            SmallPoster1 = Sprite.Create(www.texture, spriteRect, Vector2.one / 2, 100);
            SmallPoster1.name = "SpritePoster1";
            Debug.Log("poster1: " + SmallPoster1.bounds.center);
        }
    }

    private IEnumerator setSprite2FromURL(string path)
    {
        WWW www = new WWW(path);

        yield return www;

        while (!www.isDone)
        {
            yield return null;
        }

        if (path != string.Empty && www.error == null)
        {
            Rect spriteRect = getSpriteRect(www.texture);
            SmallPoster2 = Sprite.Create(www.texture, spriteRect, Vector2.one / 2, 100);
            SmallPoster2.name = "SpritePoster2";
            Debug.Log("poster2: " + SmallPoster2.bounds.center);
        }
    }

    private IEnumerator setSprite3FromURL(string path)
    {
        WWW www = new WWW(path);

        yield return www;

        while (!www.isDone)
        {
            yield return null;
        }

        if (path != string.Empty && www.error == null)
        {
            Rect spriteRect = getSpriteRect(www.texture);
            LargePoster1 = Sprite.Create(www.texture, spriteRect, Vector2.one / 2, 100);
            LargePoster1.name = "LargePoster1";
            Debug.Log("poster3: " + LargePoster1.bounds.center);
        }
    }

	public void PlayFreePlay(GameEvent game)
	{
		QueueGameEvent(game);
		// Set after QueueGameEvent, because its preparation step resets FreePlay to false.
		FreePlay = true;
		// Loads the game's own scene directly, unlike StartMiniGame, which goes through the notice
		// board scene.
		Application.LoadLevel(game.SceneToLoad);
	}

	private Rect getSpriteRect(Texture2D texture)
    {
        return new Rect(0, 0, texture.width, texture.height);
    }
}
