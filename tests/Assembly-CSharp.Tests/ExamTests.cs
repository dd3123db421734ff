// Exams on the notice board, graduation and the outro.
using System.Linq;
using UnityEngine;
using Xunit;

public static class ExamBoard
{
	/// <summary>
	/// These are the tap points for the take-exam, sit and exit buttons. The builders below place a
	/// button collider at each one, and the tests tap the same spots.
	/// </summary>
	public static readonly Vector3 TakeExamAt = new Vector3(-1, -1, 0), SitAt = new Vector3(1, -1, 0), ExitAt = Vector3.zero;
	/// <summary>
	/// Set each time BuildBoard runs and handed out by OpenExamPanel, so the notice board must be
	/// loaded before the panel is opened.
	/// </summary>
	private static GameObject sitButton;
	/// <summary>
	/// The exam texts the panel picks from. Saved indices under examString0, examString1 and so on
	/// point into this array, so index 5 gives Exam F.
	/// </summary>
	public static readonly string[] Exams = { "Exam A", "Exam B", "Exam C", "Exam D", "Exam E", "Exam F" };

	private static GameObject Child(string name, GameObject parent, params System.Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Makes a free-standing TextMesh on its own object with a MeshRenderer. The tests find these
	/// objects by name to read their text.
	/// </summary>
	private static TextMesh Text(string name) { return new GameObject(name, typeof(MeshRenderer)).AddComponent<TextMesh>(); }

	/// <summary>
	/// Makes a button as a BoxCollider2D at a world point, so taps at that point reach the given
	/// component.
	/// </summary>
	private static T Button<T>(string name, Vector3 at) where T : Component
	{
		var go = new GameObject(name, typeof(BoxCollider2D));
		go.transform.position = at;
		return go.AddComponent<T>();
	}

	/// <summary>The plainest notice board with its exam panel: camera, board control and the game info section.</summary>
	private static void BuildBoard()
	{
		// The camera gets a border and four swipe arrows, one per side, each with its own label.
		var camera = Opening.MainCamera().AddComponent<NoticeBoardCamera>();
		Player.Set(camera, "border", new GameObject("Border"));
		var arrows = new GameObject("SwipeArrows").AddComponent<SwipeArrowControl>();
		foreach (var side in new[] { "up", "down", "left", "right" })
		{
			var arrow = new GameObject(side, typeof(SpriteRenderer)).AddComponent<SwipeArrow>();
			Player.Set(arrow, "arrowLabel", Text(side + "Label"));
			Player.Set(arrows, side, arrow);
		}
		Player.Set(camera, "swipeArrowControl", arrows);
		new GameObject("TouchManager").AddComponent<TouchManager2D>();

		var control = new GameObject("NoticeBoard").AddComponent<NoticeBoardControl>();
		control.BlackScreen = Opening.Art("Black");
		var section = new GameObject("GameInfo").AddComponent<DynamicGameSection>();
		Player.Set(control, "dynamicGameInfo", section);
		// Every part the section fills is an empty object, apart from the how-to-play sprite and
		// the three text meshes.
		foreach (var part in new[] { "gameOverviewGO", "challengeOverviewGO", "previousButton", "nextButton" })
			Player.Set(section, part, new GameObject(part));
		Player.Set(section, "howToPlayGO", new GameObject("HowToPlay", typeof(SpriteRenderer)));
		foreach (var text in new[] { "titleMesh", "tips", "longTextExplaination" })
			Player.Set(section, text, Text(text));

		// The exam panel is the section's exams object. Its ExamControl sees exams from 9:00 to
		// 11:00 and shows texts from Exams.
		var exams = new GameObject("Exams");
		var exam = exams.AddComponent<ExamControl>();
		Player.Set(section, "examsGO", exams);
		Player.Set(exam, "timeOfExam", new TimeBounds { Start = new GameTime { Hour = 9 }, End = new GameTime { Hour = 11 } });
		Player.Set(exam, "examText", Text("ExamText"));
		Player.Set(exam, "examStrings", Exams);
		// The sit button is a child of the exams object, so hiding the panel hides the button too.
		// That is why the tests read activeInHierarchy.
		var sit = Child("SitExam", exams, typeof(BoxCollider2D)).AddComponent<SitExamButton>();
		sit.transform.position = SitAt;
		sitButton = sit.gameObject;
		Player.Set(exam, "playButtonGO", sit.gameObject);
		Button<TakeExamButton>("TakeExam", TakeExamAt);
	}

	/// <summary>
	/// The exam scene only needs a camera, touch input and an exit button wired back to the scene.
	/// </summary>
	private static void BuildExamScene()
	{
		Opening.MainCamera();
		new GameObject("TouchManager").AddComponent<TouchManager2D>();
		var scene = new GameObject("ExamScene").AddComponent<ExamScene>();
		Player.Set(Button<ExamExitButton>("Exit", ExitAt), "scene", scene);
	}

	/// <summary>
	/// Graduation gets a pass object, a fail object and four classification sprites named Third,
	/// 2:2, 2:1 and First, which the tests read back by name.
	/// </summary>
	private static void BuildGraduation()
	{
		Opening.MainCamera();
		var graduation = new GameObject("Graduation").AddComponent<Graduation>();
		Player.Set(graduation, "passScene", new GameObject("Pass"));
		Player.Set(graduation, "failScene", new GameObject("Fail"));
		Player.Set(graduation, "classificationRenderer", new GameObject("Classification").AddComponent<SpriteRenderer>());
		Player.Set(graduation, "classificationSprites", new[] { "Third", "2:2", "2:1", "First" }.Select(n => Player.BlankSprite(n)).ToArray());
	}

	/// <summary>
	/// Builds one outro part of type T on a new object named after its scene, with its time limit
	/// and the scene it leads to.
	/// </summary>
	private static T Part<T>(string scene, float limit, string next) where T : IntroBaseScene
	{
		Opening.MainCamera();
		var part = new GameObject(scene).AddComponent<T>();
		Player.Set(part, "sceneLimit", limit);
		Player.Set(part, "nextScene", next);
		return part;
	}

	/// <summary>
	/// Gives a part a glasses object and returns a renderer named Skin, which the outro test finds
	/// to check the skin colour.
	/// </summary>
	private static SpriteRenderer Skin(IntroBaseScene part)
	{
		Player.Set(part, "glassesGO", new GameObject("Glasses"));
		return new GameObject("Skin").AddComponent<SpriteRenderer>();
	}

	/// <summary>The four parts of the outro, the last leading to the credits.</summary>
	public static void RegisterOutro()
	{
		// Each registration builds one part when its scene loads. The parts' nextScene values
		// chain Outro, Outro2, Outro3 and Outro4 into Credits.
		Player.RegisterScene("Outro", () =>
		{
			var part = Part<OutroScene1>("Outro", 60f, "Outro2");
			Player.Set(part, "skinFrameRenderer", Skin(part));
			Player.Set(part, "frontFrameRenderer", new GameObject("Front").AddComponent<SpriteRenderer>());
			Player.Set(part, "skinFrames", new[] { Player.BlankSprite("Skin1"), Player.BlankSprite("Skin2"), Player.BlankSprite("Skin3") });
			Player.Set(part, "frontFrames", new[] { Player.BlankSprite("Front1"), Player.BlankSprite("Front2"), Player.BlankSprite("Front3") });
			Player.Set(part, "switchLimit", 0.5f);
		});
		Player.RegisterScene("Outro2", () =>
		{
			var part = Part<OutroScene2>("Outro2", 2f, "Outro3");
			Player.Set(part, "skinRenderer", Skin(part));
			Player.Set(part, "hatTransforms", new[] { new GameObject("Cap1").transform, new GameObject("Cap2").transform });
			Player.Set(part, "randomSpinLimits", new Vector2(30, 90));
			Player.Set(part, "randomMoveLimits", new Vector2(1, 2));
		});
		Player.RegisterScene("Outro3", () =>
		{
			var part = Part<OutroScene3>("Outro3", 2f, "Outro4");
			Player.Set(part, "skinRenderer", Skin(part));
			Player.Set(part, "balloons", new[] { new GameObject("Balloon", typeof(SpriteRenderer)).transform });
			Player.Set(part, "randomLowestBalloonLimits", new Vector2(0.1f, 0.3f));
		});
		Player.RegisterScene("Outro4", () => Part<OutroScene4>("Outro4", 2f, "Credits"));
		Player.RegisterScene("Credits", Room.BuildCredits);
	}

	/// <summary>The set-up scene with a clock saved at that day and hour and the given education, then the notice board.</summary>
	public static void Enter(int day, int hour, float education, int weeks = 5)
	{
		// The three needs stats are set to 100, and the education, day and hour are saved before
		// the set-up scene loads, so they are in place when it does.
		foreach (var stat in new[] { "Hunger", "Sadness", "Tiredness" }) PlayerPrefs.SetFloat(stat, 100);
		PlayerPrefs.SetFloat("Education", education);
		PlayerPrefs.SetInt("Day", day);
		PlayerPrefs.SetInt("Hour", hour);
		Player.RegisterScene("NoticeBoard", BuildBoard);
		Player.RegisterScene("ExamScene", BuildExamScene);
		Player.RegisterScene("Graduation", BuildGraduation);
		Player.LoadScene("SetUpScene");
		// The week count is set only once the set-up scene is loaded. One step then runs before
		// the notice board loads, and the board runs for 2 s.
		Player.Set(TamControl.Events, "numberOfWeeks", weeks);
		Player.Step();
		Player.LoadScene("NoticeBoard");
		Player.RunFor(2f);
	}

	/// <summary>Hours pass (as games and exams spend them), then the player opens the exam panel.</summary>
	public static GameObject OpenExamPanel(int hoursLater)
	{
		// Moves the game clock on before the tap, so the panel is opened at the later time. For
		// example, day 6 at 20:00 plus 13 hours is day 7 at 9:00.
		TamControl.DateTime.AddGameTime(hoursLater);
		Player.TapWorld(TakeExamAt);
		Player.Run(2);
		return sitButton;
	}
}

public class ExamTests
{
	[Fact]
	public void OnExamDayTheStudentSitsTheExamSeesTheExamSceneAndReturnsToTheStats()
	{
		Host.Start();
		// Day 6 at 20:00 plus 13 hours is day 7 at 9:00, the start of the exam window on exam day.
		ExamBoard.Enter(day: 6, hour: 20, education: 60);
		var sit = ExamBoard.OpenExamPanel(13);

		Assert.Equal(7, TamControl.DateTime.Day);
		Assert.True(TamControl.Events.ExamDay);
		// The shown exam text comes from the index saved under examString0, and EXAMSTRINGSET
		// records that the texts were picked.
		Assert.Equal(ExamBoard.Exams[PlayerPrefs.GetInt("examString0")], GameObject.Find("ExamText").GetComponent<TextMesh>().text);
		Assert.Equal(1, PlayerPrefs.GetInt("EXAMSTRINGSET"));
		Assert.Equal("Exam", GameObject.Find("titleMesh").GetComponent<TextMesh>().text);
		Assert.True(sit.activeInHierarchy);

		Player.TapWorld(ExamBoard.SitAt);
		// Sitting the exam moves the clock to 11:00, the end of the window. It counts one exam
		// taken, records the education as the result and clears exam day.
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "ExamScene", 2f));
		Assert.Equal(11, TamControl.DateTime.Time.Hour);
		Assert.Equal(1, TamControl.Events.ExamsTaken);
		Assert.Equal(TamControl.Stats.Education, TamControl.Events.GetLastExamResult());
		Assert.False(TamControl.Events.ExamDay);

		Player.RunFor(0.5f);
		Player.TapWorld(ExamBoard.ExitAt);
		// Leaving the exam scene brings the notice board back with the camera on the stats view.
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "NoticeBoard", 2f));
		Assert.Equal(NoticeBoardCamera.TravelState.stats, NoticeBoardMessageManager.Instance.CameraView);

		// Room's scenes are registered only now, just before the back button leads to TamRoom.
		// There the last result shows as D for an education of 60.
		Room.Register();
		Player.RunFor(1f);
		Player.Click("BackButton");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "TamRoom", 2f));
		Player.Step();
		Assert.Equal("D", Room.Text("LastResult"));
		Assert.Empty(Player.Errors);
	}

	[Theory]
	[InlineData(6, 7, 3, false)]  // day 6, 10:00
	[InlineData(6, 7, 25, false)] // day 7, 8:00
	[InlineData(6, 7, 26, true)]  // day 7, 9:00
	[InlineData(6, 7, 28, true)]  // day 7, 11:00
	[InlineData(7, 9, 0, true)]   // continued on day 7 at 9:00
	public void TheSitButtonIsOfferedOnlyOnExamDayInsideTheExamWindow(int day, int hour, int hoursLater, bool offered)
	{
		Host.Start();
		ExamBoard.Enter(day, hour, education: 60);
		// Each case opens the panel at the start time plus hoursLater. Day 6 at 7:00 plus 3 is
		// 10:00 on day 6; plus 25 is 8:00 on day 7; plus 26 is 9:00; plus 28 is 11:00. So 11:00
		// still counts as inside the window.
		Assert.Equal(offered, ExamBoard.OpenExamPanel(hoursLater).activeInHierarchy);
	}

	[Fact]
	public void TheExamTextsPickedOnceAreKept()
	{
		Host.Start();
		// Texts already picked: EXAMSTRINGSET is 1 and examString0 to examString4 hold 5, 4, 3, 2
		// and 1. The first text shown must therefore be Exams[5], Exam F.
		PlayerPrefs.SetInt("EXAMSTRINGSET", 1);
		for (int i = 0; i < 5; i++) PlayerPrefs.SetInt("examString" + i, 5 - i);
		ExamBoard.Enter(day: 7, hour: 7, education: 60);
		ExamBoard.OpenExamPanel(0);
		Assert.Equal("Exam F", GameObject.Find("ExamText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void AnExamDayPastTheWindowCountsAsAMissedExamWithNoMarks()
	{
		Host.Start();
		ExamBoard.Enter(day: 6, hour: 20, education: 60);
		// Day 6 at 20:00 plus 16 hours is 12:00 on day 7, past the 11:00 end. One step then counts
		// the exam as taken with a result of 0.
		TamControl.DateTime.AddGameTime(16);
		Player.Step();

		Assert.Equal(1, TamControl.Events.ExamsTaken);
		Assert.Equal(0f, TamControl.Events.GetLastExamResult());
		Assert.False(TamControl.Events.ExamDay);
		Assert.Empty(Player.Errors);
	}

	[Theory]
	[InlineData(true, 80f, "Pass", "2:1")]  // 15 hours later: 65
	[InlineData(true, 60f, "Pass", "Third")]
	[InlineData(true, 54f, "Fail", null)]
	[InlineData(false, 90f, "Fail", null)]
	public void AfterTheLastExamGraduationShowsPassOrFailByTheAverageGrade(bool sit, float education, string shown, string classification)
	{
		Host.Start();
		// With one week this exam is the last, so sitting it or missing it leads to Graduation
		// rather than to the exam scene.
		ExamBoard.Enter(day: 6, hour: 20, education: education, weeks: 1);
		if (sit)
		{
			ExamBoard.OpenExamPanel(13);
			Player.TapWorld(ExamBoard.SitAt);
		}
		else
		{
			// Missing the exam records a result of 0, so even an education of 90 ends in Fail.
			TamControl.DateTime.AddGameTime(16);
		}
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Graduation", 2f));
		Player.Step();

		// Exactly one of Pass and Fail must be present, and it must be the expected one.
		Assert.Equal(new[] { shown }, new[] { "Pass", "Fail" }.Where(n => GameObject.Find(n) != null));
		if (classification != null)
			Assert.Equal(classification, GameObject.Find("Classification").GetComponent<SpriteRenderer>().sprite.name);
		Assert.DoesNotContain("ExamScene", Player.LoadedScenes);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheOutroPlaysInTheSavedLookAndEndsInTheCredits()
	{
		Host.Start();
		var look = new CustomisationCollection();
		look.Load();
		// The saved look sets the skin item, the skin colour and one clothes colour, which the
		// outro parts are expected to use.
		look.CurrentValues.NameOfSkinItem = "Skin Glasses_0";
		look.CurrentValues.ColorOfSkinItem = new Color(0.8f, 0.6f, 0.4f);
		look.ClothesGroup.ColorsForGroup = new[] { new CustomisationColor { ColorForItem = Color.red } };
		look.Save();
		ExamBoard.RegisterOutro();

		// Each of the first three parts is loaded directly and checked for the saved skin colour
		// and an active Glasses object.
		foreach (var scene in new[] { "Outro", "Outro2", "Outro3" })
		{
			Player.LoadScene(scene);
			Player.Step();
			Assert.Equal(look.CurrentValues.ColorOfSkinItem, GameObject.Find("Skin").GetComponent<SpriteRenderer>().color);
			Assert.NotNull(GameObject.Find("Glasses"));
		}
		Assert.Equal(Color.red, GameObject.Find("Balloon").GetComponent<SpriteRenderer>().color);

		// Reloading Outro runs the whole chain. The first three entries of LoadedScenes are the
		// direct loads above, so the rest must be the chain in order.
		Player.LoadScene("Outro");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Credits", 10f));
		Assert.Equal(new[] { "Outro", "Outro2", "Outro3", "Outro4", "Credits" }, Player.LoadedScenes.Skip(3));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheTimeBoundInfoShowsTheGamesHoursOnItsClockAndHidesItForAGameWithout()
	{
		Host.Start();
		var info = new GameObject("Info").AddComponent<TimeBoundInfo>();
		var clock = new GameObject("Clock").AddComponent<BoundsClock>();
		var hand = new GameObject("EndHand").transform;
		Player.Set(clock, "hoursText", new GameObject("Hours").AddComponent<TextMesh>());
		Player.Set(clock, "startHand", new GameObject("StartHand").transform);
		Player.Set(clock, "endHand", hand);
		Player.Set(info, "info", new GameObject("Message").AddComponent<TextMesh>());
		Player.Set(info, "clock", clock);
		// A game bound to 18:00 to 21:30. The hours text must read 18:00 - 21:30, and the end hand
		// must sit at 360 - 285 = 75 degrees around z.
		var game = Games.Make("Night Out", "NightOut", 60, 0);
		game.TimeBound = true;
		game.TimeBounds = new TimeBounds { Start = new GameTime { Hour = 18 }, End = new GameTime { Hour = 21, Minute = 30 } };

		info.SetMessage("Only in the evening", game);
		Assert.Equal("Only in the evening", Room.Text("Message"));
		Assert.Equal("18:00 - 21:30", Room.Text("Hours"));
		Assert.Equal(360f - 285f, hand.eulerAngles.z, 2);
		// Once the game is no longer time bound, the clock object is hidden.
		game.TimeBound = false;
		info.SetClockWithoutMessage(game);
		Assert.False(clock.gameObject.activeSelf);
	}
}
