// Party door: people walk from the street to the door; touching a thug sends him back, a friend should be let in.
using System.Linq;
using UnityEngine;
using Xunit;

public class PartyDoorTests
{
	/// <summary>
	/// Builds a named child under the parent with a SpriteRenderer. It starts inactive unless asked
	/// otherwise, so Guest's weapons, hat, tick and cross all begin hidden.
	/// </summary>
	private static GameObject Child(GameObject parent, string name, bool active = false)
	{
		var child = Player.Prefab(name);
		child.AddComponent<SpriteRenderer>();
		child.transform.parent = parent.transform;
		child.SetActive(active);
		return child;
	}

	/// <summary>
	/// Builds a person prefab on the "Person" layer with a kinematic body, a collider and an
	/// animator. The Knife and Bat children are what Armed looks for, so whichever one is made
	/// visible is what Play checks against isFriend.
	/// </summary>
	private static GameObject Guest(string name)
	{
		var prefab = Player.Prefab(name);
		prefab.layer = LayerMask.NameToLayer("Person");
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<Animator>();
		prefab.AddComponent<BoxCollider2D>();
		prefab.AddComponent<Rigidbody2D>().isKinematic = true;
		var person = prefab.AddComponent<Person>();
		Player.Set(person, "weapons", new[] { Child(prefab, "Knife"), Child(prefab, "Bat") });
		Player.Set(person, "accessories", new[] { Child(prefab, "PartyHat") });
		person.correctSprite = Child(prefab, "Tick");
		person.incorrectSprite = Child(prefab, "Cross");
		return prefab;
	}

	/// <summary>
	/// Builds a trigger box on the line y = 0 at the given x. BuildParty places the street at -7,
	/// the door at 7 and the inside at 9, so people walk from left to right.
	/// </summary>
	private static GameObject Trigger(string name, float x)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, 0f, 0f);
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		return go;
	}

	/// <summary>The street (the spawner), the door (a Target leading inside), the inside (the PersonKiller), two fingers and the lights.</summary>
	internal static void BuildParty()
	{
		Host.MiniGameBasics();
		var street = Trigger("PersonSpawner", -7f);
		var inside = Trigger("Inside", 9f);
		inside.AddComponent<PersonKiller>();
		// The door's nextTarget is the inside trigger, so a person who gets past the door goes on
		// to the object holding the PersonKiller.
		var door = Trigger("Door", 7f).AddComponent<Target>();
		door.nextTarget = inside.transform;
		var spawner = street.AddComponent<PersonSpawner>();
		// Both prefabs are built the same way by Guest and differ only in name.
		Player.Set(spawner, "people", new[] { Guest("Guest"), Guest("Killer") });
		Player.Set(spawner, "target", door.transform);
		// The minimum and maximum are equal, so every wait between spawns is exactly 4 seconds.
		spawner.minSpawnInterval = 4f;
		spawner.maxSpawnInterval = 4f;

		// Two fingers start at (-100, -100), away from the street, the door and every person. Each
		// has a 0.2 by 0.2 trigger box on the "TouchObject" layer.
		var fingers = new TouchObject[2];
		for (int i = 0; i < fingers.Length; i++)
		{
			var finger = new GameObject("Finger" + i);
			finger.layer = LayerMask.NameToLayer("TouchObject");
			finger.transform.position = new Vector3(-100f, -100f, 0f);
			var box = finger.AddComponent<BoxCollider2D>();
			box.isTrigger = true;
			box.size = new Vector2(0.2f, 0.2f);
			fingers[i] = finger.AddComponent<TouchObject>();
			fingers[i].target = street.transform;
		}

		var party = new GameObject("PartyPeople").AddComponent<PartyPeople>();
		Player.Set(party, "touchPositions", fingers);
		Player.Set(party, "lossLimit", 5);
		Player.Set(party, "friendRejected", Player.Prefab("FriendRejected"));
		Player.Set(party, "thugRejected", Player.Prefab("ThugRejected"));
		Player.Set(party, "friendEntered", Player.Prefab("FriendEntered"));
		Player.Set(party, "thugEntered", Player.Prefab("ThugEntered"));
		Player.Set(party, "minigameAudio", new[] { Opening.Music("PartyMusic") });
		party.BlackScreen = Opening.Art("Black");

		new GameObject("Lights", typeof(SpriteRenderer)).AddComponent<PartyLights>();
		new GameObject("Score board").AddComponent<UI>();
		new GameObject("Corner").AddComponent<PlaceInCorner>();
	}

	/// <summary>
	/// Starts the host and registers an empty SafetyTips scene, because Play treats loading
	/// SafetyTips as the end of the game. It then opens the party in free play with a 20 second
	/// length and waits up to 5 seconds for GameStarted.
	/// </summary>
	private static PartyPeople Party(float length = 20f)
	{
		Host.Start();
		Player.RegisterScene("SafetyTips", () => { });
		Host.FreePlay(Games.Make("Party Door", "PartyDoor", length, 0, 2, 4, 6, 8, 10), BuildParty);
		var party = Object.FindObjectOfType<PartyPeople>();
		Assert.True(Player.RunUntil(() => party.GameStarted, 5f));
		return party;
	}

	/// <summary>
	/// GetComponentsInChildren skips inactive objects by default, so only a weapon that is actually
	/// shown counts as armed.
	/// </summary>
	private static bool Armed(Person p) { return p.GetComponentsInChildren<SpriteRenderer>().Any(r => r.name == "Knife" || r.name == "Bat"); }

	/// <summary>Plays the door to the end, touching each person half-way if the bouncer's rule says so; gives the guests seen and the last end text.</summary>
	private static (int friends, int thugs, string endText) Play(System.Func<Person, bool> touch)
	{
		// The set makes sure each person is counted and handed to the touch rule only once. A
		// person is taken once they pass x = -1, just short of the midpoint between the street at
		// -7 and the door at 7.
		var seen = new System.Collections.Generic.HashSet<Person>();
		int friends = 0, thugs = 0;
		string endText = null;
		Assert.True(Player.RunUntil(() =>
		{
			var next = Object.FindObjectsOfType<Person>().FirstOrDefault(p => !seen.Contains(p) && p.transform.position.x > -1f);
			if (next != null)
			{
				seen.Add(next);
				// Friends must carry no visible weapon and thugs must carry one.
				Assert.Equal(!next.isFriend(), Armed(next));
				if (next.isFriend()) friends++; else thugs++;
				if (touch(next)) Player.TapWorld(next.transform.position);
			}
			// While the game is in its end state this keeps overwriting endText, so after the loop
			// it holds the last label drawn.
			if (MiniGame.CurrentState == MiniGame.State.end) endText = Player.Drawn.Last(d => d.Kind == "Label").Text;
			return Application.loadedLevelName == "SafetyTips";
		}, 60f));
		// Both kinds must have been seen, otherwise the score checks would not cover both cases.
		Assert.True(friends > 0 && thugs > 0);
		return (friends, thugs, endText);
	}

	[Fact]
	public void SendingThugsBackAndLettingFriendsInScoresEveryGuestAndEndsWithFiveStarsAndCaps()
	{
		var party = Party();

		// Touching only thugs treats every guest correctly. The score then equals the number of
		// guests, and the end text reports 100 percent and 5 stars.
		var (friends, thugs, endText) = Play(p => !p.isFriend());

		Assert.Equal(friends + thugs, party.Score);
		Assert.Equal("You got 5 stars, Congracias Perfecto! You scored 100 percent!", endText);
		Assert.Equal("You got a score of 5\nYou got 2 Grad Caps", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void SendingFriendsBackAndLettingThugsInCostsEveryGuest()
	{
		var party = Party();

		// The reverse rule gets every guest wrong, so each one lowers the score by one and the
		// result is 0 stars.
		var (friends, thugs, endText) = Play(p => p.isFriend());

		Assert.Equal(-(friends + thugs), party.Score);
		Assert.Equal("You got 0 stars, Why did you even bother... You scored 0 percent!", endText);
		Assert.Equal("You got a score of -5\nYou got 0 Grad Caps", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ATouchedFriendIsUnhappyForTwoSecondsThenWalksBack()
	{
		Party();
		Assert.True(Player.RunUntil(() => Object.FindObjectsOfType<Person>().Any(p => p.isFriend() && p.transform.position.x > -1f), 20f));
		var friend = Object.FindObjectsOfType<Person>().First(p => p.isFriend());
		var animator = friend.GetComponent<Animator>();

		// The tap lands on the friend's current position. One second later the friend has not
		// moved, is "Unhappy", shows the cross and has no visible weapon.
		Player.TapWorld(friend.transform.position);
		Vector3 stopped = friend.transform.position;
		Player.RunFor(1f);
		Assert.True(animator.GetBool("Unhappy"));
		Assert.Equal(stopped, friend.transform.position);
		Assert.True(GameObject.Find("Cross").activeSelf);
		Assert.False(Armed(friend));

		// At 2.5 seconds after the tap, past the two unhappy seconds, the flag is cleared and x
		// has dropped below the stopping point. That means the friend is walking back toward the
		// street at -7.
		Player.RunFor(1.5f);
		Assert.False(animator.GetBool("Unhappy"));
		Assert.True(friend.transform.position.x < stopped.x);
		Assert.Empty(Player.Errors);
	}
}
