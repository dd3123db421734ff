/*
 * Tests for several smaller game parts: junctions that steer shop walkers, a sprite set that plays
 * frames by name, a timed spawner, a study student dressed from the saved outfit, and menu
 * floaters. Each test follows the same pattern. It starts the host, registers a scene builder,
 * loads that scene and lets frames pass. It then checks positions, directions, sprite names or
 * counts of spawned clones. A test that needs saved data writes it before loading the scene, so
 * the scene's objects can read it when they start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RemainingPartsTests
{
	/// <summary>
	/// A junction is a 0.5 by 0.5 trigger, and the four flags say which exits it offers. A walker
	/// whose box overlaps it can turn there.
	/// </summary>
	private static TurnNode Junction(Vector3 position, bool up, bool down, bool left, bool right)
	{
		var node = new GameObject("Junction", typeof(BoxCollider2D)).AddComponent<TurnNode>();
		node.transform.position = position;
		node.GetComponent<BoxCollider2D>().isTrigger = true;
		node.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		Player.Set(node, "up", up); Player.Set(node, "down", down); Player.Set(node, "left", left); Player.Set(node, "right", right);
		return node;
	}

	/// <summary>
	/// Gives a walker of type T a kinematic body and a 0.5 box at the given position, so it can
	/// meet the junction triggers while moving.
	/// </summary>
	private static T Walker<T>(Vector3 position) where T : MonoBehaviour
	{
		var go = new GameObject(typeof(T).Name, typeof(BoxCollider2D), typeof(Rigidbody2D));
		go.GetComponent<Rigidbody2D>().isKinematic = true;
		go.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	[Fact]
	public void AtAJunctionThePlayerTurnsAsSwipedAndAFleeingThiefTurnsDown()
	{
		Host.Start();
		ShopPlayer player = null;
		Theif thief = null;
		Player.RegisterScene("Shop", () =>
		{
			Opening.MainCamera();
			// The upper junction at (3, 0) is open up, left and right. The lower one at (3, -4) is
			// open down, left and right, but not up.
			Junction(new Vector3(3, 0, 0), true, false, true, true);
			Junction(new Vector3(3, -4, 0), false, true, true, true);
			player = Walker<ShopPlayer>(new Vector3(0, 0, 0));
			thief = Walker<Theif>(new Vector3(0, -4, 0));
			// Without this flag set, the thief would not be fleeing, and the test expects a
			// fleeing thief to take the downward exit.
			Player.Set(thief, "fleeing", true);
		});
		Player.LoadScene("Shop");
		Player.Step();
		// A swipe from screen y 200 to 600 at the same x is stored as the turn (0, 1). The player
		// only applies it on reaching the junction, so it is still heading right until then.
		Player.Swipe(new Vector2(640, 200), new Vector2(640, 600));
		Assert.Equal(new Vector2(0, 1), player.SwipeTurn);
		Assert.True(Player.RunUntil(() => player.Direction != Vector2.right, 3f));
		Assert.Equal(new Vector2(0, 1), player.Direction);
		// The turn happens at the junction, so x must equal 3 to two decimal places.
		Assert.Equal(3f, player.transform.position.x, 2);
		Assert.True(Player.RunUntil(() => thief.Direction != Vector2.right, 3f));
		Assert.Equal(new Vector2(0, -1), thief.Direction);
	}

	[Fact]
	public void ABlockedPlayerTurnsLeftFirst()
	{
		Host.Start();
		ShopPlayer player = null;
		Player.RegisterScene("Shop", () =>
		{
			Opening.MainCamera();
			// The junction at (2, 0) has right closed and up, down and left open. Heading right,
			// the left-hand side is (0, 1), and with no swipe that is the turn the test expects,
			// rather than down.
			Junction(new Vector3(2, 0, 0), true, true, true, false);
			player = Walker<ShopPlayer>(new Vector3(0, 0, 0));
		});
		Player.LoadScene("Shop");
		Player.Step();
		Assert.True(Player.RunUntil(() => player.Direction != Vector2.right, 3f));
		Assert.Equal(new Vector2(0, 1), player.Direction);
	}

	[Fact]
	public void ASpriteSetSwitchesByNameAndPlaysItsFrames()
	{
		Host.Start();
		SimpleSpriteSet set = null;
		Player.RegisterScene("Sprites", () =>
		{
			set = new GameObject("Animated", typeof(SpriteRenderer)).AddComponent<SimpleSpriteSet>();
			// Makes a set named name whose frames are blank sprites named name0, name1 and so on.
			// "idle" gets one frame and "walk" gets two.
			SpriteSet Make(string name, int frames)
			{
				var s = new SpriteSet();
				Player.Set(s, "setName", name);
				Player.Set(s, "sprites", Enumerable.Range(0, frames).Select(i => Player.BlankSprite(name + i)).ToArray());
				return s;
			}
			Player.Set(set, "animSets", new[] { Make("idle", 1), Make("walk", 2) });
		});
		Player.LoadScene("Sprites");
		Player.Step();
		// Switching sets shows the set's first frame at once. Within 0.55 seconds it has moved on
		// to the second frame.
		set.ChangeSet("walk");
		Assert.Equal("walk0", set.GetComponent<SpriteRenderer>().sprite.name);
		Player.RunFor(0.55f);
		Assert.Equal("walk1", set.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void ASpawnerSpawnsOnItsTimerDuringAGame()
	{
		Host.Start();
		Player.RegisterScene("Spawning", () =>
		{
			var prefab = Player.Prefab("Crate");
			var spawner = new GameObject("Spawner").AddComponent<Spawner>();
			Player.Set(spawner, "prefab", prefab);
			var control = new GameObject("SpawnControl").AddComponent<TimedSpawnControl>();
			Player.Set(control, "timeBetweenSpawns", 1f);
			Player.Set(control, "minimumTime", 1f);
			Player.Set(control, "maximumTime", 1f);
			Player.Set(control, "spawners", new System.Collections.Generic.List<Spawner> { spawner });
		});
		Player.LoadScene("Spawning");
		// No mini-game runs in this scene, so the state is set to game by hand for the spawner to
		// work.
		MiniGame.CurrentState = MiniGame.State.game;
		// With 1 second between spawns there is no crate at 0.9 seconds. By 3.1 seconds there are
		// three, from the spawns at 1, 2 and 3 seconds.
		Player.RunFor(0.9f);
		Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Crate(Clone)");
		Player.RunFor(2.2f);
		Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Crate(Clone)"));
		// With a 50% spread each wait stays between half and one and a half of the base time
		var control = Object.FindObjectOfType<TimedSpawnControl>();
		Player.Set(control, "useSpread", true);
		Player.Set(control, "percentSpread", 50f);
		// The limits are widened to 0.1 and 10 so they cannot clip the 0.5 to 1.5 second range.
		// The assert allows 0.05 extra on each side for frame steps.
		Player.Set(control, "minimumTime", 0.1f);
		Player.Set(control, "maximumTime", 10f);
		// n starts at the three crates already spawned and rises by one each round, so each round
		// waits for exactly one new crate.
		for (int i = 0, n = 3; i < 20; i++, n++)
		{
			float from = Time.time;
			Assert.True(Player.RunUntil(() => Object.FindObjectsOfType<Transform>().Count(t => t.name == "Crate(Clone)") > n, 2f));
			Assert.InRange(Time.time - from, 0.45f, 1.55f);
		}
	}

	[Fact]
	public void TheStudyStudentWearsTheSavedOutfit()
	{
		Host.Start();
		// The outfit is saved before the Study scene loads, so the student can read it when it
		// starts.
		var saved = new CustomisationCollection();
		saved.Load();
		saved.CurrentValues.NameOfSkinItem = "SkinGlasses_0";
		saved.CurrentValues.NameOfHeadItem = "Hair 3_0";
		saved.CurrentValues.NameOfTopItem = "Hoodie (Long)_0";
		saved.CurrentValues.NameOfBottomItem = "Jeans Pants_0";
		saved.CurrentValues.ColorOfTopItem = Color.red;
		saved.CurrentValues.ColorOfSkinItem = new Color(0.8f, 0.6f, 0.5f, 1f);
		saved.Save();
		SpriteRenderer[] parts = null;
		Player.RegisterScene("Study", () =>
		{
			parts = new[] { "Head", "Body", "Top", "Bottom" }.Select(n => new GameObject(n).AddComponent<SpriteRenderer>()).ToArray();
			var student = new GameObject("Student", typeof(SpriteRenderer), typeof(Animator)).AddComponent<StudyGameStudent>();
			Player.Set(student, "bodyRenderers", parts);
		});
		Player.LoadScene("Study");
		Player.Step();
		// The renderers are in the order Head, Body, Top, Bottom. Each expected sprite name is the
		// saved item name without "_0", except the skin item, which shows as "BodyGlassesNoEyes"
		// on the body.
		Assert.Equal(new[] { "Hair 3", "BodyGlassesNoEyes", "Hoodie (Long)", "Jeans Pants" }, parts.Select(p => p.sprite.name));
		// The top colour goes to the Top renderer at index 2, and the skin colour goes to the Body
		// renderer at index 1.
		Assert.Equal(Color.red, parts[2].color);
		Assert.Equal(new Color(0.8f, 0.6f, 0.5f, 1f), parts[1].color);
	}

	[Fact]
	public void MenuFloatersDriftDownFromTheSpawnPoints()
	{
		Host.Start();
		MenuFloater[] floaters = null;
		Player.RegisterScene("Menu", () =>
		{
			// There are two floaters and two spawn points at x 0 and x 4, both at y 10.
			floaters = Enumerable.Range(0, 2).Select(i => new GameObject("Floater" + i).AddComponent<MenuFloater>()).ToArray();
			var points = Enumerable.Range(0, 2).Select(i => new GameObject("Spawn" + i).transform).ToArray();
			points[0].position = new Vector3(0, 10, 0);
			points[1].position = new Vector3(4, 10, 0);
			var spawner = new GameObject("Spawner").AddComponent<FloaterSpawner>();
			Player.Set(spawner, "spawners", points);
		});
		Player.LoadScene("Menu");
		Player.RunFor(1f);
		// After 1 second exactly one floater is active, at x 0 and about y 4.1, which is 5.9 below
		// its spawn point.
		var first = floaters.Single(f => f.IsActive);
		Assert.Equal(0f, first.transform.position.x);
		Assert.Equal(4.1f, first.transform.position.y, 2);
		Player.RunFor(1.5f);
		// By 2.5 seconds both floaters are active, one from each spawn point, and both have
		// dropped below y 10.
		Assert.Equal(new[] { 0f, 4f }, floaters.Select(f => f.transform.position.x).OrderBy(x => x));
		Assert.True(floaters.All(f => f.IsActive && f.transform.position.y < 10f));
	}
}
