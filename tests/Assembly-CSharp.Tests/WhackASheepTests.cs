// Whack-a-Sheep: sheep run out of the spawners, faster as time goes on; touching one scores a point,
// and the game ends when the first one gets away.
using System.Linq;
using UnityEngine;
using Xunit;

public class WhackASheepTests
{
	/// <summary>The Whack-a-Sheep scene: the game with its sounds, and four spawners on the left whose sheep run right.</summary>
	internal static void BuildScene()
	{
		Host.MiniGameBasics();
		var sheep = Player.Prefab("Sheep");
		sheep.layer = LayerMask.NameToLayer("Sheep");
		sheep.AddComponent<SpriteRenderer>().sprite = Player.BlankSprite("Sheep");
		sheep.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.8f);
		sheep.AddComponent<Sheep>();
		var spawners = new System.Collections.Generic.List<SheepSpawner>();
		// Each row has its spawner at x = -9 and its escape point at x = 9. A sheep therefore
		// crosses the full width before escaping. Spawns start 1.5 seconds apart, with -0.05 set
		// as the change to that gap.
		foreach (float y in new[] { -3f, -1f, 1f, 3f })
		{
			var spawner = new GameObject("SheepSpawner").AddComponent<SheepSpawner>();
			spawner.transform.position = new Vector3(-9, y, 0);
			var escape = new GameObject("EscapePoint").transform;
			escape.position = new Vector3(9, y, 0);
			Player.Set(spawner, "sheepPrefab", sheep.GetComponent<Sheep>());
			Player.Set(spawner, "escapePoint", escape);
			spawners.Add(spawner);
		}

		var game = new GameObject("WhackASheepControl").AddComponent<WhackASheepControl>();
		Player.Set(game, "spawners", spawners);
		Player.Set(game, "timeInBetweenSpawns", 1.5f);
		Player.Set(game, "deltaTimeInBetweenSpawns", -0.05f);
		Player.Set(game, "scoreWorldPos", new GameObject("ScorePosition").transform);
		Player.Set(game, "comboWorldPos", new GameObject("ComboPosition").transform);
		var hit = Player.Prefab("HitSound");
		hit.AddComponent<AudioSource>().clip = Player.Clip("Hit", 0.2f);
		Player.Set(game, "hitAudioGOs", new[] { hit });
		Player.Set(game, "baaAudioClips", new[] { Player.Clip("Baa", 0.5f) });
		Player.Set(game, "skin", new GUISkin { name = "SheepSkin" });
		Player.Set(game, "autoFinish", true);
		Player.Set(game, "blackScreen", new Texture2D(4, 4) { name = "Black" });
	}

	/// <summary>
	/// The sound preference is stored before the game is built. SafetyTips is registered with only
	/// a main camera, so the load at game end has a scene to reach. One step then lets the game
	/// start.
	/// </summary>
	private static void Start(bool soundEffects = true)
	{
		Host.Start();
		PlayerPrefs.SetInt("PlaySoundEffects", soundEffects ? 1 : 0);
		Player.RegisterScene("SafetyTips", () => Opening.MainCamera());
		Host.FreePlay(Games.Sleeping, BuildScene);
		Player.Step();
	}

	/// <summary>
	/// Runs the game until some sheep is left of fromX and returns it. The default of 0 finds any
	/// sheep in the left half, while -8.5 finds one just out of its spawner at -9. Returns null if
	/// none appears within 10 seconds.
	/// </summary>
	private static Sheep Running(float fromX = 0f)
	{
		Sheep found = null;
		Player.RunUntil(() => (found = Object.FindObjectsOfType<Sheep>().FirstOrDefault(s => s.transform.position.x < fromX)) != null, 10f);
		return found;
	}

	/// <summary>
	/// Speed in units per second over one frame: the x distance moved, divided by that frame's
	/// deltaTime.
	/// </summary>
	private static float Speed(Sheep sheep)
	{
		float x = sheep.transform.position.x;
		Player.Step();
		return (sheep.transform.position.x - x) / Time.deltaTime;
	}

	[Fact]
	public void TouchingRunningSheepScoresAndTheFirstEscapeEndsTheGameWithCaps()
	{
		Start();
		for (int i = 1; i <= 5; i++)
		{
			var sheep = Running();
			Player.TapWorld(sheep.transform.position);
			// A touched sheep is destroyed, so the Unity object compares as false.
			Assert.False(sheep);
			Assert.Equal(i, MiniGame.miniGame.Score);
		}
		Assert.Equal(MiniGame.State.game, MiniGame.CurrentState);

		// With no more touches, a sheep reaches its escape point and the game moves to its end
		// state.
		Assert.True(Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 20f));
		Assert.Contains(Object.FindObjectsOfType<Sheep>(), s => s.transform.position.x < 9);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 3f));
		Assert.Equal("You got a score of 5\nYou got 1 Grad Cap", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AHitPlaysTheHitSoundThenABaaWhenSoundEffectsAreOn()
	{
		Start();
		Player.TapWorld(Running().transform.position);
		var sound = Object.FindObjectOfType<AudioSource>();
		Assert.Equal("Hit", sound.clip.name);
		Player.RunFor(0.3f);
		Assert.Equal("Baa", sound.clip.name);
		Assert.True(sound.isPlaying);
		Player.RunFor(0.5f);
		// After the baa has played, the sound object is destroyed.
		Assert.False(sound);

		// Starting again with effects off checks that a hit still scores but creates no
		// AudioSource.
		Start(soundEffects: false);
		Player.TapWorld(Running().transform.position);
		Assert.Equal(1, MiniGame.miniGame.Score);
		Assert.Null(Object.FindObjectOfType<AudioSource>());
	}

	[Fact]
	public void LaterSheepRunFaster()
	{
		Start();
		float first = Speed(Running(-8.5f));
		Player.RunFor(2f);
		float later = Speed(Running(-8.5f));
		// Both speeds are measured on sheep just out of a spawner, two seconds apart. The later
		// one must be faster by more than 0.5, and the message gives both values on failure.
		Assert.True(later > first + 0.5f, first + " then " + later);
	}
}
