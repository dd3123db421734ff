// The host's part for the game's opening: the scenes Unity would load from its scene files, built in code
// with the objects and inspector values their scripts expect.
using System.Linq;
using UnityEngine;

public static class Opening
{
	public const string SplashScene = "SplashScreen";

	/// <summary>Registers the splash screen, the title screen and the set-up scene with the main menu.</summary>
	public static void Register()
	{
		// SetUpScene and menus both show the main menu; only SetUpScene also builds the TamControl
		// object.
		Player.RegisterScene(SplashScene, BuildSplash);
		Player.RegisterScene("TitleScreen", BuildTitle);
		Player.RegisterScene("SetUpScene", BuildSetUp);
		Player.RegisterScene("menus", BuildMenu);
	}

	/// <summary>The game's fixed download URLs lead to this machine (where the stand-in feed server of stubs/safety-feed may run).</summary>
	public static void KeepDownloadsLocal(string server)
	{
		// WWW swaps the longest matching key for its value and keeps the rest of the URL, so this
		// prefix followed by "/feed" is fetched from server + "/feed".
		Player.HostMap["https://news.campus.example/safetyapp"] = server;
		Player.HostMap[Games.PosterHost] = server;
	}

	public static GameObject MainCamera()
	{
		var go = new GameObject("Main Camera", typeof(Camera));
		// Unity's Camera.main finds the camera by this tag.
		go.tag = "MainCamera";
		// The camera looks along +z, so objects at z = 0 are 10 units in front of it.
		go.transform.position = new Vector3(0, 0, -10);
		return go;
	}

	public static Texture2D Art(string name) { return new Texture2D(64, 64) { name = name }; }

	public static BackgroundMusic Music(string name)
	{
		var go = new GameObject(name, typeof(AudioSource));
		go.GetComponent<AudioSource>().clip = Player.Clip(name, 120f);
		go.GetComponent<AudioSource>().playOnAwake = false;
		return go.AddComponent<BackgroundMusic>();
	}

	private static void BuildSplash()
	{
		MainCamera();
		var splash = new GameObject("SplashScreen").AddComponent<SplashScreen>();
		Player.Set(splash, "logos", new[] { Art("Logo Seltevex"), Art("Logo University") });
		Player.Set(splash, "backgroundColors", new[] { Color.white, Color.black });
		Player.Set(splash, "blackScreenTexture", Art("Black"));
		Player.Set(splash, "backgroundMusic", Music("TitleMusic"));
	}

	private static void BuildTitle()
	{
		MainCamera();
		var black = new GameObject("Black", typeof(SpriteRenderer));
		black.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		var title = new GameObject("Title", typeof(MeshRenderer)).AddComponent<TitleText>();
		// TextMesh draws through the MeshRenderer created with the object above.
		Player.Set(title, "textMesh", title.gameObject.AddComponent<TextMesh>());
		Player.Set(title, "fadeTimerLimit", 1f);
		Player.Set(title, "endFadeTimerLimit", 1f);
		Player.Set(title, "minScale", 0.9f);
		Player.Set(title, "maxScale", 1.1f);
		Player.Set(title, "blackObject", black.GetComponent<SpriteRenderer>());
		new GameObject("Light").AddComponent<Light>();
	}

	private static void BuildSetUp()
	{
		GameControl();
		BuildMenu();
	}

	/// <summary>The main menu, where the room's back button leads.</summary>
	private static void BuildMenu()
	{
		MainCamera();
		var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		Player.Set(menu, "logoSeltevex", Art("Logo Seltevex"));
		Player.Set(menu, "logoDivider", Art("Divider"));
		Player.Set(menu, "menuSkin", new GUISkin { name = "MenuSkin" });
		menu.BlackScreen = Art("Black");
	}

	/// <summary>
	/// The object that lives for the whole game: the student (TamControl with its stats, clock, events and
	/// achievements), the settings, the notice board's messages and the safety news downloader.
	/// </summary>
	public static GameObject GameControl()
	{
		var go = new GameObject("TamControl");
		var events = go.AddComponent<Events>();
		Player.Set(events, "happinessGame", Games.Happiness);
		Player.Set(events, "sleepingGame", Games.Sleeping);
		Player.Set(events, "studyGame", Games.Study);
		Player.Set(events, "cookingGame", Games.Cooking);
		Player.Set(events, "maintenanceEvents", Games.Maintenance);
		// These names must match the scripts' own field spelling exactly, as written here.
		Player.Set(events, "socailEvents", Games.Social);
		Player.Set(events, "numberOfEventsPerDay", 4);
		go.AddComponent<AchievementControl>();
		var messages = go.AddComponent<NoticeBoardMessageManager>();
		// These URLs go through the HostMap entry that KeepDownloadsLocal sets for PosterHost.
		Player.Set(messages, "smallPoster1URL", Games.PosterHost + "/poster1.png");
		Player.Set(messages, "smallPoster2URL", Games.PosterHost + "/poster2.png");
		Player.Set(messages, "largePosterURL", Games.PosterHost + "/poster3.png");
		go.AddComponent<SafetyTextDownloader>();
		// With no using of System, DateTime here is the game's component, not System.DateTime.
		var date = go.AddComponent<DateTime>();
		var timeSkin = new GUISkin { name = "TimeSkin" };
		timeSkin.box.normal.background = Art("Slider");
		Player.Set(date, "GuiTimeSkin", timeSkin);
		go.AddComponent<TamControl>();
		return go;
	}
}
