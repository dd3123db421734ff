using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The "SafetyTips" scene (tip, result, four unlock screens, Next and Replay) and a plain "NoticeBoard" with one level of cards.</summary>
public static class RoundScenes
{
	public static STSafetyTip Tip;
	public static MortarBoardsDisplay Result;
	public static STNewUnlocks[] Unlocks;
	public static GameObject[] Screens;
	public static Vector3 Next = new Vector3(4, -3, 0), Replay = new Vector3(-4, -3, 0), Link = new Vector3(0, -2, 0);

	static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.parent = parent.transform;
		return go;
	}

	static T Button<T>(GameObject parent, string name, Vector3 at) where T : Component
	{
		var go = new GameObject(name, typeof(BoxCollider2D));
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = at;
		return go.AddComponent<T>();
	}

	static GradCapDisplay Caps(GameObject parent, string name)
	{
		var display = Child(parent, name).AddComponent<GradCapDisplay>();
		Player.Set(display, "gradCapObjects", Enumerable.Range(0, 5).Select(i => Child(display.gameObject, "Cap" + i)).ToArray());
		return display;
	}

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
		Player.Set(Result, "hats", Enumerable.Range(0, 5).Select(i => Child(resultScreen, "Hat" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray());
		Player.Set(Result, "messageText", Child(resultScreen, "Message").AddComponent<TextMesh>());
		Player.Set(Result, "highScoreTextMesh", Child(resultScreen, "HighScore").AddComponent<TextMesh>());
		Player.Set(Result, "activeGradCap", Sprite.Blank("GradCap"));
		Player.Set(Result, "inactiveGradCap", Sprite.Blank("GradCapGrey"));
		var gameResult = Child(resultScreen, "GameResult");
		var challengeResult = Child(resultScreen, "ChallengeResult");
		gameResult.SetActive(false);
		challengeResult.SetActive(false);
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

		Unlocks = new[] { UnlockType.MiniGame, UnlockType.ChallengeCostume, UnlockType.AllGamesCostume, UnlockType.AllChallengesCostume }.Select(type =>
		{
			var screen = new GameObject("Unlock " + type);
			var unlock = screen.AddComponent<STNewUnlocks>();
			unlock.UnlockForThis = type;
			foreach (var part in new[] { "HeadItemRenderer", "TopItemRenderer", "BottomItemRenderer", "ColorSprite" })
				Player.Set(unlock, part, Child(screen, part, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
			return unlock;
		}).ToArray();
		Screens = new[] { tipScreen, resultScreen }.Concat(Unlocks.Select(u => u.gameObject)).ToArray();

		var manager = new GameObject("STManager").AddComponent<STManager>();
		Player.Set(manager, "screenGOs", Screens);
		Player.Set(manager, "backgroundMusic", Opening.Music("SafetyTipsMusic"));
		manager.BlackScreen = Opening.Art("Black");
		Player.Set(Button<STButton>(null, "Next", Next), "buttonType", 0);
		Player.Set(Button<STButton>(null, "Replay", Replay), "buttonType", 1);
	}
	public static GameLevelData[] Cards;
	public static GameChallenge Challenge;

	/// <summary>A notice board of one level: three game cards and the level's challenge (the board's own scripts are another issue's).</summary>
	public static System.Action NoticeBoard(string challengeName, float[] modifiers, params GameEvent[] games)
	{
		return () =>
		{
			Opening.MainCamera();
			var levelType = typeof(GameLevelControl).GetNestedType("GameLevel", System.Reflection.BindingFlags.NonPublic);
			var level = System.Activator.CreateInstance(levelType, true);
			Player.Set(level, "levelGames", games);
			var levels = System.Array.CreateInstance(levelType, 1);
			levels.SetValue(level, 0);
			var control = new GameObject("GameLevelControl").AddComponent<GameLevelControl>();
			Player.Set(control, "gameLevels", levels);
			var levelGO = Child(control.gameObject, "Level1");
			Cards = games.Select(g =>
			{
				var card = Child(levelGO, g.EventName, typeof(SpriteRenderer));
				Player.Set(card.AddComponent<GameLevelData>(), "gameNameText", Child(card, "Name").AddComponent<TextMesh>());
				Player.Set(card.GetComponent<GameLevelData>(), "gradCaps", Caps(card, "GradCapScore").GetComponent<GradCapDisplay>().transform.Cast<Transform>().Select(t => t.gameObject).ToArray());
				return card.GetComponent<GameLevelData>();
			}).ToArray();
			var challengeGO = Child(levelGO, challengeName, typeof(SpriteRenderer));
			Child(challengeGO, "Name").AddComponent<TextMesh>();
			Challenge = challengeGO.AddComponent<GameChallenge>();
			Player.Set(Challenge, "challengeName", challengeName);
			Player.Set(Challenge, "challengeDifficultyModifiers", modifiers);
			Player.Set(Challenge, "gradCaps", Caps(challengeGO, "GradCapScore").transform.Cast<Transform>().Select(t => t.gameObject).ToArray());
		};
	}

	/// <summary>The grad caps a card shows.</summary>
	public static int CapsShown(Component card) { return card.transform.FindChild("GradCapScore").Cast<Transform>().Count(t => t.gameObject.activeSelf); }
}

public class RoundTests
{
	[Fact]
	public void Explore()
	{
		Host.Start();
		Player.RegisterScene("SafetyTips", RoundScenes.BuildSafetyTips);
		var bike = Games.Maintenance[2];
		Player.RegisterScene("NoticeBoard", RoundScenes.NoticeBoard("Safe at home", new[] { 1f, 1f, 1f }, bike, Games.Maintenance[0], Games.Maintenance[1]));
		Player.RegisterScene("BikeLock", BikeLockScene.Build);
		Player.LoadScene("SetUpScene");
		Player.Step();
		Player.LoadScene("NoticeBoard");
		Player.Step();
		System.Console.WriteLine("caps " + RoundScenes.CapsShown(RoundScenes.Cards[0]));
		NoticeBoardMessageManager.Instance.QueueGameEvent(bike);
		Application.LoadLevel(bike.SceneToLoad);
		Player.Run(2);
		System.Console.WriteLine("state " + MiniGame.CurrentState);
		while (MiniGame.CurrentState == MiniGame.State.game && BikeLockScene.Pick(true)) { Player.RunFor(3.1f); System.Console.WriteLine("score " + MiniGame.miniGame.Score); }
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 70f));
		Player.RunFor(1);
		for (int k = 0; k < 4 && Application.loadedLevelName == "SafetyTips"; k++)
		{
			System.Console.WriteLine(string.Join(",", RoundScenes.Screens.Select(s => s.name + s.activeSelf)));
			System.Console.WriteLine(string.Join("|", Object.FindObjectsOfType<TextMesh>().Select(t => t.name + ":" + t.text)));
			Player.TapWorld(RoundScenes.Next);
			Player.RunFor(2);
		}
		System.Console.WriteLine(string.Join(",", Player.LoadedScenes));
		System.Console.WriteLine("caps " + RoundScenes.CapsShown(RoundScenes.Cards[0]));
		System.Console.WriteLine(string.Join("\n", Player.Errors));
	}
}
