// Short Walk Home: the scene as the game's scripts expect it, and the walk as a player plays it (taps on the headphones, phone and gate).
using System.Linq;
using UnityEngine;
using Xunit;

public class ShortWalkHomeTests
{
	/// <summary>
	/// Tile width in world units. Sprites are made with width × 100 by height × 100 pixels, so 4
	/// gives 400 × 400 pixels, matching the pavement sprites.
	/// </summary>
	const float Width = 4f;

	/// <summary>
	/// Adds a blank sprite of the given world size, named after the object.
	/// </summary>
	static GameObject Sprite(GameObject go, float width = Width, float height = Width)
	{
		go.AddComponent<SpriteRenderer>().sprite = UnityEngine.Player.BlankSprite(go.name, (int)(width * 100), (int)(height * 100));
		return go;
	}

	/// <summary>
	/// local is relative to the parent, so the child moves with its tile.
	/// </summary>
	static GameObject Child(string name, Transform parent, Vector3 local, float width = Width, float height = Width)
	{
		var go = Sprite(new GameObject(name), width, height);
		go.transform.parent = parent;
		go.transform.localPosition = local;
		return go;
	}

	/// <summary>
	/// A trigger collider of the given size, separate from the sprite size, so a hit area can be
	/// larger than the art.
	/// </summary>
	static BoxCollider2D Trigger(GameObject go, float width, float height)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = true;
		return box;
	}

	/// <summary>
	/// A prefab tile whose SWHTile carries the hazard type the manager reads when the tile comes
	/// up.
	/// </summary>
	static GameObject Tile(string name, SWHHazards hazard)
	{
		var tile = Sprite(Player.Prefab(name));
		tile.AddComponent<SWHTile>().TileHazard = hazard;
		return tile;
	}

	/// <summary>
	/// The mugger has a 1 × 2 trigger and an arm child offset slightly up and forward.
	/// </summary>
	static GameObject Mugger()
	{
		var mugger = Sprite(Player.Prefab("Mugger"), 1f, 2f);
		Trigger(mugger, 1f, 2f);
		var arm = Child("Arm", mugger.transform, new Vector3(0.3f, 0.2f, 0), 0.5f, 0.2f).AddComponent<SWHCharacterArm>();
		Player.Set(mugger.AddComponent<SWHMugger>(), "armComponent", arm);
		return mugger;
	}

	/// <summary>
	/// Two bins at x = −1 and x = 1 share one Bin Mugger object as their muggerGO, both finishing
	/// at y = 1.5.
	/// </summary>
	static GameObject AlleyTile()
	{
		var alley = Tile("Alley", SWHHazards.Alleyway);
		var binMugger = Sprite(Player.Prefab("Bin Mugger"), 1f, 2f);
		binMugger.AddComponent<SWHAlleyMugger>();
		foreach (float x in new[] { -1f, 1f })
		{
			var bin = Child("Bin", alley.transform, new Vector3(x, 1, 0), 1f, 1f).AddComponent<SWHBinSpawner>();
			Player.Set(bin, "muggerGO", binMugger);
			Player.Set(bin, "muggerFinishYPosition", 1.5f);
		}
		return alley;
	}

	/// <summary>
	/// The gate's trigger is 2 × 4 while its sprite is 2 × 3, so it also catches the student's
	/// taller collider. The glow child and the closed-gate sprite are what the shortcut switches
	/// between.
	/// </summary>
	static GameObject ShortcutTile()
	{
		var tile = Tile("Shortcut", SWHHazards.None);
		var gate = Child("Shortcut Gate", tile.transform, Vector3.zero, 2f, 3f);
		Trigger(gate, 2f, 4f);
		var shortcut = gate.AddComponent<SWHShortcut>();
		Player.Set(shortcut, "childGlowRenderer", Child("Glow", gate.transform, Vector3.zero, 2f, 3f).GetComponent<SpriteRenderer>());
		Player.Set(shortcut, "closedGateSprite", UnityEngine.Player.BlankSprite("Closed Gate", 200, 300));
		return tile;
	}

	/// <summary>The crossing: the kerb before it with the traffic light, the road with its car, the kerb after it.</summary>
	static GameObject Crossing()
	{
		// The kerb before the road, the road and the kerb after it sit at −Width, 0 and +Width:
		// three tiles, matching tilesInCrossing = 3.
		var crossing = Player.Prefab("Crossing");
		var before = Child("Before Crossing", crossing.transform, new Vector3(-Width, 0, 0));
		Trigger(before, 2f, 4f);
		var light = Child("Traffic Light", before.transform, new Vector3(1.5f, 1.5f, 0), 0.5f, 1f);
		var kerb = before.AddComponent<SWHCrossingBefore>();
		Player.Set(kerb, "trafficLightRenderer", light.GetComponent<SpriteRenderer>());
		Player.Set(kerb, "dontCrossSprite", UnityEngine.Player.BlankSprite("Red Man", 50, 100));
		Player.Set(kerb, "crossSprite", UnityEngine.Player.BlankSprite("Green Man", 50, 100));
		var road = Child("Road", crossing.transform, Vector3.zero);
		Trigger(road, 2f, 4f);
		// The car starts six units above the road and is given a target one unit below it.
		var car = Child("Car", road.transform, new Vector3(0, 6, 0), 2f, 3f);
		var roadScript = road.AddComponent<SWHCrossingRoad>();
		Player.Set(roadScript, "carTransform", car.transform);
		Player.Set(roadScript, "carTargetPosition", new Vector3(0, -1, 0));
		Child("After Crossing", crossing.transform, new Vector3(Width, 0, 0)).AddComponent<SWHCrossingAfter>();
		return crossing;
	}

	static GameObject HouseTile()
	{
		var tile = Sprite(Player.Prefab("Street End"));
		// The house trigger is the only collider on the last tile.
		Trigger(Child("House", tile.transform, Vector3.zero), 2f, 4f).gameObject.AddComponent<SWHStudentHouse>();
		return tile;
	}

	/// <summary>
	/// An empty body with LoadCustomStudent and one animated child per named part.
	/// </summary>
	static LoadCustomStudent Body(string name, Transform student, params string[] parts)
	{
		var body = new GameObject(name, typeof(LoadCustomStudent));
		body.transform.parent = student;
		foreach (var part in parts)
			Child(part, body.transform, Vector3.zero, 1f, 2f).AddComponent<Animator>();
		return body.GetComponent<LoadCustomStudent>();
	}

	/// <summary>A flashing button on the screen that a tap presses while the student is in a state.</summary>
	static void Button(string name, Vector3 position, SWHPlayerStates state, bool headphones)
	{
		// The collider matches the 1.5-unit sprite, so a tap at the button's position lands inside
		// it.
		var button = Sprite(new GameObject(name), 1.5f, 1.5f);
		button.transform.position = position;
		button.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
		var flashing = button.AddComponent<SWHFlashingObject>();
		Player.Set(flashing, "stateToFlashIn", state);
		Player.Set(flashing, "playAnimationWhenPressed", headphones);
		Player.Set(flashing, "flashLimit", 1f);
	}

	/// <summary>The Short Walk Home scene: the student with headphones and phone, the on-screen buttons and the level's tiles.</summary>
	public static SWHManager Build(int chunks)
	{
		Host.MiniGameBasics();

		// Tagged Player with a kinematic Rigidbody2D so its collider can set off the tile triggers
		// while the scripts move it.
		var student = new GameObject("Student", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator));
		student.tag = "Player";
		student.transform.position = new Vector3(-4, -1, 0);
		student.GetComponent<Rigidbody2D>().isKinematic = true;
		// The custom body includes the Headphones part, which the silhouette lacks.
		var custom = Body("Custom Student", student.transform, "Skin", "Head", "Headphones", "ArmLeft", "ArmRight", "SleeveLeft", "SleeveRight");
		var silhouette = Body("Silhouette", student.transform, "Skin", "Head");
		var phoneArm = Child("Phone Arm", student.transform, new Vector3(0.4f, 0, 0), 0.4f, 1f).AddComponent<SWHCharacterArm>();
		var hand = Child("Phone Hand", phoneArm.transform, Vector3.zero, 0.4f, 0.4f);
		Player.Set(hand.AddComponent<SWHCustomPhoneArm>(), "sleeveRenderer", Child("Sleeve", hand.transform, Vector3.zero, 0.4f, 0.4f).GetComponent<SpriteRenderer>());
		var walker = student.AddComponent<SWHStudent>();
		Player.Set(walker, "customStudent", custom);
		Player.Set(walker, "silhouetteStudent", silhouette);
		Player.Set(walker, "shortcutTargetPosition", new Vector3(-4, 1, 0));
		Player.Set(walker, "shortcutTargetScale", 0.5f);
		var phone = student.AddComponent<SWHPhone>();
		Player.Set(phone, "phoneArm", phoneArm);
		Player.Set(phone, "phoneTextures", new[] { new Texture2D(300, 600) { name = "Phone" } });
		Player.Set(phone, "confirmMessages", new[] { "Are you sure?" });

		// All three headphone buttons sit on one spot, the Headphones point Walk taps, one for
		// each state in which taking them off counts.
		foreach (var state in new[] { SWHPlayerStates.ApproachingAlley, SWHPlayerStates.ApproachingCrossing, SWHPlayerStates.FollowedByRandomMugger })
			Button("Headphones", new Vector3(6.9f, 3f, 0), state, true);
		Button("Phone", new Vector3(6.9f, -3f, 0), SWHPlayerStates.BeingRung, false);

		var shortcutMugger = Sprite(Player.Prefab("Shortcut Mugger"), 1f, 2f);
		Trigger(shortcutMugger, 1f, 2f);
		shortcutMugger.AddComponent<Rigidbody2D>().isKinematic = true;
		var lurker = shortcutMugger.AddComponent<SWHShortcutMugger>();
		Player.Set(lurker, "silhouetteRenderer", new[] { shortcutMugger.GetComponent<SpriteRenderer>() });
		Player.Set(lurker, "targetPosition", new Vector3(-4, 1, 0));
		Player.Set(lurker, "targetScale", 0.5f);

		var manager = new GameObject("SWHManager").AddComponent<SWHManager>();
		Player.Set(manager, "studentScript", walker);
		Player.Set(manager, "muggerGO", Mugger());
		Player.Set(manager, "shortcutMuggerGO", shortcutMugger);
		// Plain tiles are just sprites. Hazard, shortcut, crossing and house tiles are objects
		// with scripts.
		Player.Set(manager, "normalTiles", new[] { UnityEngine.Player.BlankSprite("Pavement", 400, 400), UnityEngine.Player.BlankSprite("Pavement Drain", 400, 400) });
		Player.Set(manager, "muggerTiles", new[] { AlleyTile(), Tile("Phone Box", SWHHazards.PhoneCall) });
		Player.Set(manager, "shortcutTiles", new[] { ShortcutTile() });
		Player.Set(manager, "crossingTiles", Crossing());
		Player.Set(manager, "studentHouseTiles", new[] { HouseTile() });
		Player.Set(manager, "widthOfTile", Width);
		// Five tiles per chunk; chunks comes from the caller. autoFinish is turned on.
		Player.Set(manager, "noOfTiles", 5);
		Player.Set(manager, "noOfChunks", chunks);
		Player.Set(manager, "tilesInCrossing", 3);
		Player.Set(manager, "autoFinish", true);
		return manager;
	}

	static SWHManager Game { get { return SWHManager.Instance; } }

	/// <summary>
	/// A fixed seed fixes the random choices, so each seed gives the same walk every run. The tests
	/// pick seeds that bring the hazard they need.
	/// </summary>
	static void Play(int chunks, int seed)
	{
		Host.Start();
		Random.seed = seed;
		// The end-of-round scene only has to load, so its builder is empty.
		Player.RegisterScene("SafetyTips", () => { });
		Host.FreePlay(Games.Social[1], () => Build(chunks));
		Player.Step();
	}

	/// <summary>
	/// Must match the positions given to Button in Build, or taps would miss.
	/// </summary>
	static readonly Vector3 Headphones = new Vector3(6.9f, 3f, 0), Phone = new Vector3(6.9f, -3f, 0);

	/// <summary>
	/// A frame of the walk as a player plays it: taps the phone when it rings, the headphones when they flash (if the
	/// player takes them off) and the gate of a shortcut in view, shut or not. The skin's animator plays the headphones coming off.
	/// </summary>
	static void Walk(bool takeOffHeadphones, bool answerPhone = true, bool shutGate = true)
	{
		// Forces the skin's animator: once RemovingHeadphones is set it jumps to
		// FinishedRemovingHeadphones, otherwise it stays on Walking. This takes the place of the
		// clip finishing.
		var skin = Object.FindObjectOfType<SWHStudent>().transform.Find("Custom Student/Skin").GetComponent<Animator>();
		Player.SetAnimatorState(skin, skin.GetBool("RemovingHeadphones") ? "FinishedRemovingHeadphones" : "Walking");
		var states = Game.CurrentPlayerState;
		// Only a shortcut gate currently on screen is tapped.
		var gate = Object.FindObjectsOfType<SWHShortcut>().FirstOrDefault(g => g.renderer.isVisible);
		// One action per frame, in priority order: phone, headphones, gate, otherwise a plain
		// step.
		if (answerPhone && states.Contains(SWHPlayerStates.BeingRung)) Player.TapWorld(Phone);
		else if (takeOffHeadphones && new[] { SWHPlayerStates.ApproachingAlley, SWHPlayerStates.ApproachingCrossing, SWHPlayerStates.FollowedByRandomMugger }.Any(states.Contains)) Player.TapWorld(Headphones);
		else if (shutGate && gate != null) Player.TapWorld(gate.transform.position);
		else Player.Step();
	}

	/// <summary>Plays the walk until the game moves on (or a minute passes).</summary>
	static void WalkHome(bool takeOffHeadphones, bool answerPhone = true, bool shutGate = true)
	{
		// Capped at 60 × 60 = 3600 frames, and stops as soon as the level changes.
		for (int i = 0; i < 60 * 60 && Application.loadedLevelName == "ShortWalkHome"; i++) Walk(takeOffHeadphones, answerPhone, shutGate);
	}

	[Fact]
	public void HeadphonesOffPhoneDeclinedAndGateShutReachesHomeWithThosePoints()
	{
		Play(2, 1);
		WalkHome(true);

		// Two chunks with seed 1 get the student home, so the round moves on to SafetyTips.
		Assert.Equal("SafetyTips", Application.loadedLevelName);
		Assert.Contains("Student reached their house.", Player.Log);
		// 10 for the gate, 10 for the phone, 10 for each of three times the headphones came off, 10 for reaching home
		Assert.Equal("You got a score of 60\nYou got 5 Grad Caps", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void WithHeadphonesOnAtACrossingTheCarKillsTheStudent()
	{
		Play(1, 1);
		// Each check of the condition plays one frame with the headphones left on, until the game
		// ends.
		Assert.True(Player.RunUntil(() => { Walk(false); return MiniGame.CurrentState == MiniGame.State.end; }, 30f));

		// Death leaves Dead as the only state.
		Assert.Equal(new[] { SWHPlayerStates.Dead }, Game.CurrentPlayerState);
		Assert.Contains("Player hit by car", Player.Log);
		// Walking on lets the round finish so its zero score can be checked.
		WalkHome(false);
		Assert.Equal("You got a score of 0\nYou got 0 Grad Caps", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Theory]
	[InlineData(4, "phone", SWHPlayerStates.BeingRung)]
	[InlineData(3, "gate", SWHPlayerStates.FailedShortcut)]
	[InlineData(1, "headphones", SWHPlayerStates.FailedAlley)]
	public void LeftAloneTheRingingPhoneTheOpenShortcutOrTheAlleyBringAMugger(int seed, string ignored, SWHPlayerStates lastState)
	{
		Play(2, seed);
		var before = SWHPlayerStates.Normal;
		Assert.True(Player.RunUntil(() =>
		{
			// Records the last state other than Dead, i.e. the hazard that led to the death.
			if (Game.CurrentPlayerState.Count > 0 && Game.CurrentPlayerState[0] != SWHPlayerStates.Dead) before = Game.CurrentPlayerState[0];
			// Only the action named by ignored is skipped; the other two are still taken.
			Walk(ignored != "headphones", ignored != "phone", ignored != "gate");
			return MiniGame.CurrentState == MiniGame.State.end;
		}, 30f));

		Assert.Equal(lastState, before);
		Assert.Contains(SWHPlayerStates.Dead, Game.CurrentPlayerState);
		// After the death the level no longer scrolls.
		Assert.False(Game.ScrollLevel);
	}
}
