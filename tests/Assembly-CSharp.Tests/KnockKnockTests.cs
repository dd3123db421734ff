/*
 * Drives the Knock Knock and Key mini-games through free play and checks what a player would see.
 * Each test starts the host and passes FreePlay a builder that sets up the scene: either a caller
 * with a greeting and a two-level question tree, or a 2x2 keyhole collider with a key that carries
 * KManager. It then runs half a second so the game can start, clicks buttons or presses the mouse,
 * and inspects the drawn GUI items, the mini-game state and the notice board's end-game message.
 * Random.seed is set inside the builder, so each seed fixes which caller turns up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class KnockKnockTests
{
	/// <summary>A visitor at the door who answers "Who is it?", then "Can I see your ID?".</summary>
	private static void BuildKnockKnock()
	{
		Host.MiniGameBasics();
		// The caller is made through Player.Prefab rather than as a plain scene object, and Branch
		// parents every dialogue branch under its transform.
		var caller = Player.Prefab("Caller").AddComponent<Caller>();
		var who = Branch(caller, "Who is it?", "The gas board, here to read the meter.", "Just a friend of your landlord.");
		var id = Branch(caller, "Can I see your ID?", "Here it is, with the board's phone number.", "I left it in the van.");
		// The ID question is a child of "Who is it?", and the root list holds only that first
		// question. This matches the first test, which expects "Who is it?" to be the only
		// question among the opening buttons.
		Player.Set(who, "childBranches", new List<DialogueBranch> { id });
		Player.Set(caller, "rootChoices", new List<DialogueBranch> { who });
		Player.Set(caller, "initialGreeting", "Hello, can I come in?");
		Player.Set(caller, "callerPortrait", Opening.Art("Visitor"));
		Player.Set(caller, "knockSkin", new GUISkin { name = "KnockSkin" });

		var game = new GameObject("KnockKnock").AddComponent<KnockKnock>();
		Player.Set(game, "callers", new List<Caller> { caller });
		Player.Set(game, "normalBG", Opening.Art("Hall"));
		Player.Set(game, "closedBG", Opening.Art("DoorClosed"));
		Player.Set(game, "letInBG", Opening.Art("DoorOpen"));
		Player.Set(game, "timerBackground", Opening.Art("Clock"));
		Player.Set(game, "timerHand", Opening.Art("ClockHand"));
		Player.Set(game, "minigameAudio", new BackgroundMusic[0]);
		// The tests that wait for the notice board's end-game message run with autoFinish on.
		Player.Set(game, "autoFinish", true);
	}

	private static DialogueBranch Branch(Caller caller, string question, string genuine, string fake)
	{
		var branch = new GameObject(question).AddComponent<DialogueBranch>();
		branch.transform.parent = caller.transform;
		Player.Set(branch, "question", question);
		Player.Set(branch, "legitimateResponse", genuine);
		Player.Set(branch, "illegitimateResponse", fake);
		return branch;
	}

	/// <summary>Free play with a seed: seed 3 brings a genuine caller, seed 2 a burglar.</summary>
	private static void PlayKnockKnock(int seed)
	{
		Host.Start();
		// The seed is set in the same callback as BuildKnockKnock, just before the scene is built.
		Host.FreePlay(Games.Maintenance[1], () => { Random.seed = seed; BuildKnockKnock(); });
		// Half a second lets the game get past its start-up before the tests read the greeting.
		Player.RunFor(0.5f);
	}

	/// <summary>
	/// Single fails the test unless exactly one item in Player.Drawn has the VisitorDialogue style,
	/// so every check also proves that only one line of speech is shown.
	/// </summary>
	private static string Said() { return Player.Drawn.Single(d => d.Style == "VisitorDialogue").Text; }
	private static string[] Verdict() { return Player.Drawn.Where(d => d.Style == "FinalMessage").Select(d => d.Text).ToArray(); }

	/// <summary>
	/// Two steps follow the click so that Drawn reflects the frame after the click has been
	/// handled.
	/// </summary>
	private static void Click(string button)
	{
		Player.Click(button);
		Player.Step();
		Player.Step();
	}

	[Fact]
	public void AskingQuestionsAndClosingTheDoorOnABurglarShowsTheVerdictAndEndsTheRound()
	{
		PlayKnockKnock(2);
		Assert.Equal("Hello, can I come in?", Said());
		Assert.Equal(new[] { "Who is it?", "Invite in", "Close door" }, Host.Buttons());
		Click("Who is it?");
		// With seed 2 the first answer is the fake one and the ID answer is the genuine one. The
		// answer shown is therefore chosen per question, not fixed for the whole caller.
		Assert.Equal("Just a friend of your landlord.", Said());
		Click("Can I see your ID?");
		Assert.Equal("Here it is, with the board's phone number.", Said());
		Click("Close door");

		// Closing the door ends the round at once, because the state is checked straight after the
		// click.
		Assert.Equal(MiniGame.State.end, MiniGame.CurrentState);
		Assert.Equal(new[] { "They seemed shady enough. You closed the door in their face, and rightly so." }, Verdict());
		Assert.Contains(Player.Drawn, d => d.Image == "DoorClosed");
		Assert.True(Player.RunUntil(() => NoticeBoardMessageManager.Instance.EndGameMessage != null, 3f));
		Assert.StartsWith("You got a score of 0", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Theory]
	[InlineData(3, "Invite in", "The person you invited in turned out to be genuine. Good instincts!")]
	[InlineData(3, "Close door", "You kept a genuine person out and now your landlord is furious! What have you done?!")]
	[InlineData(2, "Invite in", "You invited a burglar into your house! What have you done?!")]
	public void TheVerdictFitsTheCallerAndTheDecision(int seed, string decision, string verdict)
	{
		PlayKnockKnock(seed);
		Click("Who is it?");
		Click(decision);
		Assert.Equal(new[] { verdict }, Verdict());
	}

	[Fact]
	public void TimeRunningOutInvitesTheCallerInAndWarnsWhenNoQuestionWasAsked()
	{
		PlayKnockKnock(3);
		Player.RunFor(60f);
		Assert.Equal(MiniGame.State.end, MiniGame.CurrentState);
		// No button is clicked for 60 s, so the caller is let in. A genuine caller gives the good
		// verdict plus a second line warning that no question was asked.
		Assert.Equal(new[] { "The person you invited in turned out to be genuine. Good instincts!",
			"You should never make a decision without asking questions first!" }, Verdict());
	}

	/// <summary>The door's keyhole (a collider tagged "KeyholeBackground") and the key, with its trigger, where the test puts it.</summary>
	private static void BuildKeyhole(Vector3 keyAt)
	{
		Host.MiniGameBasics();
		// With the default 1x1 box scaled by 2, the keyhole covers x and y from -1 to 1. A key at
		// (0.5, -0.5) lies inside it and a key at (5, -3) lies outside.
		var keyhole = new GameObject("Keyhole", typeof(BoxCollider2D));
		keyhole.tag = "KeyholeBackground";
		keyhole.transform.localScale = new Vector3(2, 2, 1);
		var key = new GameObject("Key", typeof(SpriteRenderer));
		key.AddComponent<BoxCollider2D>().isTrigger = true;
		// Unity only reports trigger contacts when one side has a Rigidbody2D. Making it kinematic
		// keeps physics from moving the key.
		key.AddComponent<Rigidbody2D>().isKinematic = true;
		key.transform.position = keyAt;
		var game = key.AddComponent<KManager>();
		// (0, 0.5) is the exact spot where the first key test expects the key to come to rest.
		Player.Set(game, "keyholePosition", new Vector3(0, 0.5f, 0));
		Player.Set(game, "minigameAudio", new BackgroundMusic[0]);
		Player.Set(game, "autoFinish", true);
	}

	private static Transform PlayKey(Vector3 keyAt)
	{
		Host.Start();
		Host.FreePlay(Games.Maintenance[3], () => BuildKeyhole(keyAt));
		Player.RunFor(0.5f);
		// Mouse button 0 is held for one frame and released on the next. No pointer position is
		// set, so only the release over the key's starting spot is tested.
		Player.SetMouseButton(0, true);
		Player.Step();
		Player.SetMouseButton(0, false);
		Player.Step();
		return GameObject.Find("Key").transform;
	}

	[Fact]
	public void TheKeyReleasedOverTheKeyholeSlidesInAndEndsTheGame()
	{
		var key = PlayKey(new Vector3(0.5f, -0.5f, 0));
		Player.RunFor(0.5f);
		Assert.Equal(MiniGame.State.game, MiniGame.CurrentState);
		// After 0.5 s the key is partway along: its y has left -0.5 but not yet reached 0.5, and
		// the game is still running. After 1.1 s in total it sits exactly at (0, 0.5) and the game
		// has ended.
		Assert.True(key.position.y > -0.5f && key.position.y < 0.5f);
		Player.RunFor(0.6f);
		Assert.Equal(MiniGame.State.end, MiniGame.CurrentState);
		Assert.Equal(new Vector3(0, 0.5f, 0), key.position);
		Assert.True(Player.RunUntil(() => NoticeBoardMessageManager.Instance.EndGameMessage != null, 3f));
		Assert.StartsWith("You got a score of 0", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheKeyReleasedAwayFromTheKeyholeStaysPut()
	{
		var key = PlayKey(new Vector3(5, -3, 0));
		Player.RunFor(2f);
		Assert.Equal(MiniGame.State.game, MiniGame.CurrentState);
		// Released at (5, -3), outside the keyhole box, the key does not move for 2 s and the game
		// stays in play.
		Assert.Equal(new Vector3(5, -3, 0), key.position);
	}
}
