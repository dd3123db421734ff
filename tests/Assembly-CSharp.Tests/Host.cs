// The host's side shared by the tests: a fresh stand-in for each test, and the scenes several tests load.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	/// <summary>A fresh start: no objects, a new save folder, the opening's scenes registered.</summary>
	public static string Start()
	{
		// A new folder for each call, so saves from one test never reach the next.
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "appy-student-tests", System.Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(data);
		Player.Reset(data);
		Opening.Register();
		// Loopback port 9 is the discard port. Nothing there sends data back, so no test depends
		// on a remote server.
		Opening.KeepDownloadsLocal("http://127.0.0.1:9");
		return data;
	}

	/// <summary>The texts of the buttons drawn in the last frame.</summary>
	public static string[] Buttons() { return Player.Buttons.ToArray(); }

	/// <summary>
	/// Starts a mini-game as the main menu's Free Play does: the set-up scene (the objects that live for the
	/// whole game), then NoticeBoardMessageManager.PlayFreePlay, which loads the game's scene.
	/// </summary>
	public static void FreePlay(GameEvent game, System.Action buildScene)
	{
		// Registered before any load, so the load that PlayFreePlay triggers finds this builder.
		Player.RegisterScene(game.SceneToLoad, buildScene);
		Player.LoadScene("SetUpScene");
		// This step lets the set-up scene's objects start before
		// NoticeBoardMessageManager.Instance is read on the next line.
		Player.Step();
		NoticeBoardMessageManager.Instance.PlayFreePlay(game);
		Player.Step();
	}

	/// <summary>What every mini-game scene holds: the main camera, the touch manager and the game's tutorial card.</summary>
	public static GameTutorial MiniGameBasics(float tutorialDelay = 0f)
	{
		Opening.MainCamera();
		new GameObject("TouchManager").AddComponent<TouchManager2D>();
		var tutorial = new GameObject("GameTutorial").AddComponent<GameTutorial>();
		// A delay of 0 by default lets the game start without waiting on the tutorial card.
		Player.Set(tutorial, "minigameDelayTime", tutorialDelay);
		return tutorial;
	}

	/// <summary>The scene of the plainest timed mini-game (PlainGame), which finishes by itself after its length.</summary>
	public static void PlainGameScene()
	{
		MiniGameBasics();
		Player.Set(new GameObject("Game").AddComponent<PlainGame>(), "autoFinish", true);
	}
}
