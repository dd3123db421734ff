using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The "BikeLock" scene as the scripts expect it: the game, the robber, the HUD and the start/end message.</summary>
public static class BikeLockScene
{
	public static readonly string[] Locks = { "Button_ULock", "Button_Chain", "Button_Combo", "Button_OLock" };
	public static readonly string[] Tools = { "Bolt Cutters", "Hack Saw", "Lock Pick", "Pry Bar" };

	public static void Build() { Build(0f); }

	public static void Build(float tutorialDelay)
	{
		Host.MiniGameBasics(tutorialDelay);
		var skin = new GUISkin { name = "BikeLockSkin" };
		skin.customStyles = new[] { "Weapon_Box", "Bottom_Box" }.Concat(Locks).Concat(new[] { "Text" })
			.Select(n => new GUIStyle { name = n }).ToArray();
		var game = new GameObject("BikeLock").AddComponent<BikeLockChallenge>();
		Player.Set(game, "skin", skin);
		Player.Set(game, "anims", new GameObject("Thief").AddComponent<Animator>());
		foreach (var set in new[] { "playerTextures", "unselectedPlayerTextures", "correctPlayerTextures", "incorrectPlayerTextures" })
			Player.Set(game, set, Locks.Select(l => new Texture2D(64, 64) { name = set + l }).ToArray());
		Player.Set(game, "turnTime", 3f);
		Player.Set(game, "autoFinish", true);
		Player.Set(game, "BattleSE", Player.Prefab("BattleSE"));
		Player.Set(game, "PlayerWinSE", Player.Prefab("PlayerWinSE"));
		Player.Set(game, "EnemyWinSE", Player.Prefab("EnemyWinSE"));
		game.BlackScreen = Opening.Art("Black");

		var robber = new GameObject("Robber").AddComponent<Robber>();
		var start = new GameObject("RobberStart");
		start.transform.position = new Vector3(-4, 0, 0);
		Player.Set(robber, "startObject", start);
		Player.Set(robber, "finishObject", new GameObject("RobberFinish"));
		Player.Set(robber, "startSize", 0.5f);
		Player.Set(robber, "finishSize", 1f);
		Player.Set(robber, "enemyAproachingSE", Player.Prefab("EnemyApproachingSE"));
		robber.transform.position = start.transform.position;

		var message = new GameObject("StartEndMessage").AddComponent<StartEndMessage>();
		var sprites = new GameMessageSprites { Start = Sprite.Blank("Start"), TimeUp = Sprite.Blank("TimeUp"), GameOver = Sprite.Blank("GameOver"),
			NextGame = Sprite.Blank("NextGame"), LastGame = Sprite.Blank("LastGame"), ChallengeComplete = Sprite.Blank("ChallengeComplete") };
		Player.Set(message, "messageSprites", sprites);
		message.TimeUp = true;

		var hud = new GameObject("UITimerScore");
		var ui = new GameObject("Game_UI", typeof(SpriteRenderer));
		ui.GetComponent<SpriteRenderer>().sprite = Sprite.Blank("Game_UI");
		ui.transform.parent = hud.transform;
		var bar = new GameObject("TimerBar");
		bar.transform.parent = hud.transform;
		var barSprite = new GameObject("Bar", typeof(SpriteRenderer));
		barSprite.GetComponent<SpriteRenderer>().sprite = Sprite.Blank("Bar");
		barSprite.transform.parent = bar.transform;
		var text = new GameObject("ScoreText").AddComponent<TextMesh>();
		text.transform.parent = hud.transform;
		Player.Set(hud.AddComponent<UITimerScore>(), "textRenderer", text);
	}

	/// <summary>The robber's tool, read from the text the game shows, and the lock that beats it.</summary>
	public static string RightLock()
	{
		string text = Player.Drawn.Where(d => d.Kind == "Label").Select(d => d.Text).FirstOrDefault(t => t.StartsWith("Thief used")) ?? "";
		for (int i = 0; i < Tools.Length; i++) if (text.Contains(Tools[i])) return Locks[i];
		return null;
	}

	/// <summary>Plays until a lock can be picked, then clicks the right or a wrong one.</summary>
	public static bool Pick(bool right)
	{
		if (!Player.RunUntil(() => RightLock() != null && MiniGame.CurrentState == MiniGame.State.game, 10f)) return false;
		string correct = RightLock();
		Player.Click(right ? correct : Locks.First(l => l != correct));
		Player.Run(2);
		return true;
	}
}

public class BikeLockTests
{
	[Fact]
	public void Explore()
	{
		Host.Start();
		Host.FreePlay(Games.Maintenance[2], BikeLockScene.Build);
		Player.RunFor(1f);
		System.Console.WriteLine(string.Join("\n", Player.Drawn));
		BikeLockScene.Pick(true);
		System.Console.WriteLine(MiniGame.miniGame.Score + " " + string.Join("\n", Player.Drawn));
		Player.RunFor(4f);
		BikeLockScene.Pick(false);
		System.Console.WriteLine(MiniGame.miniGame.Score + " " + string.Join("\n", Player.Drawn));
		Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 70f);
		Player.Run(10);
		System.Console.WriteLine(MiniGame.miniGame.Score + " " + string.Join("\n", Player.Drawn));
		Player.RunFor(5f);
		System.Console.WriteLine(string.Join(",", Player.LoadedScenes));
		System.Console.WriteLine(string.Join("\n", Player.Errors));
	}
}
