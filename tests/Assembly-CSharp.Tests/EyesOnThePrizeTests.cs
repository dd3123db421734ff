/*
 * Drives the Eyes On The Prize mini-game through free play. BuildScene lays out the phone, a
 * wallet on the table, the lane setting and one arm built by ArmPrefab. The tests then follow a
 * hand as it reaches down and pulls back, check that a grab of the phone ends the game, and check
 * that the hands grow from one to three before time runs out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EyesOnThePrizeTests
{
	/// <summary>
	/// The table seen from above: the phone and a wallet on it, five lanes across the screen, one arm waiting
	/// above the top edge (its hand goes down to y=-1 and -3, then back up).
	/// </summary>
	private static void BuildScene(Vector3 phonePosition)
	{
		Host.MiniGameBasics();
		// numberOfLanes is 4 here. The first test expects the hand at one of five x positions from
		// -8.89 to 8.89, spaced 4.44 apart.
		Player.Set(new GameObject("ArmPositions").AddComponent<ArmPositions>(), "numberOfLanes", 4);

		var phone = new GameObject("Phone", typeof(BoxCollider2D), typeof(SpriteRenderer));
		phone.layer = LayerMask.NameToLayer("Phone");
		phone.transform.position = phonePosition;
		// Zero gravity keeps the phone where it is put. The tests place it at y = -10, below both
		// hand targets, unless they move it into a hand's path.
		phone.AddComponent<Rigidbody2D>().gravityScale = 0f;

		var wallet = Player.Prefab("Wallet");
		wallet.AddComponent<SpriteRenderer>().sprite = Player.BlankSprite("Wallet");
		wallet.transform.position = new Vector3(4, -2, 0);
		Player.Set(new GameObject("Table").AddComponent<Table>(), "objects", new[] { wallet });

		var arm = ArmPrefab();
		// One arm is placed in the scene at the start, and the same prefab is also given to the
		// game as its arm.
		Object.Instantiate(arm);

		var game = new GameObject("EyesOnThePrize").AddComponent<EyesOnThePrize>();
		Player.Set(game, "minNumberOfHands", 1);
		Player.Set(game, "maxNumberOfHands", 3);
		Player.Set(game, "arm", arm);
		Player.Set(game, "phone", phone);
		Player.Set(game, "smallDing", Sound("SmallDing"));
		Player.Set(game, "averageDing", Sound("AverageDing"));
		Player.Set(game, "massiveDing", Sound("MassiveDing"));
		Player.Set(game, "talkingBGM", Sound("Talking"));
		Player.Set(game, "minigameAudio", new BackgroundMusic[0]);
		// autoFinish lets the game end by itself when time runs out, which the last test expects
		// at 60 s.
		Player.Set(game, "autoFinish", true);
	}

	private static GameObject Sound(string name)
	{
		var go = Player.Prefab(name);
		go.AddComponent<AudioSource>().clip = Player.Clip(name, 1f);
		return go;
	}

	private static GameObject ArmPrefab()
	{
		var arm = Player.Prefab("Arm");
		arm.AddComponent<EnemyArm>();
		// The three targets sit at local y 7, -1 and -3. The hand starts at 7, the top target, and
		// goes down through -1 to -3 and back up.
		var targets = new[] { 7f, -1f, -3f }.Select(y =>
		{
			var t = new GameObject("Target");
			t.transform.parent = arm.transform;
			t.transform.localPosition = new Vector3(0, y, 0);
			return t.transform;
		}).ToList();
		var hand = new GameObject("Hand", typeof(SpriteRenderer));
		hand.transform.parent = arm.transform;
		hand.transform.localPosition = new Vector3(0, 7, 0);
		// A Unity trigger collider reports overlaps without a physical push, so the hand can meet
		// the phone without shoving it.
		hand.AddComponent<BoxCollider2D>().isTrigger = true;
		var enemy = hand.AddComponent<EnemyHand>();
		Player.Set(enemy, "moveSpeed", 4f);
		Player.Set(enemy, "maxTimeBetweenSpawns", 1f);
		Player.Set(enemy, "targets", targets);
		Player.Set(enemy, "closedSprites", new[] { Player.BlankSprite("HandClosed") });
		Player.Set(enemy, "grabbingSprites", new[] { Player.BlankSprite("HandOpen") });
		Player.Set(enemy, "grabAudio", Sound("Grab"));
		return arm;
	}

	private static EnemyHand[] Hands() { return Object.FindObjectsOfType<EnemyHand>(); }

	[Fact]
	public void AfterTheStartAHandReachesInAlongAFreeLaneAndPullsBack()
	{
		Host.Start();
		Host.FreePlay(Games.Social[2], () => BuildScene(new Vector3(0, -10, 0)));
		Player.RunFor(0.5f);

		Assert.NotNull(GameObject.Find("Wallet(Clone)"));
		var hand = Hands().Single();
		Player.RunFor(1f);
		float[] lanes = { -8.89f, -4.44f, 0f, 4.44f, 8.89f };
		Assert.Contains(lanes, x => Mathf.Abs(x - hand.transform.position.x) < 0.01f);
		Assert.True(hand.transform.position.y < 7f);
		Assert.Equal("HandOpen", hand.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(Player.RunUntil(() => Mathf.Abs(hand.transform.position.y - -3f) < 0.01f, 5f));
		Assert.True(Player.RunUntil(() => Mathf.Abs(hand.transform.position.y - 7f) < 0.01f, 2f));
		Assert.Equal("HandClosed", hand.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AHandThatGrabsThePhoneEndsTheGame()
	{
		Host.Start();
		Host.FreePlay(Games.Social[2], () => BuildScene(new Vector3(0, -10, 0)));
		var phone = GameObject.Find("Phone");
		var hand = Hands().Single();
		Assert.True(Player.RunUntil(() => hand.transform.position.y < 6f, 3f));
		// The phone is moved under the hand at y = -2, between its two lower targets, so the hand
		// reaches it on the way down.
		phone.transform.position = new Vector3(hand.transform.position.x, -2, 0);

		Assert.True(Player.RunUntil(() => MiniGame.CurrentState == MiniGame.State.end, 3f));
		Assert.True(phone == null);
		Assert.True(Player.RunUntil(() => NoticeBoardMessageManager.Instance.EndGameMessage != null, 3f));
		Assert.StartsWith("You got a score of 0", NoticeBoardMessageManager.Instance.EndGameMessage.Message);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void MoreHandsComeAsTimeRunsAndTheGameEndsWhenItRunsOut()
	{
		Host.Start();
		Host.FreePlay(Games.Social[2], () => BuildScene(new Vector3(0, -10, 0)));

		// A second hand must arrive between 19.5 and 20.5 s and a third by 40.5 s. The game must
		// end between 59.5 and 60.5 s, after which every hand is gone within 3 s.
		Player.RunFor(19.5f);
		Assert.Single(Hands());
		Player.RunFor(1f);
		Assert.Equal(2, Hands().Length);
		Player.RunFor(20f);
		Assert.Equal(3, Hands().Length);
		Player.RunFor(19f);
		Assert.Equal(MiniGame.State.game, MiniGame.CurrentState);
		Player.RunFor(1f);
		Assert.Equal(MiniGame.State.end, MiniGame.CurrentState);
		Assert.True(Player.RunUntil(() => Hands().Length == 0, 3f));
		Assert.Empty(Player.Errors);
	}
}
