// The game data that Unity's inspector held: every mini-game as a GameEvent.
using UnityEngine;

public static class Games
{
	/// <summary>Where the notice board's posters come from (Opening.KeepDownloadsLocal leads it to this machine).</summary>
	public const string PosterHost = "http://posters.campus.example";

	/// <summary>
	/// Every argument after length becomes MortarBoardsPerScore as given. For example, Happiness
	/// stores the six values 0, 10, 20, 30, 40, 50.
	/// </summary>
	public static GameEvent Make(string name, string scene, float length, params float[] capThresholds)
	{
		var game = new GameEvent
		{
			EventName = name,
			SceneToLoad = scene,
			EventLength = length,
			EventDescription = name + ": play it safe.",
			MortarBoardsPerScore = capThresholds,
			SafetyTip = "Stay safe: " + name + ".",
		};
		// The title card is a blank 256x128 texture named after the game.
		game.NoticeBoardinfo.TitleCard = new Texture2D(256, 128) { name = name };
		return game;
	}

	/// <summary>
	/// Each static field calls Make once, so each game is a single shared GameEvent.
	/// </summary>
	public static readonly GameEvent Happiness = Make("Party Door", "PartyDoor", 60, 0, 10, 20, 30, 40, 50);
	public static readonly GameEvent Sleeping = Make("Whack-a-Sheep", "WhackASheep", 60, 0, 5, 10, 20, 30, 40);
	public static readonly GameEvent Study = Make("Cloud Ninja", "CloudNinja", 60, 0, 20, 40, 60, 80, 100);
	public static readonly GameEvent Cooking = Make("Cooking", "Cooking", 60, 0, 50, 100, 150, 200, 250);
	/// <summary>
	/// Lock-up and Key run for 30 seconds, while the other games run for 60. Key's list is 0
	/// followed by 1 five times.
	/// </summary>
	public static readonly GameEvent[] Maintenance =
	{
		Make("Lock-up", "Lockup", 30, 0, 1, 2, 3, 4, 5),
		Make("Knock Knock", "KnockKnock", 60, 0, 1, 2, 3, 4, 5),
		Make("Bike Lock", "BikeLock", 60, 0, 20, 40, 60, 80, 100),
		Make("Key", "Keyhole", 30, 0, 1, 1, 1, 1, 1),
	};
	public static readonly GameEvent[] Social =
	{
		Make("Long Walk Home", "LongWalkHome", 60, 0, 10, 20, 30, 40, 50),
		Make("Short Walk Home", "ShortWalkHome", 60, 0, 10, 20, 30, 40, 50),
		Make("Eyes on the Prize", "EyesOnThePrize", 60, 0, 10, 20, 30, 40, 50),
	};
}
