/*
 * Builds the Lock-up hallway by hand and plays it with touch input to check each chore. BuildScene
 * creates one object per objective plus the front door, key, hints and timers. It stores the six
 * objectives in the static objectives field and hands them to Lockup along with how many to use.
 * Play starts the host and runs that builder through free play. Drag and Lift turn world points
 * into screen touches, and Found reports an objective as found once its hint has faded below full
 * alpha.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LockupTests
{
	/// <summary>
	/// The hallway: the alarm, the letters on the mat, a window, the gate, the bin and a bag of rubbish
	/// (each with its target), the front door, the key, and six hints along the top.
	/// </summary>
	private static void BuildScene(int numberOfObjectives)
	{
		Host.MiniGameBasics();

		var flare = Item("Flare", 0, 0);
		var alarmFlare = flare.AddComponent<AlarmFlare>();
		alarmFlare.alarmSetColor = Color.green;
		alarmFlare.alarmUnsetColor = Color.red;
		var alarm = Item("Alarm", -6, 3).AddComponent<Alarm>();
		// The flare is a child of the alarm, so it moves with it.
		flare.transform.parent = alarm.transform;
		Player.Set(alarm, "alarmSet", Player.Clip("AlarmSet", 1f));

		var door = new GameObject("FrontDoor").AddComponent<FrontDoor>();
		var closedDoor = new GameObject("ClosedDoor");
		// The closed door starts inactive, and the key test expects it to be active once the door
		// shuts.
		closedDoor.SetActive(false);
		Player.Set(door, "closedDoor", closedDoor);
		Player.Set(door, "openDoor", new GameObject("OpenDoor"));
		Player.Set(door, "alarm", alarmFlare);

		var letters = Item("Letters", -2, -3).AddComponent<Letters>();
		Player.Set(letters, "frontDoor", door);
		Player.Set(letters, "lettersOpen", new GameObject("LettersOpen"));
		Player.Set(letters, "lettersClosed", new GameObject("LettersClosed"));

		var window = Item("Window", 2, 1).AddComponent<Window>();
		// The window is placed at y 1. The first test expects the game to raise it above y 1.5.
		// The slide test drags it down 1.5 from there and expects it to settle back at y 1.
		window.GetComponent<BoxCollider2D>().size = new Vector2(2, 4);
		Player.Set(window, "maxOpenPositionY", 1.5f);
		Player.Set(window, "slideSpeed", 30f);

		var gate = Item("Gate", 6, -3).AddComponent<Gate>();
		gate.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
		// The gate test swipes it 1.5 world units to the right over three frames.
		Player.Set(gate, "swipeVector", new Vector2(30, 0));
		Player.Set(gate, "open", new GameObject("GateOpen"));
		var gateClosed = new GameObject("GateClosed");
		// The closed gate starts hidden, and the swipe test expects it to be active afterwards.
		gateClosed.SetActive(false);
		Player.Set(gate, "closed", gateClosed);

		var bin = Item("Bin", -6, -3).AddComponent<Bin>();
		Player.Set(bin, "finishedSprite", Player.BlankSprite("BinOut"));
		Player.Set(bin, "ghost", new GameObject("BinGhost").AddComponent<ItemGhost>());
		// The bin's target, the kerb at (-6, 0), is three units above the bin. The rubbish's
		// target is at (-3, 1).
		Player.Set(bin, "target", new GameObject("Kerb") { transform = { position = new Vector3(-6, 0, 0) } }.transform);

		var rubbish = Item("Rubbish", 0, -1).AddComponent<Rubbish>();
		Player.Set(rubbish, "ghost", new GameObject("RubbishGhost").AddComponent<ItemGhost>());
		Player.Set(rubbish, "target", new GameObject("BinLid") { transform = { position = new Vector3(-3, 1, 0) } }.transform);

		var key = Item("Key", 4, 3).AddComponent<Key>();
		Player.Set(key, "door", door);
		var press = new GameObject("KeyPressed");
		// The pressed key starts inactive; a stationary touch on the key is expected to show it.
		press.SetActive(false);
		Player.Set(key, "press", press);
		Player.Set(key, "unPress", new GameObject("KeyUp"));

		// Six hints sit in a row at y 4.4, 1.2 apart starting from x -7.5, so the last one is at
		// -1.5. They get no collider.
		var hints = Enumerable.Range(0, 6).Select(i => Item("Hint" + i, -7.5f + i * 1.2f, 4.4f, false).AddComponent<Hint>()).ToArray();
		new GameObject("TimerBar").AddComponent<TimerBar>();
		new GameObject("LockupTimer").AddComponent<LockupTimer>();

		var game = new GameObject("Lockup").AddComponent<Lockup>();
		// The static field keeps the six objectives so the last test can count them after the game
		// has made its choice.
		objectives = new GameObjective[] { alarm, letters, window, gate, bin, rubbish };
		Player.Set(game, "allPosibleObjectives", objectives.ToList());
		Player.Set(game, "numberOfObjectives", numberOfObjectives);
		Player.Set(game, "hints", hints);
		Player.Set(game, "door", door);
		Player.Set(game, "GuiSkin", new GUISkin { name = "LockupSkin" });
		Player.Set(game, "minigameAudio", new BackgroundMusic[0]);
		Player.Set(game, "autoFinish", true);
	}

	/// <summary>
	/// Written by every BuildScene call, so it holds the objectives of the most recent scene.
	/// </summary>
	private static GameObjective[] objectives;

	private static GameObject Item(string name, float x, float y, bool collider = true)
	{
		var go = new GameObject(name);
		go.AddComponent<SpriteRenderer>().sprite = Player.BlankSprite(name);
		if (collider) go.AddComponent<BoxCollider2D>();
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	private static void Play(int numberOfObjectives = 6)
	{
		Host.Start();
		Host.FreePlay(Games.Maintenance[0], () => BuildScene(numberOfObjectives));
		Player.RunFor(0.5f);
	}

	/// <summary>
	/// Returns one active object of type T, or null if there is none.
	/// </summary>
	private static T Find<T>() where T : Component { return Object.FindObjectOfType<T>(); }
	/// <summary>
	/// Touch positions are in screen pixels, so world points are converted through the main camera.
	/// </summary>
	private static Vector2 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }
	private static bool Found(GameObjective o) { return o.hint.GetComponent<SpriteRenderer>().color.a < 1f; }

	/// <summary>A finger put down on one world point and moved to another, then held there (not lifted).</summary>
	private static void Drag(Vector3 from, Vector3 to, int frames)
	{
		// Each moved touch carries the step from the previous touch as deltaPosition. For a
		// 1.5-unit drag over 6 frames, each step is 0.25 world units, converted to pixels.
		Player.SetTouches(new Touch { position = Screen(from), phase = TouchPhase.Began });
		Player.Step();
		Vector2 last = Screen(from);
		for (int i = 1; i <= frames; i++)
		{
			Vector2 p = Screen(Vector3.Lerp(from, to, i / (float)frames));
			Player.SetTouches(new Touch { position = p, deltaPosition = p - last, phase = TouchPhase.Moved });
			last = p;
			Player.Step();
		}
	}

	private static void Lift(Vector3 at)
	{
		Player.SetTouches(new Touch { position = Screen(at), phase = TouchPhase.Ended });
		Player.Step();
		// Clearing the touches after the Ended frame leaves no finger down for the next action.
		Player.SetTouches();
		Player.Step();
	}

	[Fact]
	public void TheGameShowsAHintForEachObjectiveItPicks()
	{
		Play(6);
		var hints = Object.FindObjectsOfType<Hint>();
		Assert.Equal(new[] { "Alarm", "Bin", "Gate", "Letters", "Rubbish", "Window" },
			hints.Select(h => h.GetComponent<SpriteRenderer>().sprite.name).OrderBy(n => n));
		Assert.All(Object.FindObjectsOfType<GameObjective>(), o => Assert.False(o.Complete));
		// The window was placed at y 1, so the game has raised it past 1.5 before play begins.
		Assert.True(Find<Window>().transform.position.y > 1.5f);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TappingTheAlarmSetsItAndTappingTheLettersTakesThemIn()
	{
		Play();
		Player.TapWorld(Find<Alarm>().transform.position);
		var sound = GameObject.Find("One shot audio").GetComponent<AudioSource>();
		// "One shot audio" is the name Unity gives the object that AudioSource.PlayClipAtPoint
		// creates. The test expects the alarm clip to be playing there at volume 50.
		Assert.True(sound.isPlaying && sound.clip.name == "AlarmSet" && sound.volume == 50);
		Player.TapWorld(Find<Letters>().transform.position);

		Assert.True(Find<Alarm>().Complete && Found(Find<Alarm>()));
		Assert.Equal(Color.green.g, Find<AlarmFlare>().currentColor.g);
		Assert.True(Find<Letters>().Complete && Found(Find<Letters>()));
		// Taking the letters in deactivates the open-letters object.
		Assert.False(((GameObject)Player.Get(Find<Letters>(), "lettersOpen")).activeSelf);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void SlidingTheWindowDownShutsItAndSwipingTheGateShutsIt()
	{
		Play();
		var window = Find<Window>();
		Vector3 top = window.transform.position;
		Drag(top, top + Vector3.down * 1.5f, 6);
		Lift(top + Vector3.down * 1.5f);
		Assert.True(window.Complete && Found(window));
		Assert.Equal(1f, window.transform.position.y, 3);

		var gate = Find<Gate>();
		Drag(gate.transform.position, gate.transform.position + Vector3.right * 1.5f, 3);
		Lift(gate.transform.position);
		Assert.True(gate.Complete && Found(gate));
		Assert.True(GameObject.Find("GateClosed").activeSelf);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void DraggingTheBinOntoItsTargetFinishesItWhileTheGhostShowsWhere()
	{
		Play();
		var bin = Find<Bin>();
		var ghost = GameObject.Find("BinGhost").GetComponent<SpriteRenderer>();
		// A drag halfway, from y -3 to -1.5, already shows the ghost with the bin's sprite at the
		// kerb, but the bin is not yet complete.
		Drag(new Vector3(-6, -3, 0), new Vector3(-6, -1.5f, 0), 6);
		Assert.True(ghost.enabled);
		Assert.Equal("Bin", ghost.sprite.name);
		Assert.Equal(new Vector3(-6, 0, 0), ghost.transform.position);
		Assert.False(bin.Complete);
		// Released short of the kerb, the bin snaps back to its start at (-6, -3).
		Lift(new Vector3(-6, -1.5f, 0));
		Assert.Equal(new Vector3(-6, -3, 0), bin.transform.position);

		// Dragging all the way to the kerb over 12 frames and lifting there completes the bin. The
		// bin stays at the kerb with its finished sprite, and the ghost is hidden.
		Drag(new Vector3(-6, -3, 0), new Vector3(-6, 0, 0), 12);
		Lift(new Vector3(-6, 0, 0));
		Assert.True(bin.Complete && Found(bin));
		Assert.Equal(new Vector3(-6, 0, 0), bin.transform.position);
		Assert.Equal("BinOut", bin.GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(ghost.enabled);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void DraggingTheRubbishOntoItsTargetPutsItAway()
	{
		Play();
		var rubbish = Find<Rubbish>();
		Drag(new Vector3(0, -1, 0), new Vector3(-3, 1, 0), 12);
		Lift(new Vector3(-3, 1, 0));
		// Unlike the bin, the rubbish is not complete on release. The test gives it one more
		// second before expecting it to be done and deactivated.
		Assert.False(rubbish.Complete);
		Player.RunFor(1f);
		Assert.True(rubbish.Complete && Found(rubbish));
		Assert.False(rubbish.gameObject.activeSelf);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void PressingAndReleasingTheKeyClosesTheDoorAndEndsTheGame()
	{
		Play();
		Player.TapWorld(Find<Alarm>().transform.position);
		Player.TapWorld(Find<Letters>().transform.position);
		Vector2 key = Screen(Find<Key>().transform.position);
		// A stationary touch on the key shows the pressed key. The tap that follows releases it
		// and shuts the door.
		Player.SetTouches(new Touch { position = key, phase = TouchPhase.Stationary });
		Player.Step();
		Assert.True(GameObject.Find("KeyPressed").activeSelf);
		Player.Tap(key);

		Assert.Equal(MiniGame.State.end, MiniGame.CurrentState);
		Assert.True(Find<FrontDoor>().isClosed);
		Assert.True(GameObject.Find("ClosedDoor").activeSelf);
		Assert.True(Player.RunUntil(() => NoticeBoardMessageManager.Instance.EndGameMessage != null, 3f));
		// Only the alarm and letters were done before the key was used, and the expected score is
		// 2.
		Assert.Equal("You got a score of 2\nYou got 2 Grad Caps", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TimeRunningOutClosesTheDoorToo()
	{
		Play();
		// With no input for 30 s the timer runs out. The door is expected to be shut and the alarm
		// flare's alpha to be 0.
		Player.RunFor(30f);
		Assert.Equal(MiniGame.State.end, MiniGame.CurrentState);
		Assert.True(Find<FrontDoor>().isClosed);
		Assert.Equal(0f, Find<AlarmFlare>().currentColor.a);
	}

	[Fact]
	public void ObjectivesLeftOutAreDoneFromTheStart()
	{
		// When two objectives are asked for, only two stay incomplete and only two get a hint; the
		// other four count as done from the start.
		Play(2);
		Assert.Equal(2, objectives.Count(o => !o.Complete));
		Assert.Equal(2, objectives.Count(o => o.hint != null));
		Assert.Empty(Player.Errors);
	}
}
