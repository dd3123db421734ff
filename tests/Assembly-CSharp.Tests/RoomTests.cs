// The student's room (stats, clock, buttons, settings) and the credits.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The plainest timed mini-game: it runs for its EventLength and then finishes by itself.</summary>
public class PlainGame : TimedMiniGame
{
	/// <summary>
	/// InitMinigame runs once at start and UpdateMiniGame runs every frame. That is all a timed
	/// mini-game needs to run for its length and then finish.
	/// </summary>
	void Start() { InitMinigame(); }
	void Update() { UpdateMiniGame(); }
}

public static class Room
{
	/// <summary>
	/// The world points where Build places the tappable objects; tests tap these same points.
	/// </summary>
	public static readonly Vector3 NoticeBoardAt = new Vector3(-3, 2, 0), SettingsAt = new Vector3(3, 2, 0), BubbleAt = new Vector3(0, 2, 0);
	/// <summary>
	/// The student starts at Left, and these two points are also handed to the room as its left and
	/// right walking targets.
	/// </summary>
	public static readonly Vector3 Left = new Vector3(-2, -1, 0), Right = new Vector3(2, -1, 0);

	/// <summary>The set-up scene (the objects that live for the whole game), then the room; the blank scenes it leads to.</summary>
	public static TamPlayerRoom Enter()
	{
		// The scenes the room leads to hold only a camera, since tests only check that they are
		// reached. Running 0.5 seconds after loading TamRoom lets the room's objects start before
		// the room instance is returned.
		foreach (var name in new[] { "NoticeBoard", "SafetyTips" }) Player.RegisterScene(name, () => Opening.MainCamera());
		Register();
		Player.LoadScene("SetUpScene");
		Player.Step();
		Player.LoadScene("TamRoom");
		Player.RunFor(0.5f);
		return TamPlayerRoom.Instance;
	}

	public static void Register()
	{
		Player.RegisterScene("TamRoom", Build);
		Player.RegisterScene("Credits", BuildCredits);
	}

	/// <summary>
	/// Gives the object a collider and a sprite renderer at the given point, so a tap there hits
	/// it.
	/// </summary>
	private static T Button<T>(string name, Vector3 at) where T : Component
	{
		var go = new GameObject(name, typeof(BoxCollider2D), typeof(SpriteRenderer));
		go.transform.position = at;
		return go.AddComponent<T>();
	}

	private static void Build()
	{
		Opening.MainCamera();
		new GameObject("TouchManager").AddComponent<TouchManager2D>();
		// The four parts are children of the student object, which also holds the room and the
		// look loader. This is why room.transform.Find("Skin") reaches the skin's Animator in
		// tests.
		var student = new GameObject("Student");
		student.transform.position = Left;
		foreach (var part in new[] { "Skin", "Head", "Top", "Bottom" })
			new GameObject(part, typeof(SpriteRenderer), typeof(Animator)).transform.parent = student.transform;
		var look = student.AddComponent<LoadCustomStudent>();
		var room = student.AddComponent<TamPlayerRoom>();
		var skin = new GUISkin { name = "RoomSkin" };
		// Each room button style gets a background texture named after that button.
		foreach (var style in new[] { "EventButton", "StudyButton", "EatButton", "SleepButton", "PlayButton", "ChangeButton" })
			skin.GetStyle(style).normal.background = Opening.Art(style);
		Player.Set(room, "guiSkin", skin);
		Player.Set(room, "customStudentScript", look);
		Player.Set(room, "backgroundMusic", Opening.Music("RoomMusic"));
		Player.Set(room, "buttonBanner", new Texture2D(1280, 100) { name = "Banner" });
		Player.Set(room, "newGamePlusObject", new GameObject("NewGamePlus"));
		Player.Set(room, "leftTargetPosition", Left);
		Player.Set(room, "rightTargetPosition", Right);
		room.BlackScreen = Opening.Art("Black");
		// The bubble fades into its game and is also the room's noticeBoard. Tapping BubbleAt
		// leads to the NoticeBoard scene.
		var bubble = Button<BubbleStartGame>("NoticeBoardBubble", BubbleAt);
		Player.Set(bubble, "fadesIntoGame", true);
		Player.Set(room, "noticeBoard", bubble);
		var board = Button<NoticeBoardButton>("NoticeBoardButton", NoticeBoardAt);
		Player.Set(board, "sceneToLoad", "NoticeBoard");
		// The button's own renderer serves as its glow renderer.
		Player.Set(board, "glowSpriteRenderer", board.GetComponent<SpriteRenderer>());
		Button<SettingsButton>("SettingsButton", SettingsAt);
		var tutorial = new GameObject("RoomTutorial", typeof(SpriteRenderer));
		var hand = tutorial.AddComponent<TutorialHand>();
		// The hand taps the notice board point again and again. Its "Hand" sprite is what the
		// settings test looks for in the drawn items to see whether the tutorial is shown.
		var tap = new TutorialHandAction { HandAction = TutorialHandActions.Tap, ActionPosition = NoticeBoardAt, ReleaseDelay = 0.4f, EndDelay = 1f };
		Player.Set(hand, "actionList", new[] { new TutorialSection { RepeatType = SectionRepeatTypes.Continuous, SectionActions = new[] { tap } } });
		Player.Set(hand, "tapUpSprite", Player.BlankSprite("Hand"));
		Player.Set(hand, "tapDownSprite", Player.BlankSprite("Hand"));
		tutorial.GetComponent<SpriteRenderer>().sprite = Player.BlankSprite("Hand");
		tutorial.AddComponent<TamRoomTutorial>();

		var stats = new GameObject("Statistics").AddComponent<Statistics>();
		// Each bar is a bare transform. Tests read localScale.x as the bar's fill, where 0.5 means
		// half.
		foreach (var bar in new[] { "educationBar", "educationLimit", "sleepBar", "foodBar", "happinessBar" })
			Player.Set(stats, bar, new GameObject(bar).transform);
		Player.Set(stats, "lastResult", new GameObject("LastResult").AddComponent<TextMesh>());
		Player.Set(stats, "projectedGrade", new GameObject("ProjectedGrade").AddComponent<TextMesh>());
	}

	public static void BuildCredits()
	{
		var camera = Opening.MainCamera();
		// The camera starts at y 10, and the credits test expects it to move down from there. A
		// tap before the 2 second initialTouchDelay leaves the player on the credits.
		camera.transform.position = new Vector3(0, 10, -10);
		var credits = camera.AddComponent<CreditsCamera>();
		Player.Set(credits, "continueRenderer", new GameObject("Continue").AddComponent<MeshRenderer>());
		Player.Set(credits, "backgroundMusic", Opening.Music("CreditsMusic"));
		Player.Set(credits, "cameraScrollSpeed", 1f);
		Player.Set(credits, "initialTouchDelay", 2f);
		Player.Set(credits, "flashLimit", 1f);
		credits.BlackScreen = Opening.Art("Black");
		new GameObject("CreditText", typeof(TextMesh)).AddComponent<CreditText>();
	}

	/// <summary>
	/// GameObject.Find returns null for a missing name, so asking for an object that does not exist
	/// throws here.
	/// </summary>
	public static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
}

public class RoomTests
{
	/// <summary>
	/// Writes the four stats under the PlayerPrefs keys that the room reads when it opens.
	/// </summary>
	private static void SaveStats(float hunger, float sadness, float tiredness, float education)
	{
		PlayerPrefs.SetFloat("Hunger", hunger);
		PlayerPrefs.SetFloat("Sadness", sadness);
		PlayerPrefs.SetFloat("Tiredness", tiredness);
		PlayerPrefs.SetFloat("Education", education);
	}

	[Fact]
	public void TheStatsPanelShowsTheSavedStatsAndGrades()
	{
		Host.Start();
		// Each bar shows its stat divided by 100, with no inversion: hunger 50 gives a food bar of
		// 0.5, sadness 80 gives happiness 0.8 and tiredness 20 gives sleep 0.2. Education 45
		// projects a D, and with no earlier result the last result shows "...".
		SaveStats(50, 80, 20, 45);
		Room.Enter();

		Assert.Equal(0.5f, GameObject.Find("foodBar").transform.localScale.x, 3);
		Assert.Equal(0.8f, GameObject.Find("happinessBar").transform.localScale.x, 3);
		Assert.Equal(0.2f, GameObject.Find("sleepBar").transform.localScale.x, 3);
		Assert.Equal(0.45f, GameObject.Find("educationBar").transform.localScale.x, 3);
		Assert.Equal(0.45f, GameObject.Find("educationLimit").transform.localScale.x, 3);
		Assert.Equal("D", Room.Text("ProjectedGrade"));
		Assert.Equal("...", Room.Text("LastResult"));
		Assert.Empty(Player.Errors);
	}

	/// <summary>
	/// Each case sets education on its own, with the other stats at 100. The cases show that 40
	/// gives D- while 39.9 fails, so 40 is the lowest passing value.
	/// </summary>
	[Theory]
	[InlineData(77.5f, "A+")]
	[InlineData(62.5f, "B")]
	[InlineData(50f, "C-")]
	[InlineData(40f, "D-")]
	[InlineData(39.9f, "FAIL")]
	public void GradesFollowTheirBands(float education, string grade)
	{
		Host.Start();
		SaveStats(100, 100, 100, education);
		Room.Enter();
		Assert.Equal(grade, Room.Text("ProjectedGrade"));
	}

	[Fact]
	public void AGamesHourMovesTheClockOverMidnightAndLowersTheStats()
	{
		Host.Start();
		// Starting at day 3, hour 23, one game moves the clock to day 4, hour 0. It also lowers
		// hunger from 50 to 49 and education from 40 to 39, and the new day has four event choices
		// filled.
		SaveStats(50, 50, 50, 40);
		PlayerPrefs.SetInt("Day", 3);
		PlayerPrefs.SetInt("Hour", 23);
		var game = Games.Make("Plain", "PlainGame", 1, 0, 10, 20);
		Player.RegisterScene(game.SceneToLoad, Host.PlainGameScene);
		Room.Enter().FadeIntoScene(game);

		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 10f));
		Assert.Equal(4, TamControl.DateTime.Day);
		Assert.Equal(0, TamControl.DateTime.Time.Hour);
		Assert.Equal(49f, TamControl.Stats.Hunger);
		Assert.Equal(39f, TamControl.Stats.Education);
		Assert.Equal(4, TamControl.Events.EventChoicesForToday.Count(g => g != null));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheStudentWalksToTheOtherSideAndIdlesAgain()
	{
		Host.Start();
		var look = new CustomisationCollection();
		look.Load();
		// The skin colour is saved before entering, and the room's Skin renderer is expected to
		// show it.
		look.CurrentValues.ColorOfSkinItem = new Color(0.8f, 0.6f, 0.4f);
		look.Save();
		var room = Room.Enter();
		var skin = room.transform.Find("Skin").GetComponent<Animator>();
		Assert.Equal(0, skin.GetInteger("IdleState"));
		Assert.Equal(look.CurrentValues.ColorOfSkinItem, skin.GetComponent<SpriteRenderer>().color);

		// The walk runs from Left to Right. Going back to idle ends with the student at Right and
		// IdleState changed from 0 to 1.
		Player.SetAnimatorState(skin, "Walk");
		Player.Step();
		Assert.True(skin.GetBool("Walk"));
		Player.SetAnimatorState(skin, "Idle");
		Assert.True(Player.RunUntil(() => !skin.GetBool("Walk"), 5f));
		Assert.Equal(Room.Right, room.transform.position);
		Assert.Equal(1, skin.GetInteger("IdleState"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheNoticeBoardButtonOpensTheBoardOnItsSafetyView()
	{
		Host.Start();
		Room.Enter();
		Player.TapWorld(Room.NoticeBoardAt);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "NoticeBoard", 2f));
		Assert.Equal(NoticeBoardCamera.TravelState.safety, NoticeBoardMessageManager.Instance.CameraView);
	}

	[Fact]
	public void TheNoticeBoardBubbleFadesIntoTheBoard()
	{
		Host.Start();
		Room.Enter();
		Player.TapWorld(Room.BubbleAt);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "NoticeBoard", 2f));
		Assert.Equal(NoticeBoardCamera.TravelState.safety, NoticeBoardMessageManager.Instance.CameraView);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheBackButtonSavesTheStatsAndFadesToTheMenus()
	{
		Host.Start();
		SaveStats(50, 50, 50, 40);
		Room.Enter();
		// Eating 10 raises hunger from 50 to 60. The back button must save that to PlayerPrefs
		// before the menus load, and the menus then offer "Continue Studies".
		TamControl.Stats.EatFood(10);
		Player.Click("BackButton");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "menus", 2f));
		Assert.Equal(60f, PlayerPrefs.GetFloat("Hunger"));
		Player.Run(2);
		Assert.Contains("Continue Studies", Host.Buttons());
	}

	[Fact]
	public void TheSettingsWindowSavesItsFlagsAndBlocksTheRoomButtonsUntilClosed()
	{
		Host.Start();
		Room.Enter();
		var music = Object.FindObjectsOfType<BackgroundMusic>().Single();
		Assert.True(music.IsPlaying());
		// The tutorial hand is drawn until the settings window opens, and then it disappears.
		Assert.Contains(Player.Drawn, d => d.Image == "Hand");
		Player.TapWorld(Room.SettingsAt);
		Player.Step();
		Assert.DoesNotContain(Player.Drawn, d => d.Image == "Hand");
		// Buttons with empty labels are left out, so only the named settings buttons are compared.
		Assert.Equal(new[] { "Music: On", "Sound Effects: On", "Tutorials: On", "Internet: On", "Credits", "Close" }, Host.Buttons().Where(b => b != "").ToArray());

		foreach (var flag in new[] { "Music: On", "Sound Effects: On", "Tutorials: On", "Internet: On" }) { Player.Click(flag); Player.Step(); }
		Player.Step();
		Assert.Contains("Music: Off", Host.Buttons());
		Assert.Contains("Internet: Off", Host.Buttons());
		// The default of 1 means a key that was never saved fails the check, so each flag must
		// really be stored as 0.
		foreach (var key in new[] { "PlayBackgroundMusic", "PlaySoundEffects", "ShowTutorials", "UseInternet" })
			Assert.Equal(0, PlayerPrefs.GetInt(key, 1));
		Player.RunFor(1.5f);
		Assert.False(music.IsPlaying());

		// While the settings window is open, a tap on the notice board leaves the player in
		// TamRoom. After Close, the same tap opens the board and the Credits button is gone.
		Player.TapWorld(Room.NoticeBoardAt);
		Player.RunFor(1f);
		Assert.Equal("TamRoom", Application.loadedLevelName);
		Player.Click("Close");
		Player.Run(2);
		Assert.DoesNotContain("Credits", Host.Buttons());
		Player.TapWorld(Room.NoticeBoardAt);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "NoticeBoard", 2f));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void FlagsTurnedOffAreObeyedOnTheNextStart()
	{
		string data = Host.Start();
		// The three flags are saved as off, and the next start reuses the same data folder so it
		// reads them back. Internet is left untouched.
		foreach (var key in new[] { "PlayBackgroundMusic", "PlaySoundEffects", "ShowTutorials" }) PlayerPrefs.SetInt(key, 0);
		PlayerPrefs.Save();
		Player.Reset(data);
		Opening.Register();

		var game = Games.Make("Plain", "PlainGame", 30, 0, 10, 20);
		GameTutorial tutorial = null;
		Host.FreePlay(game, () =>
		{
			tutorial = Host.MiniGameBasics(tutorialDelay: 5f);
			new GameObject("Game").AddComponent<PlainGame>();
			new GameObject("Cheer", typeof(AudioSource)).AddComponent<SoundEffect>();
		});
		Player.Run(2);
		// The == operator is used here instead of Assert.Null because Unity's == also treats a
		// destroyed object as null. With tutorials off there must be no tutorial, and with sound
		// effects off the Cheer object must be gone.
		Assert.True(tutorial == null);
		Assert.Null(GameObject.Find("Cheer"));
		Assert.True(MiniGame.miniGame.GameStarted);

		// With music off, the credits' background music must not play either.
		Player.RegisterScene("Credits", Room.BuildCredits);
		Player.LoadScene("Credits");
		Player.Run(5);
		Assert.DoesNotContain(Object.FindObjectsOfType<BackgroundMusic>(), m => m.IsPlaying());
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void CreditsPickedInSettingsScrollAndATapAfterTheDelayReturnsToTheRoom()
	{
		Host.Start();
		Room.Enter();
		Player.TapWorld(Room.SettingsAt);
		Player.Step();
		Player.Click("Credits");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Credits", 2f));
		Player.Step();
		var camera = Camera.main.transform;
		// The starting height is recorded so the test can show that the camera scrolls down. The
		// tap at 1 second falls inside the 2 second delay and is ignored, while the tap after 2
		// seconds returns to the room.
		float top = camera.position.y;

		Player.Tap(new Vector2(640, 360));
		Player.RunFor(1f);
		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.True(camera.position.y < top);
		Player.RunFor(1f);
		Player.Tap(new Vector2(640, 360));
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "TamRoom", 2f));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void StatsDayAndAchievementsAreSavedOnQuitAndLoadedOnTheNextStart()
	{
		string data = Host.Start();
		Room.Enter();
		TamControl.Stats.Study(5);
		TamControl.DateTime.AddGameTime(3);
		float education = TamControl.Stats.Education;
		// Quitting saves the stats and the clock. After a reset on the same data folder, the room
		// comes back with the same education and hour 10, and Achievements.xml exists in that
		// folder.
		Player.Quit();

		Player.Reset(data);
		Opening.Register();
		Room.Enter();
		Assert.Equal(education, TamControl.Stats.Education);
		Assert.Equal(10, TamControl.DateTime.Time.Hour);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(data, "Achievements.xml")));
	}

	[Fact]
	public void NothingIsSavedAfterTheSaveIsWiped()
	{
		string data = Host.Start();
		PlayerPrefs.SetInt("CharacterCustomised", 1);
		PlayerPrefs.Save();
		Room.Enter();
		// R is held for one frame and then released. The clock moves and the game quits
		// afterwards, yet neither Hour nor CharacterCustomised is present on the next start.
		Player.SetKey(KeyCode.R, true);
		Player.Step();
		Player.SetKey(KeyCode.R, false);
		TamControl.DateTime.AddGameTime(3);
		Player.Quit();

		Player.Reset(data);
		Assert.False(PlayerPrefs.HasKey("Hour"));
		Assert.False(PlayerPrefs.HasKey("CharacterCustomised"));
	}
}
