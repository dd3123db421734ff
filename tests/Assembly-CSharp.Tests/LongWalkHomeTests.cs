// Long Walk Home: the scene as the game's scripts expect it, and the walk as a player plays it (tilt steers).
using System.Linq;
using UnityEngine;
using Xunit;

public class LongWalkHomeTests
{
	// The street: a 16 wide chunk from x -8; pavements [-5,-3] and [2,4], the road between; the student walks at y -3.
	const float ChunkHeight = 10f;

	static GameObject Thing(string name, string tag, float width, float height, bool prefab = true)
	{
		// The house is made as a plain object because it becomes a child of the home-street
		// prefab.
		var go = prefab ? Player.Prefab(name) : new GameObject(name);
		go.tag = tag;
		// The sprite's pixel size is the world size times 100, so the 1.2 by 2.5 car gets a 120 by
		// 250 sprite. The collider is a trigger.
		go.AddComponent<SpriteRenderer>().sprite = Player.BlankSprite(name, (int)(width * 100), (int)(height * 100));
		go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		go.GetComponent<BoxCollider2D>().isTrigger = true;
		return go;
	}

	/// <summary>A car driving down the road's left lane (its position is its place in the chunk).</summary>
	public static GameObject Car()
	{
		var car = Thing("Car", "Car", 1.2f, 2.5f);
		car.AddComponent<LWHCar>();
		// Offset 6.25 from a chunk starting at x -8 gives x -1.75, which is on the road between
		// the two pavements.
		car.transform.position = new Vector3(6.25f, 0, 0);
		return car;
	}

	public static GameObject SusPerson()
	{
		var person = Thing("Suspicious Person", "SusPerson", 0.8f, 0.8f);
		person.AddComponent<LWHSusPerson>();
		return person;
	}

	/// <summary>The Long Walk Home scene: the chunk prefabs in Resources, the level, the student and the hazards.</summary>
	public static LWHManager Build(params GameObject[] hazards)
	{
		Host.MiniGameBasics();

		var street = Player.Prefab("Street");
		street.AddComponent<SpriteRenderer>().sprite = Player.BlankSprite("Street", 1600, 1000);
		street.AddComponent<LWHChunk>();
		// Registered under this Resources path so the manager can load the chunk by path.
		Player.RegisterResource("Prefabs/Long Walk Home/Chunks/Street", street);

		var homeStreet = Player.Prefab("Home Street");
		homeStreet.AddComponent<LWHChunk>();
		var house = Thing("House", "Untagged", 16f, 2f, false);
		house.transform.parent = homeStreet.transform;
		// The house spans the full 16-wide chunk, with its centre 8 units in from the chunk's left
		// edge.
		house.transform.localPosition = new Vector3(8, 0, 0);
		house.AddComponent<LWHStudentsHouse>();

		var upwardsCar = Thing("Upwards Car", "Car", 1.2f, 2.5f);
		upwardsCar.AddComponent<LWHUpwardsCar>();

		// The kinematic rigidbody lets the student's trigger contacts with hazards be reported
		// without physics moving it.
		var student = new GameObject("Student", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(LoadCustomStudent));
		student.tag = "Student";
		student.transform.position = new Vector3(-4.5f, -3, 0);
		student.GetComponent<Rigidbody2D>().isKinematic = true;
		// These children are the outfit parts. The first test expects Top to receive the saved
		// hoodie sprite and its red colour.
		foreach (var part in new[] { "Skin", "Head", "Top", "Sleeves", "Bottom", "Legs" })
			new GameObject(part, typeof(SpriteRenderer), typeof(Animator)).transform.parent = student.transform;
		var walker = student.AddComponent<LWHStudent>();
		Player.Set(walker, "pavementTexture", new Texture2D(600, 200) { name = "Keep To The Pavement" });
		Player.Set(walker, "messageStartingAlpha", 0.2f);
		Player.Set(walker, "messageFinishAlpha", 1f);

		var manager = new GameObject("LWHManager").AddComponent<LWHManager>();
		// The manager sits at the street's left edge, x -8. The tests read its y to see whether
		// the level is scrolling.
		manager.transform.position = new Vector3(-8, 0, 0);
		manager.WidthOfTile = 2f;
		Player.Set(manager, "studentTransform", student.transform);
		Player.Set(manager, "endChunks", new[] { homeStreet });
		Player.Set(manager, "hazards", hazards);
		Player.Set(manager, "upwardsCar", upwardsCar);
		Player.Set(manager, "susPersonSpawnPoints", new[] { new Vector3(3, 0, 0) });
		Player.Set(manager, "upwardsCarRandomLimits", new Vector2(4, 8));
		Player.Set(manager, "upwardsCarSpawnPoint", new Vector3(0.75f, -8, 0));
		Player.Set(manager, "heightOfChunk", ChunkHeight);
		Player.Set(manager, "widthOfChunk", 16f);
		Player.Set(manager, "noOfChunks", 2);
		Player.Set(manager, "autoFinish", true);
		Player.Set(manager, "blackScreen", new Texture2D(4, 4) { name = "Black" });
		return manager;
	}

	static Transform Student { get { return GameObject.FindGameObjectWithTag("Student").transform; } }

	/// <summary>Starts the walk from Free Play, with the outfit saved by the wardrobe.</summary>
	static void Play(GameEvent game, params GameObject[] hazards)
	{
		Host.Start();
		Player.RegisterScene("SafetyTips", () => { });
		// The outfit is saved before the game starts, so it is already on disk when the student is
		// built.
		new CustomisationCollection { CurrentValues = new CurrentCustomisation { NameOfTopItem = "Hoodie (Long)", ColorOfTopItem = Color.red } }.Save();
		Host.FreePlay(game, () => Build(hazards));
		Player.Step();
	}

	/// <summary>Tilts the phone towards a point of the street for a frame, as a player steering there does.</summary>
	static void SteerTo(float x)
	{
		// The tilt is always ±0.3 on x towards the target and never zero, so the student keeps
		// moving back and forth around the target instead of stopping on it.
		Player.SetAcceleration(new Vector3(x < Student.position.x ? -0.3f : 0.3f, 0, 0));
		Player.Step();
	}

	[Fact]
	public void SteeringAlongThePavementToTheHouseScoresAndWins()
	{
		Play(Games.Social[0], Car());
		Player.Step();
		var top = Student.Find("Top").GetComponent<SpriteRenderer>();
		Assert.Equal("Hoodie (Long)", top.sprite.name);
		Assert.Equal(Color.red, top.color);

		Player.SetAcceleration(new Vector3(-0.3f, 0, 0));
		// Tilting left the whole time keeps the student pinned at the left pavement's edge, x -5,
		// until the house is reached.
		Assert.True(Player.RunUntil(() => LWHManager.Instance.CurrentGameState == LWHMiniGameState.Won, 30f));
		Assert.Equal(-5f, Student.position.x);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 5f));

		Assert.Equal("You got a score of 28\nYou got 2 Grad Caps", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void SteeringIntoACarEndsTheGame()
	{
		Play(Games.Social[0], Car());
		var car = Object.FindObjectOfType<LWHCar>().transform;
		Assert.True(Player.RunUntil(() => { SteerTo(car.position.x); return MiniGame.CurrentState == MiniGame.State.end; }, 30f));

		Assert.Equal(LWHMiniGameState.Lost, LWHManager.Instance.CurrentGameState);
		// Once the game is lost, the level stops scrolling: its y is unchanged over the next
		// second.
		float level = LWHManager.Instance.transform.position.y;
		Player.RunFor(1f);
		Assert.Equal(level, LWHManager.Instance.transform.position.y);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 5f));
		Assert.StartsWith("You got a score of ", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void OffThePavementNothingScoresAndTheStudentIsToldToKeepToIt()
	{
		Play(Games.Social[0], Car());
		// 240 frames of steering to x 0.75, on the road, keep the student off the pavement. The
		// test expects no score and the warning texture to be drawn.
		for (int i = 0; i < 60 * 4; i++) SteerTo(0.75f);

		Assert.Equal(0f, MiniGame.miniGame.Score);
		Assert.Contains(Player.Drawn, d => d.Image == "Keep To The Pavement");
	}

	[Fact]
	public void ASuspiciousPersonCatchingTheStudentEndsTheGame()
	{
		Play(Games.Social[0], SusPerson());
		Player.SetAcceleration(new Vector3(-0.3f, 0, 0));
		Assert.True(Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 30f));

		Assert.Equal(LWHMiniGameState.Lost, LWHManager.Instance.CurrentGameState);
		Assert.True(Student.position.y < LWHManager.Instance.transform.position.y + ChunkHeight * 2);
	}

	[Fact]
	public void YobsChaseTheStudentUntilTheLevelResets()
	{
		var yobs = Thing("Yobs", "Untagged", 3f, 1f);
		yobs.AddComponent<LWHYobs>().transform.position = new Vector3(3.5f, 0, 0);
		new GameObject("Yob", typeof(Animator)).transform.parent = yobs.transform;
		Play(Games.Social[0], Car(), yobs);
		var yob = Object.FindObjectOfType<LWHYobs>().GetComponentInChildren<Animator>();
		// Steering to -4.5 keeps the student on the left pavement until the yobs start chasing.
		// Setting the state to Resetting is expected to stop the chase within one frame.
		Assert.True(Player.RunUntil(() => { SteerTo(-4.5f); return yob.GetBool("ChaseStudent"); }, 30f));
		LWHManager.Instance.CurrentGameState = LWHMiniGameState.Resetting;
		Player.Step();
		Assert.False(yob.GetBool("ChaseStudent"));
	}

	[Fact]
	public void WhenTheTimeRunsOutTheGameEnds()
	{
		// A game made here with its own settings ends within 10 s while the walk state is still
		// Playing, so the end comes from time running out, not from a win or a loss.
		Play(Games.Make("Long Walk Home", "LongWalkHome", 3, 0, 10, 20, 30, 40, 50), Car());
		Player.SetAcceleration(new Vector3(-0.3f, 0, 0));
		Assert.True(Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 10f));

		Assert.Equal(LWHMiniGameState.Playing, LWHManager.Instance.CurrentGameState);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "SafetyTips", 5f));
	}
}
