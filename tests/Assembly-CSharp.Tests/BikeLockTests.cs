using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The "BikeLock" scene as the scripts expect it: the game, the robber, the HUD and the start/end message.</summary>
public static class BikeLockScene
{
	/// <summary>
	/// Locks and Tools are paired by index: Tools[i] is beaten by Locks[i], and RightLock depends
	/// on that order. Reorder both arrays together or not at all.
	/// </summary>
	public static readonly string[] Locks = { "Button_ULock", "Button_Chain", "Button_Combo", "Button_OLock" };
	public static readonly string[] Tools = { "Bolt Cutters", "Hack Saw", "Lock Pick", "Pry Bar" };

	public static void Build() { Build(0f); }

	public static void Build(float tutorialDelay)
	{
		var card = Host.MiniGameBasics(tutorialDelay);
		var howTo = new GameObject("HowToPlay");
		howTo.AddComponent<TextMesh>().text = "Pick the lock that beats the robber's tool.";
		howTo.AddComponent<GameTutorialText>();
		howTo.transform.parent = card.transform;
		var skin = new GUISkin { name = "BikeLockSkin" };
		// Each lock name is also a GUI style name here, so adding a lock to Locks also adds its
		// style.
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
		// The robber starts on RobberStart at x = -4. The first test expects it to be between -4
		// and 0 two seconds in.
		robber.transform.position = start.transform.position;

		var message = new GameObject("StartEndMessage").AddComponent<StartEndMessage>();
		var sprites = new GameMessageSprites { Start = Player.BlankSprite("Start"), TimeUp = Player.BlankSprite("TimeUp"), GameOver = Player.BlankSprite("GameOver"),
			NextGame = Player.BlankSprite("NextGame"), LastGame = Player.BlankSprite("LastGame"), ChallengeComplete = Player.BlankSprite("ChallengeComplete") };
		Player.Set(message, "messageSprites", sprites);
		message.TimeUp = true;

		var hud = new GameObject("UITimerScore");
		var ui = new GameObject("Game_UI", typeof(SpriteRenderer));
		ui.GetComponent<SpriteRenderer>().sprite = Player.BlankSprite("Game_UI");
		ui.transform.parent = hud.transform;
		var bar = new GameObject("TimerBar");
		bar.transform.parent = hud.transform;
		var barSprite = new GameObject("Bar", typeof(SpriteRenderer));
		barSprite.GetComponent<SpriteRenderer>().sprite = Player.BlankSprite("Bar");
		barSprite.transform.parent = bar.transform;
		var text = new GameObject("ScoreText").AddComponent<TextMesh>();
		text.gameObject.AddComponent<UITimerLabel>();
		text.transform.parent = hud.transform;
		Player.Set(hud.AddComponent<UITimerScore>(), "textRenderer", text);
	}

	/// <summary>The robber's tool, read from the text the game shows, and the lock that beats it.</summary>
	public static string RightLock()
	{
		// The "" fallback lets Contains run before any "Thief used" label is drawn. RightLock then
		// returns null.
		string text = Player.Drawn.Where(d => d.Kind == "Label").Select(d => d.Text).FirstOrDefault(t => t.StartsWith("Thief used")) ?? "";
		for (int i = 0; i < Tools.Length; i++) if (text.Contains(Tools[i])) return Locks[i];
		return null;
	}

	/// <summary>Plays until a lock can be picked, then clicks the right or a wrong one.</summary>
	public static bool Pick(bool right)
	{
		// Returns false if no tool is shown while in the game state within 10 seconds. The tests
		// ignore this result and rely on the score checks that follow.
		if (!Player.RunUntil(() => RightLock() != null && MiniGame.CurrentState == MiniGame.State.game, 10f)) return false;
		string correct = RightLock();
		// A wrong pick is the first lock that differs from the right one.
		Player.Click(right ? correct : Locks.First(l => l != correct));
		Player.Run(2);
		return true;
	}
}

public class BikeLockTests
{
	static string Text() { return Player.Drawn.Last(d => d.Style == "Text").Text; }
	static int AnimState() { return (int)Object.FindObjectOfType<Animator>().GetInteger("AnimState"); }

	static void Play(float length)
	{
		Host.Start();
		Player.RegisterScene("SafetyTips", RoundScenes.BuildSafetyTips);
		Host.FreePlay(Games.Make("Bike Lock", "BikeLock", length, 0, 20, 40, 60, 80, 100), BikeLockScene.Build);
	}

	[Fact]
	public void RightAndWrongLocksMoveTheScoreAndAFailedRoundEndsWithItsTextAndCaps()
	{
		Play(14f);
		var robber = Object.FindObjectOfType<Robber>();
		Player.RunFor(2f);
		// Two seconds in, the robber is still moving between its start at x = -4 and x = 0.
		Assert.True(robber.IsMoving && robber.transform.position.x > -4f && robber.transform.position.x < 0f);
		Assert.Equal(0, (int)MiniGame.miniGame.Score);
		BikeLockScene.Pick(true);
		// A right pick adds 10, so the score goes from 0 to 10.
		Assert.Equal(10, (int)MiniGame.miniGame.Score);
		Assert.StartsWith("Correct! ", Text());
		Player.RunFor(3f);
		BikeLockScene.Pick(false);
		// A wrong pick takes the 10 back, leaving 0.
		Assert.Equal(0, (int)MiniGame.miniGame.Score);
		Assert.StartsWith("Wrong! You should have chosen ", Text());
		Player.RunFor(3f);
		BikeLockScene.Pick(false);
		// A second wrong pick leaves the score at 0, not below it.
		Assert.Equal(0, (int)MiniGame.miniGame.Score);

		Assert.True(Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 5f));
		Player.Run(2);
		Assert.Equal("You Failed. The robber has stolen your bike.", Text());
		// AnimState is 6 after a loss and 5 after a win (see the second test).
		Assert.Equal(6, AnimState());
		Assert.False(robber.IsMoving);
		// At the end the robber has grown to finishSize 1, so its scale is exactly Vector3.one.
		Assert.Equal(Vector3.one, robber.transform.localScale);
		Assert.True(Player.RunUntil(() => Player.Drawn.Any(d => d.Image == "Black"), 3f));
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 1f));
		Player.RunFor(1f);
		Player.TapWorld(RoundScenes.Next);
		Player.RunFor(1f);
		Assert.Equal("You got a score of 0\nYou got 0 Grad Caps", GameObject.Find("Message").GetComponent<TextMesh>().text);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ASlowAnswerCostsTenAndMostlyRightStopsTheRobber()
	{
		Play(24f);
		// Three right picks score 30. The turn after them is left to run out.
		for (int i = 0; i < 3; i++)
		{
			BikeLockScene.Pick(true);
			Player.RunFor(3f);
		}
		// Letting the turn run out costs 10, so the score goes from 30 to 20.
		Assert.True(Player.RunUntil(() => Text().StartsWith("Too Slow... you should have chosen "), 5f));
		Assert.Equal(20, (int)MiniGame.miniGame.Score);
		Player.RunFor(3f);
		BikeLockScene.Pick(true);
		Assert.True(Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 5f));
		Player.Run(2);
		Assert.Equal("Well done! You stopped the robber!", Text());
		Assert.Equal(5, AnimState());
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 3f));
		Player.RunFor(1f);
		Player.TapWorld(RoundScenes.Next);
		Player.RunFor(1f);
		// The last right pick brings 20 back to 30. With this game's settings, 30 is worth 1 Grad
		// Cap, while 0 was worth none.
		Assert.Equal("You got a score of 30\nYou got 1 Grad Cap", GameObject.Find("Message").GetComponent<TextMesh>().text);
	}
}
