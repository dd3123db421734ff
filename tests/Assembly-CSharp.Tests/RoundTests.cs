/*
 * RoundScenes builds two scenes in code for Player to load by name. The first is a SafetyTips
 * scene: a tip screen, a result screen and four unlock screens under an STManager, with Next and
 * Replay buttons placed in the world. The second is a one-level notice board whose cards and
 * challenge are wired by reflection and Player.Set. The static fields RoundScenes fills are what
 * RoundTests read once a round ends. Most tests register these builders, load a Bike Lock round,
 * play it out by picking and stepping frames, then tap through the tip screens by world position
 * and check the text, caps, prefs and saved achievements.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The "SafetyTips" scene (tip, result, four unlock screens, Next and Replay) and a plain "NoticeBoard" with one level of cards.</summary>
public static class RoundScenes
{
	/// <summary>
	/// Tip, Result, Unlocks and Screens are reassigned each time BuildSafetyTips runs, so they
	/// describe the most recently loaded SafetyTips scene and are meaningful only after it has
	/// loaded.
	/// </summary>
	public static STSafetyTip Tip;
	public static MortarBoardsDisplay Result;
	public static STNewUnlocks[] Unlocks;
	/// <summary>
	/// Screens is ordered as tip (0), result (1), then the unlock screens (2 to 5) in Unlocks
	/// order; On(n) and the test assertions index it this way.
	/// </summary>
	public static GameObject[] Screens;
	/// <summary>
	/// BuildSafetyTips places the button colliders at these world points and the tests tap the same
	/// vectors, so moving one here moves both together.
	/// </summary>
	public static Vector3 Next = new Vector3(4, -3, 0), Replay = new Vector3(-4, -3, 0), Link = new Vector3(0, -2, 0);

	/// <summary>
	/// Creates a named object with the given component types and puts it under the parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The BoxCollider2D gives a tap something to hit. The position is set after parenting, so the
	/// button sits exactly at the world point `at`. A null parent leaves it at the scene root.
	/// </summary>
	static T Button<T>(GameObject parent, string name, Vector3 at) where T : Component
	{
		var go = new GameObject(name, typeof(BoxCollider2D));
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = at;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Gives the display five children, Cap0 to Cap4, as its gradCapObjects. Card and bar checks
	/// count active children of this object, so the caps must be its only children.
	/// </summary>
	static GradCapDisplay Caps(GameObject parent, string name)
	{
		var display = Child(parent, name).AddComponent<GradCapDisplay>();
		Player.Set(display, "gradCapObjects", Enumerable.Range(0, 5).Select(i => Child(display.gameObject, "Cap" + i)).ToArray());
		return display;
	}

	/// <summary>
	/// The camera and TouchManager2D come first so taps on the button colliders can be turned into
	/// presses.
	/// </summary>
	public static void BuildSafetyTips()
	{
		Opening.MainCamera();
		new GameObject("TouchManager").AddComponent<TouchManager2D>();

		var tipScreen = new GameObject("SafetyTipScreen");
		Tip = tipScreen.AddComponent<STSafetyTip>();
		Player.Set(Tip, "safetyTip", Child(tipScreen, "TipText").AddComponent<TextMesh>());
		Player.Set(Tip, "urlPlace", Button<GoToWebsite>(tipScreen, "Link", Link));

		var resultScreen = new GameObject("ResultScreen");
		Result = resultScreen.AddComponent<MortarBoardsDisplay>();
		// The result screen gets five hat renderers. The test that checks every SpriteRenderer
		// under Result for the GradCap sprite relies on these being the only active ones.
		Player.Set(Result, "hats", Enumerable.Range(0, 5).Select(i => Child(resultScreen, "Hat" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray());
		Player.Set(Result, "messageText", Child(resultScreen, "Message").AddComponent<TextMesh>());
		Player.Set(Result, "highScoreTextMesh", Child(resultScreen, "HighScore").AddComponent<TextMesh>());
		Player.Set(Result, "activeGradCap", Player.BlankSprite("GradCap"));
		Player.Set(Result, "inactiveGradCap", Player.BlankSprite("GradCapGrey"));
		var gameResult = Child(resultScreen, "GameResult");
		var challengeResult = Child(resultScreen, "ChallengeResult");
		// Both result variants start inactive; a free or board round is expected to end with the
		// challenge bars unused.
		gameResult.SetActive(false);
		challengeResult.SetActive(false);
		// Three bars, one per game of a three-game challenge, each with a title and its own five
		// caps; the challenge test compares them in order with each game's RecentCapScore.
		var bars = Enumerable.Range(0, 3).Select(i =>
		{
			var bar = Child(challengeResult, "Bar" + i);
			Child(bar, "Title").AddComponent<TextMesh>();
			Caps(bar, "Caps");
			return bar.AddComponent<ChallengeResultBar>();
		}).ToArray();
		Player.Set(Result, "gameResultObject", gameResult);
		Player.Set(Result, "challengeResultObject", challengeResult);
		Player.Set(Result, "challengeCapBars", bars);
		Player.Set(Result, "overallChallengeCaps", Caps(challengeResult, "ChallengeCaps"));

		// One unlock screen per UnlockType, in this order, so Unlocks[0] is the mini-game unlock
		// (Screens[2]) and Unlocks[2] the all-games costume (Screens[4]).
		Unlocks = new[] { UnlockType.MiniGame, UnlockType.ChallengeCostume, UnlockType.AllGamesCostume, UnlockType.AllChallengesCostume }.Select(type =>
		{
			var screen = new GameObject("Unlock " + type);
			var unlock = screen.AddComponent<STNewUnlocks>();
			unlock.UnlockForThis = type;
			// Each part name is used both as the child's name and as the name passed to
			// Player.Set, so tests can find the renderer with FindChild by the same string.
			foreach (var part in new[] { "HeadItemRenderer", "TopItemRenderer", "BottomItemRenderer", "ColorSprite" })
				Player.Set(unlock, part, Child(screen, part, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
			return unlock;
		}).ToArray();
		// The array handed to the manager as screenGOs; its order fixes which index the manager
		// shows for each stage.
		Screens = new[] { tipScreen, resultScreen }.Concat(Unlocks.Select(u => u.gameObject)).ToArray();

		var manager = new GameObject("STManager").AddComponent<STManager>();
		Player.Set(manager, "screenGOs", Screens);
		Player.Set(manager, "backgroundMusic", Opening.Music("SafetyTipsMusic"));
		manager.BlackScreen = Opening.Art("Black");
		// Next (buttonType 0) and Replay (1) sit at the scene root rather than inside a screen, so
		// switching screens does not deactivate them.
		Player.Set(Button<STButton>(null, "Next", Next), "buttonType", 0);
		Player.Set(Button<STButton>(null, "Replay", Replay), "buttonType", 1);
	}
	/// <summary>
	/// Cards and Challenge are replaced whenever the NoticeBoard builder runs, so they always refer
	/// to the current board.
	/// </summary>
	public static GameLevelData[] Cards;
	public static GameChallenge Challenge;

	/// <summary>A notice board of one level: three game cards and the level's challenge.</summary>
	public static System.Action NoticeBoard(string challengeName, float[] modifiers, params GameEvent[] games)
	{
		// Returns a builder rather than building at once, so each load of the NoticeBoard scene
		// gets a fresh board with the same games.
		return () =>
		{
			Opening.MainCamera();
			// GameLevel is a non-public nested type. It is found by reflection and created with
			// its non-public constructor allowed.
			var levelType = typeof(GameLevelControl).GetNestedType("GameLevel", System.Reflection.BindingFlags.NonPublic);
			var level = System.Activator.CreateInstance(levelType, true);
			Player.Set(level, "levelGames", games);
			// Array.CreateInstance gives a real GameLevel[] of length one, which the gameLevels
			// field can take; an object[] would not match its type.
			var levels = System.Array.CreateInstance(levelType, 1);
			levels.SetValue(level, 0);
			var control = new GameObject("GameLevelControl").AddComponent<GameLevelControl>();
			Player.Set(control, "gameLevels", levels);
			var levelGO = Child(control.gameObject, "Level1");
			// One card per game, named by its EventName under Level1, in the order the games were
			// given; Cards[0] is the first game.
			Cards = games.Select(g =>
			{
				var card = Child(levelGO, g.EventName, typeof(SpriteRenderer));
				Player.Set(card.AddComponent<GameLevelData>(), "gameNameText", Child(card, "Name").AddComponent<TextMesh>());
				// The card's gradCaps are the five Cap children of its GradCapScore display, which
				// CapsShown later counts.
				Player.Set(card.GetComponent<GameLevelData>(), "gradCaps", Caps(card, "GradCapScore").GetComponent<GradCapDisplay>().transform.Cast<Transform>().Select(t => t.gameObject).ToArray());
				return card.GetComponent<GameLevelData>();
			}).ToArray();
			var challengeGO = Child(levelGO, challengeName, typeof(SpriteRenderer));
			Child(challengeGO, "Name").AddComponent<TextMesh>();
			Challenge = challengeGO.AddComponent<GameChallenge>();
			Player.Set(Challenge, "challengeName", challengeName);
			// Modifiers apply per game in order; the three-game test expects DifficultyModifier to
			// be 1, 1.5 and 2 for games one to three.
			Player.Set(Challenge, "challengeDifficultyModifiers", modifiers);
			Player.Set(Challenge, "gradCaps", Caps(challengeGO, "GradCapScore").transform.Cast<Transform>().Select(t => t.gameObject).ToArray());
		};
	}

	/// <summary>The grad caps a card shows.</summary>
	public static int CapsShown(Component card) { return card.transform.FindChild("GradCapScore").Cast<Transform>().Count(t => t.gameObject.activeSelf); }
}

/// <summary>
/// Each test starts its own host and registers the scenes it will load before loading any of them.
/// </summary>
public class RoundTests
{
	// Bike lock, shorter and easier than the real card so a round plays in a few seconds.
	static GameEvent ShortBikeLock(float length) { return Games.Make("Bike Lock", "BikeLock", length, 0, 10, 20, 30, 40, 50); }

	/// <summary>
	/// Builders are registered before any load. SetUpScene loads first, then NoticeBoard, each
	/// followed by one Step so the new scene's scripts run before the test continues.
	/// </summary>
	static void SetUp(System.Action noticeBoard)
	{
		Player.RegisterScene("SafetyTips", RoundScenes.BuildSafetyTips);
		Player.RegisterScene("NoticeBoard", noticeBoard);
		Player.LoadScene("SetUpScene");
		Player.Step();
		Player.LoadScene("NoticeBoard");
		Player.Step();
	}

	static void PlayOut(bool right)
	{
		// The scene name is captured so the loop stops as soon as the level changes, as well as
		// when the game leaves its play state or Pick has nothing left to pick; 3.1 seconds pass
		// between picks.
		string scene = Application.loadedLevelName;
		while (MiniGame.CurrentState == MiniGame.State.game && Application.loadedLevelName == scene && BikeLockScene.Pick(right)) Player.RunFor(3.1f);
	}

	/// <summary>
	/// Text of the TextMesh on the object with this name.
	/// </summary>
	static string Shown(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
	/// <summary>
	/// Whether screen n of RoundScenes.Screens is active; see that array for the index order.
	/// </summary>
	static bool On(int screen) { return RoundScenes.Screens[screen].activeSelf; }

	[Fact]
	public void AGameFromTheBoardEndsOnTheSafetyTipsWithCapsHighScoreAndUnlocksThenNextReachesTheBoard()
	{
		// Host.Start returns the data folder, where Achievements.xml is read at the end of the
		// test.
		string data = Host.Start();
		var bike = ShortBikeLock(20);
		Player.RegisterScene("BikeLock", BikeLockScene.Build);
		// The bike game is the first of the level's three cards, so Cards[0] is its card; it shows
		// no caps before the first play.
		SetUp(RoundScenes.NoticeBoard("Home safe", new[] { 1f, 1f, 1f }, bike, Games.Maintenance[0], Games.Maintenance[1]));
		Assert.Equal(0, RoundScenes.CapsShown(RoundScenes.Cards[0]));
		// the wardrobe's saved data: an item and a colour Bike lock unlocks, and the costume for five caps everywhere
		var wardrobe = new CustomisationCollection();
		wardrobe.Load();
		wardrobe.ClothesGroup.HatItemsInGroup = new[] { new CustomisationItem { ItemName = "BikeHelmet_0", UnlockedFrom = "Bike Lock" } };
		wardrobe.ClothesGroup.ColorsForGroup = new[] { new CustomisationColor { ColorForItem = Color.red } };
		wardrobe.Costumes = new[] { new UnlockableCostume { HeadPartName = "", TopPartName = "Jersey", BottomPartName = "Shorts", MiniGameToUnlockFrom = "All Games" } };
		wardrobe.Save();
		// Every other game already has a rating of 5. The bike's own entry is left alone so its
		// rating comes only from this round.
		foreach (var other in new[] { Games.Happiness, Games.Sleeping, Games.Study, Games.Cooking }.Concat(Games.Maintenance).Concat(Games.Social))
			if (other.SceneToLoad != "BikeLock") TamControl.Achievements.GetEntry(other.SceneToLoad).HighestRating = 5;

		// Queueing the event before loading its scene is what sends the finished round to the
		// SafetyTips scene rather than straight back.
		NoticeBoardMessageManager.Instance.QueueGameEvent(bike);
		Application.LoadLevel(bike.SceneToLoad);
		Player.Run(2);
		// Picking right every time reaches a score of 50, which the result screen reports as five
		// caps.
		PlayOut(true);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 5f));
		Player.RunFor(1f);

		// Screen 0 is the tip; tapping its link records the opened address in Player.OpenedURLs.
		Assert.True(On(0));
		Assert.Equal("Stay safe: Bike Lock.", Shown("TipText"));
		Player.TapWorld(RoundScenes.Link);
		Assert.Equal("http://www.campus.example/wellbeing/needhelpwithaproblem/studentwelfare/toptips/", Player.OpenedURLs.Last());

		Player.TapWorld(RoundScenes.Next);
		Player.RunFor(4f);
		// Screen 1 is the score screen, showing the new high score and five lit hats.
		Assert.True(On(1));
		Assert.Equal("You got a score of 50\nYou got 5 Grad Caps", Shown("Message"));
		Assert.Equal("Your  New High Score is 50", Shown("HighScore"));
		Assert.All(RoundScenes.Result.GetComponentsInChildren<SpriteRenderer>(), hat => Assert.Equal("GradCap", hat.sprite.name));

		Player.TapWorld(RoundScenes.Next);
		Player.RunFor(1f);
		// Screen 2 is the mini-game unlock, showing the helmet and the red colour saved in the
		// wardrobe.
		Assert.True(On(2));
		Assert.Equal("BikeHelmet", RoundScenes.Unlocks[0].transform.FindChild("HeadItemRenderer").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(Color.red, RoundScenes.Unlocks[0].transform.FindChild("ColorSprite").GetComponent<SpriteRenderer>().color);

		Player.TapWorld(RoundScenes.Next);
		Player.RunFor(1f);
		// Screen 4, the all-games costume, follows directly, so screen 3 (challenge costume) is
		// skipped. The costume's head part is empty, so its head renderer is off.
		Assert.True(On(4));
		Assert.False(RoundScenes.Unlocks[2].transform.FindChild("HeadItemRenderer").gameObject.activeSelf);

		Player.TapWorld(RoundScenes.Next);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "NoticeBoard", 2f));
		Player.Step();
		// Back on the rebuilt board, the bike card now shows all five caps.
		Assert.Equal(5, RoundScenes.CapsShown(RoundScenes.Cards[0]));
		// A round started from the board leaves the BikeLockCount pref at 0; only the free-play
		// replay test sees it rise.
		Assert.Equal(0, PlayerPrefs.GetInt("BikeLockCount"));
		string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(data, "Achievements.xml"));
		// Carriage returns are removed so the expected block matches whatever line endings the XML
		// writer used.
		Assert.Contains("<Name>BikeLock</Name>\n      <InChallenge>false</InChallenge>\n      <Highscore>50</Highscore>\n      <HighestRating>5</HighestRating>", saved.Replace("\r", ""));
		wardrobe.Load();
		Assert.True(wardrobe.ClothesGroup.HatItemsInGroup[0].Unlocked && wardrobe.ClothesGroup.ColorsForGroup[0].Unlocked && wardrobe.Costumes[0].Unlocked);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheTutorialCardDelaysTheStartThenTheMessageAndHudFollowThePlay()
	{
		Host.Start();
		Host.FreePlay(ShortBikeLock(20), () => BikeLockScene.Build(2f));
		Player.RunFor(1.5f);
		// Halfway through the tutorial card the game has not started; one more second in, it has,
		// and the how-to text is partly faded.
		Assert.False(MiniGame.miniGame.GameStarted);
		Assert.NotNull(Object.FindObjectOfType<GameTutorial>());
		var howTo = GameObject.Find("HowToPlay").GetComponent<MeshRenderer>();
		Player.RunFor(1f);
		Assert.True(MiniGame.miniGame.GameStarted);
		Assert.Equal("Start", Object.FindObjectOfType<StartEndMessage>().GetComponent<SpriteRenderer>().sprite.name);
		Assert.InRange(howTo.material.color.a, 0.1f, 0.9f);
		Player.RunFor(1.5f);
		Assert.Null(Object.FindObjectOfType<GameTutorial>());

		// One right pick gives a score of 10. Partway through the 20-second round, the timer bar's
		// x scale is between 0.5 and 0.8.
		BikeLockScene.Pick(true);
		Player.RunFor(1f);
		Assert.Equal("Score: 10", Shown("ScoreText"));
		Assert.InRange(GameObject.Find("TimerBar").transform.localScale.x, 0.5f, 0.8f);

		// Escape is held for exactly one frame; the round then leaves for the notice board.
		Player.SetKey(KeyCode.Escape, true);
		Player.Step();
		Player.SetKey(KeyCode.Escape, false);
		Assert.True(Player.RunUntil(() => Player.LoadedScenes.Last() == "NoticeBoard", 1f));
	}

	[Fact]
	public void WithTutorialsOffTheGameStartsAtOnce()
	{
		Host.Start();
		// Turning the ShowTutorials pref off before the round loads skips the tutorial card
		// entirely.
		PlayerPrefs.SetInt("ShowTutorials", 0);
		Host.FreePlay(ShortBikeLock(20), () => BikeLockScene.Build(2f));
		Player.Run(3);
		Assert.True(MiniGame.miniGame.GameStarted);
		Assert.Null(Object.FindObjectOfType<GameTutorial>());
	}

	[Fact]
	public void AFreePlayRoundCountsItsPlaysSkipsUnlocksAndReplays()
	{
		Host.Start();
		// A 7-second round. A maximum score of 100 on the challenge makes the message read "out of
		// 100". The notice board here is only a camera.
		var bike = ShortBikeLock(7);
		Player.RegisterScene("SafetyTips", RoundScenes.BuildSafetyTips);
		Player.RegisterScene("NoticeBoard", () => Opening.MainCamera());
		Host.FreePlay(bike, () => { BikeLockScene.Build(); Player.Set(Object.FindObjectOfType<BikeLockChallenge>(), "maximumScore", 100f); });
		// Day, hour, hunger and education are taken as a tuple before play, so the end of the test
		// can show free play changed none of them.
		var student = (TamControl.DateTime.Day, TamControl.DateTime.Time.Hour, TamControl.Stats.Hunger, TamControl.Stats.Education);
		// A single right pick gives 10 points and one cap; the round then runs out on its own.
		BikeLockScene.Pick(true);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 10f));
		Player.RunFor(1f);
		Player.TapWorld(RoundScenes.Next);
		Player.RunFor(1f);
		Assert.Equal("You got a score of 10 out of 100\nYou got 1 Grad Cap", Shown("Message"));
		// The count is 0 after the first play and 1 after the replay, so it counts replays rather
		// than first plays.
		Assert.Equal(0, PlayerPrefs.GetInt("BikeLockCount"));

		Player.TapWorld(RoundScenes.Replay);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "BikeLock", 1f));
		Player.Run(2);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 10f));
		Player.RunFor(1f);
		Assert.Equal(1, PlayerPrefs.GetInt("BikeLockCount"));
		Player.TapWorld(RoundScenes.Next);
		Player.RunFor(1f);
		// The double space is collapsed so the text matches whether or not the message pads it.
		Assert.Equal("Your High Score is 10", Shown("HighScore").Replace("  ", " "));
		Player.TapWorld(RoundScenes.Next);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "NoticeBoard", 2f));
		Assert.Equal(student, (TamControl.DateTime.Day, TamControl.DateTime.Time.Hour, TamControl.Stats.Hunger, TamControl.Stats.Education));
		// After free play, a newly queued event is a normal round again.
		NoticeBoardMessageManager.Instance.QueueGameEvent(bike);
		Assert.False(NoticeBoardMessageManager.Instance.FreePlay);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AThreeGameChallengePlaysThroughToItsResultAndTheFinalOneToTheOutro()
	{
		string data = Host.Start();
		// Three Bike Lock copies with different scene names, all built by the same scene builder.
		var games = new[] { "BikeLock", "BikeLock2", "BikeLock3" }.Select(s => Games.Make("Bike Lock " + s, s, 20, 0, 10, 20, 30, 40, 50)).ToArray();
		foreach (var g in games) Player.RegisterScene(g.SceneToLoad, BikeLockScene.Build);
		// The Outro scene only needs to load, so its builder is empty.
		Player.RegisterScene("Outro", () => { });
		SetUp(RoundScenes.NoticeBoard("Final Challenge", new[] { 1f, 1.5f, 2f }, games));
		// Queueing the challenge makes the manager's Game its first game, whose scene is then
		// loaded directly.
		NoticeBoardMessageManager.Instance.QueueChallenge(RoundScenes.Challenge);
		Application.LoadLevel(NoticeBoardMessageManager.Instance.Game.SceneToLoad);
		Player.Run(2);

		var starts = new System.Collections.Generic.List<string>();
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(games[i].SceneToLoad, Application.loadedLevelName);
			// Each game gets the next challenge modifier and shows no tutorial.
			Assert.Equal(new[] { 1f, 1.5f, 2f }[i], MiniGame.miniGame.DifficultyModifier);
			Assert.Null(Object.FindObjectOfType<GameTutorial>());
			var message = Object.FindObjectOfType<StartEndMessage>().GetComponent<SpriteRenderer>();
			// The start message is read three frames in, after it has settled on Start, NextGame
			// or LastGame.
			Player.Run(3);
			starts.Add(message.sprite.name);
			// The second game is played with wrong picks, so it earns 0 caps while the others earn
			// at least 4.
			PlayOut(i != 1);
			Assert.True(Player.RunUntil(() => Application.loadedLevelName != games[i].SceneToLoad, 2f));
			Player.Run(2);
		}
		Assert.Equal(new[] { "Start", "NextGame", "LastGame" }, starts);
		Player.RunFor(1f);
		Player.TapWorld(RoundScenes.Next);
		Player.RunFor(1f);
		Assert.True(On(1));
		int[] caps = games.Select(g => g.RecentCapScore).ToArray();
		Assert.True(caps[0] >= 4 && caps[1] == 0 && caps[2] >= 4);
		var bars = RoundScenes.Result.GetComponentsInChildren<ChallengeResultBar>();
		Assert.Equal(caps, bars.Select(b => b.GetComponentInChildren<GradCapDisplay>().transform.Cast<Transform>().Count(c => c.gameObject.activeSelf)));
		// The challenge rating scales the 15 available caps down to 5. For example, caps 5, 0 and
		// 5 give 10 / 15 × 5 ≈ 3.33, which rounds to 3.
		int challengeCaps = Mathf.RoundToInt(caps.Sum() / 15f * 5);
		Assert.Equal("Challenge Score: " + challengeCaps, Shown("HighScore"));

		Player.TapWorld(RoundScenes.Next);
		// The final challenge goes to the Outro scene and sets the GameCompleted pref to 1.
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Outro", 2f));
		Assert.Equal(1, PlayerPrefs.GetInt("GameCompleted"));
		Player.Quit();
		// The achievements are read back after Player.Quit. The challenge and the in-challenge
		// BikeLock entry are each expected exactly once.
		var saved = new AchievementCollection();
		saved.Load();
		Assert.Equal(challengeCaps, saved.Entries.Single(e => e.Name == "Final Challenge").HighestRating);
		Assert.Equal(games[0].RecentHighscore, saved.Entries.Single(e => e.Name == "BikeLock" && e.InChallenge).Highscore);
		Assert.Empty(Player.Errors);
	}
}
