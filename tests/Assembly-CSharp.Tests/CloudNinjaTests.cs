// Cloud Ninja: bubbles fly on arcs from the spawners; a swipe through a bubble splits it, grey ones score,
// white ones and escaped grey ones cost a life cloud; the game ends at no lives.
using System.Linq;
using UnityEngine;
using Xunit;

public class CloudNinjaTests
{
	/// <summary>
	/// These values must match the scoreValue given to the Grey and SplitBubble prefabs below,
	/// because the expected scores are built from them.
	/// </summary>
	public const int GreyScore = 10, SplitScore = 5;

	private static GameObject BubblePrefab(string name, GameObject prefab, int score)
	{
		prefab.layer = LayerMask.NameToLayer("TouchObject");
		prefab.AddComponent<SpriteRenderer>().sprite = Player.BlankSprite(name);
		// The 0.6 radius is the bubble's reach. The last split test uses ±0.6 as its bound.
		prefab.AddComponent<CircleCollider2D>().radius = 0.6f;
		Player.Set(prefab.GetComponent<BubbleBase>(), "scoreValue", score);
		return prefab;
	}

	private static GameObject Bubble(string name, bool white, int score)
	{
		var go = Player.Prefab(name);
		// White bubbles are the positive ones. They score 0 and cost a life when swiped.
		Player.Set(go.AddComponent<Bubble>(), "isPositiveBubble", white);
		return BubblePrefab(name, go, score);
	}

	/// <summary>The Cloud Ninja scene: the life clouds, the game, the spawners and the bubble prefabs.</summary>
	internal static void BuildScene()
	{
		Host.MiniGameBasics();
		Camera.main.transform.position = new Vector3(0, 3, -10);
		var particle = Player.Prefab("BubbleParticle");
		particle.AddComponent<ParticleSystem>();
		particle.AddComponent<MeshRenderer>();
		// Resource paths must match the ones the scripts load, or the prefab is not found.
		Player.RegisterResource("Prefabs/CloudNinja/BubbleParticle", particle);
		var text = Player.Prefab("ScoreText");
		text.AddComponent<TextMesh>();
		Player.RegisterResource("Prefabs/CloudNinja/ScoreText", text);
		Player.RegisterResource("Prefabs/CloudNinja/Bubbles/White", Bubble("White", true, 0));
		Player.RegisterResource("Prefabs/CloudNinja/Bubbles/Grey", Bubble("Grey", false, GreyScore));
		var split = Player.Prefab("SplitBubble");
		split.AddComponent<SplitBubble>();
		Player.RegisterResource("Prefabs/CloudNinja/Bubbles/SplitBubble", BubblePrefab("SplitBubble", split, SplitScore));
		Player.RegisterResource("Prefabs/CloudNinja/Bubble", Bubble("Bubble", false, GreyScore));

		var lifeBar = new GameObject("CloudLifeBar").AddComponent<CloudLifeBar>();
		var clouds = Enumerable.Range(0, 3).Select(i => new GameObject("LifeCloud" + i).AddComponent<SpriteRenderer>()).ToArray();
		// The three clouds sit at x = -6, -5 and -4. LifeCloud2, the last one, is the first to
		// dim.
		for (int i = 0; i < 3; i++) clouds[i].transform.position = new Vector3(-6 + i, 7, 0);
		Player.Set(lifeBar, "cloudLifeSprites", clouds);

		var game = new GameObject("CloudNinja").AddComponent<CloudNinja>();
		// The life bar and the game point at each other, so both links are set.
		Player.Set(lifeBar, "cloudMinigame", game);
		Player.Set(game, "cloudLifeBar", lifeBar);
		Player.Set(game, "swipeTrail", new GameObject("SwipeTrail").AddComponent<TrailRenderer>());
		Player.Set(game, "bigSwipe", Player.Prefab("BigSwipe"));
		Player.Set(game, "littleSwipe", Player.Prefab("LittleSwipe"));
		Player.Set(game, "autoFinish", true);
		Player.Set(game, "blackScreen", new Texture2D(4, 4) { name = "Black" });

		var control = new GameObject("BubbleSpawnControl").AddComponent<BubbleSpawnControl>();
		Player.Set(control, "minigame", game);
		// Two spawners sit on each side, at ±8 and ±9.
		foreach (float x in new[] { -8f, 8f, -9f, 9f })
		{
			var spawner = new GameObject("BubbleSpawner").AddComponent<BubbleSpawner>();
			spawner.transform.parent = control.transform;
			spawner.transform.position = new Vector3(x, 0, 0);
		}

		var music = new GameObject("AudioCloudNinja").AddComponent<AudioCloudNinja>();
		var sound = Player.Prefab("CloudNinjaTheme");
		sound.AddComponent<AudioSource>();
		Player.Set(music, "audio", sound);
		Player.Set(new GameObject("Sun").AddComponent<RotateObject>(), "anglePerSecond", 10f);
		var student = new GameObject("Student").AddComponent<StudyStudentAnimation>();
		Player.Set(student, "bookAnimation", student.gameObject.AddComponent<Animator>());
	}

	private static void Start(int seed = 1)
	{
		Host.Start();
		// The fixed seed makes the spawn pattern repeat. Seed 3 is the one the white-bubble test
		// needs.
		Random.seed = seed;
		Player.RegisterScene("SafetyTips", () => Opening.MainCamera());
		Host.FreePlay(Games.Study, BuildScene);
		Player.Step();
	}

	/// <summary>A challenge of this one game, queued from a challenge card as the notice board does.</summary>
	private static void StartChallenge()
	{
		Host.Start();
		Player.RegisterScene("SafetyTips", () => Opening.MainCamera());
		Player.RegisterScene(Games.Study.SceneToLoad, BuildScene);
		Player.LoadScene("SetUpScene");
		var card = new GameObject("Challenge", typeof(SpriteRenderer), typeof(TextMesh));
		new GameObject("GradCapScore").transform.parent = card.transform;
		var challenge = card.AddComponent<GameChallenge>();
		// One step lets the new card and the set-up scene start before the game is added and
		// queued.
		Player.Step();
		challenge.AddGame(Games.Study);
		NoticeBoardMessageManager.Instance.QueueChallenge(challenge);
		Application.LoadLevel(Games.Study.SceneToLoad);
		Player.Run(2);
	}

	private static int Lives() { return (int)Player.Get(Object.FindObjectOfType<CloudLifeBar>(), "currentLives"); }

	private static T Flying<T>(System.Func<T, bool> which) where T : BubbleBase
	{
		T found = null;
		// Only bubbles more than 4 units from the centre are taken. If none matches within 30
		// seconds, null is returned.
		Player.RunUntil(() => (found = Object.FindObjectsOfType<T>().FirstOrDefault(b => which(b) && Mathf.Abs(b.transform.position.x) > 4f)) != null, 30f);
		return found;
	}

	/// <summary>A quick swipe up through (or from below to, or from) where the bubble is as the finger crosses it.</summary>
	private static void SwipeThrough(BubbleBase bubble, int frames = 2, float below = 150, float above = 150)
	{
		Vector3 before = bubble.transform.position;
		Player.Step();
		Vector3 now = bubble.transform.position;
		// The bubble's motion over one step is measured and the aim is set 1.5 steps ahead. For
		// example, after a move of 0.2 units the aim is 0.3 units further on.
		Vector2 at = Camera.main.WorldToScreenPoint(now + (now - before) * 1.5f);
		// The stroke runs straight up from `below` pixels under the aim point to `above` pixels
		// over it, lasting `frames` frames.
		Player.Swipe(at - new Vector2(0, below), at + new Vector2(0, above), frames);
	}

	[Fact]
	public void SwipingGreyBubblesScoresAndLosingEveryLifeEndsTheGameWithCaps()
	{
		Start();
		while (MiniGame.miniGame.Score < 2 * GreyScore)
		{
			var grey = Flying<Bubble>(b => !b.IsPositiveBubble);
			float score = MiniGame.miniGame.Score;
			SwipeThrough(grey);
			Assert.False(grey.gameObject.activeSelf);
			Assert.Equal(score + GreyScore, MiniGame.miniGame.Score);
			// Every grey hit leaves exactly two split pieces in the scene.
			Assert.Equal(2, Object.FindObjectsOfType<SplitBubble>().Length);
		}
		// Swiping only grey bubbles costs no lives.
		Assert.Equal(3, Lives());

		// Left alone, the game loses its remaining lives and ends within 60 seconds.
		Assert.True(Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 60f));
		Assert.Equal(0, Lives());
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 3f));
		Assert.Equal("You got a score of 20\nYou got 1 Grad Cap", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Equal(1, NoticeBoardMessageManager.Instance.EndGameMessage.MortarBoards);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void SwipingAWhiteBubbleCostsALifeAndScoresNothing()
	{
		Start(3);
		// The y > 2 check takes a white bubble high enough for the stroke's 150 pixels below it.
		var white = Flying<Bubble>(b => b.IsPositiveBubble && b.transform.position.y > 2);
		SwipeThrough(white);
		Assert.Equal(2, Lives());
		Assert.Equal(0, MiniGame.miniGame.Score);
		// Exactly one red "-LIFE" text must exist.
		var penalty = Object.FindObjectsOfType<TextMesh>().Single(t => t.text == "-LIFE" && t.color == Color.red);
		Player.RunFor(0.3f);
		// 0.3 seconds after the loss, the lost cloud is dimmed to grey at 0.8 alpha.
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 0.8f), GameObject.Find("LifeCloud2").GetComponent<SpriteRenderer>().color);
		// Once faded and gone, the same text shows in full for the next white bubble
		Assert.True(Player.RunUntil(() => !penalty.gameObject.activeSelf, 10f));
		SwipeThrough(Flying<Bubble>(b => b.IsPositiveBubble));
		Assert.True(penalty.gameObject.activeSelf);
		// When the text is reused, it starts again at nearly full alpha.
		Assert.InRange(penalty.renderer.material.color.a, 0.95f, 1f);
	}

	[Fact]
	public void SplitPiecesIgnoreTheSplittingSwipeAndAReusedBubbleStillTakesTwoHits()
	{
		Start();
		var grey = Flying<Bubble>(b => !b.IsPositiveBubble);
		SwipeThrough(grey);
		var piece = Object.FindObjectsOfType<SplitBubble>().First();
		SwipeThrough(piece);
		// A stroke at a piece straight after the split adds nothing to the score.
		Assert.Equal(GreyScore, MiniGame.miniGame.Score);
		Player.RunFor(0.5f);
		SwipeThrough(piece);
		SwipeThrough(piece);
		Assert.False(piece.gameObject.activeSelf);
		// After 0.5 seconds, two more strokes remove the piece and add SplitScore.
		Assert.Equal(GreyScore + SplitScore, MiniGame.miniGame.Score);

		// The same grey bubble comes back active within 30 seconds.
		Assert.True(Player.RunUntil(() => grey.gameObject.activeSelf, 30f));
		// A one-frame stroke that only ends at the bubble leaves it whole.
		SwipeThrough(grey, 1, 300, 0);
		Assert.True(grey.gameObject.activeSelf);
		// The next stroke starts at the bubble and splits it.
		SwipeThrough(grey, 1, 0, 20);
		Assert.False(grey.gameObject.activeSelf);
		Assert.Equal(2 * GreyScore + SplitScore, MiniGame.miniGame.Score);
		// The pieces fly off from where the two strokes touched the bubble, not from where the first began
		Assert.All((SplitBubble[])Player.Get(grey, "splitBubbles"), p => Assert.InRange(p.transform.position.y - grey.transform.position.y, -0.6f, 0.6f));
	}

	[Fact]
	public void AChallengeScoresFourfoldAndEndsAtTheFirstLifeLost()
	{
		StartChallenge();
		// In a challenge, LifeCloud1 is no longer in the scene.
		Assert.False(GameObject.Find("LifeCloud1"));
		SwipeThrough(Flying<Bubble>(b => !b.IsPositiveBubble));
		// A challenge counts each grey hit four times: 4 × 10 = 40.
		Assert.Equal(4 * GreyScore, MiniGame.miniGame.Score);
		Assert.True(Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 30f));
		Assert.Equal(0, Lives());
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 1f));
		Assert.Equal(2, NoticeBoardMessageManager.Instance.EndGameMessage.MortarBoards);
	}
}
