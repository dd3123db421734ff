/*
 * Builds the notice board scene in code from plain GameObjects, writing each component's private
 * fields by name through Player.Set, and then drives it with simulated swipes, taps and clicks,
 * asserting on the camera's travel state, label texts, caps shown and which scene loads next.
 * Every test follows the same order. Host.Start comes first, then NoticeBoardScene.Open, which
 * writes prefs, registers the scene builders and loads the set-up scene, then Load with the wanted
 * view. Build refills the static Named dictionary on every load of "NoticeBoard", and this is how
 * the tests find a label or button by name and tap its world position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The "NoticeBoard" scene as Unity's scene file held it: the camera over four quarters (safety top-left,
/// stats top-right, events bottom-left, game info bottom-right), two levels of game cards with their challenges,
/// the game info section with its buttons, today's event cards and the safety corner.
/// </summary>
public static class NoticeBoardScene
{
	/// <summary>
	/// Rows of games by level, in card order. Build lays the cards out by these indices and hands
	/// each row to its level, and the challenge test expects the first row as the queued games.
	/// </summary>
	public static readonly GameEvent[][] Levels =
	{
		new[] { Games.Happiness, Games.Sleeping, Games.Study },
		new[] { Games.Cooking, Games.Maintenance[0], Games.Maintenance[1] },
	};
	/// <summary>
	/// World-space centres of the four quarters. Build places each section around its centre, and
	/// the swipe test checks that the camera moves towards them.
	/// </summary>
	public static readonly Vector3 Safety = new Vector3(-4f, 2.25f), Stats = new Vector3(4f, 2.25f);
	public static readonly Vector3 EventsView = new Vector3(-4f, -2.25f), GameInfo = new Vector3(4f, -2.25f);

	/// <summary>
	/// Registers the board builder plus each game scene named by Levels, Maintenance and Social,
	/// and TamRoom. Those other scenes get a builder that only makes a main camera, so loading them
	/// succeeds and tests can assert on the loaded level name.
	/// </summary>
	public static void Register()
	{
		// Build runs on every load of "NoticeBoard", so each load gets fresh objects and a freshly
		// filled Named.
		Player.RegisterScene("NoticeBoard", Build);
		foreach (var scene in Levels.SelectMany(l => l).Concat(Games.Maintenance).Concat(Games.Social).Select(g => g.SceneToLoad).Append("TamRoom"))
			Player.RegisterScene(scene, () => Opening.MainCamera());
	}

	/// <summary>The set-up scene (what lives for the whole game), then the board; internet off unless asked.</summary>
	public static void Open(bool tutorialDone = true, bool internet = false)
	{
		// Both prefs are written before the set-up scene is loaded and stepped, so they are
		// already in place when its objects start.
		PlayerPrefs.SetInt("UseInternet", internet ? 1 : 0);
		PlayerPrefs.SetInt("CompletedTutorial", tutorialDone ? 1 : 0);
		Register();
		Player.LoadScene("SetUpScene");
		Player.Step();
	}

	/// <summary>
	/// The requested view is stored on the message manager before the board loads. The scene may
	/// override it: with the tutorial unfinished, a request for safety still opens on gameInfo.
	/// </summary>
	public static void Load(NoticeBoardCamera.TravelState view)
	{
		NoticeBoardMessageManager.Instance.CameraView = view;
		Player.LoadScene("NoticeBoard");
		// Half a second of play lets the scene's start-up run before any assertion reads it.
		Player.RunFor(0.5f);
	}

	/// <summary>The scene's labels and buttons by name, active or not.</summary>
	public static readonly System.Collections.Generic.Dictionary<string, Component> Named = new System.Collections.Generic.Dictionary<string, Component>();
	/// <summary>
	/// Throws for a name Build never recorded, and throws a cast error if the entry is a button
	/// rather than a label.
	/// </summary>
	public static TextMesh Text(string name) { return (TextMesh)Named[name]; }

	/// <summary>
	/// The position is in world space. Children are therefore placed by absolute coordinates, not
	/// by offsets from their parent.
	/// </summary>
	private static GameObject Go(string name, Transform parent, Vector3 position)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	private static TextMesh Label(string name, Transform parent, Vector3 position)
	{
		// Records the label under its own name. A later object with the same name replaces the
		// earlier entry.
		return (TextMesh)(Named[name] = Go(name, parent, position).AddComponent<TextMesh>());
	}

	private static T Button<T>(string name, Transform parent, Vector3 position) where T : Component
	{
		var go = Go(name, parent, position);
		// The SpriteRenderer is added before the BoxCollider2D so that Unity sizes the collider to
		// the sprite, which gives TapWorld something to hit.
		go.AddComponent<SpriteRenderer>().sprite = Player.BlankSprite(name);
		go.AddComponent<BoxCollider2D>();
		return (T)(Named[name] = go.AddComponent<T>());
	}

	/// <summary>
	/// Makes a container named name under the parent with five children, Cap0 to Cap4, and returns
	/// the children, not the container. CapsShown later counts the active children of that
	/// container, so however many caps a component turns on is read back as the rating shown.
	/// </summary>
	private static GameObject[] Caps(string name, Transform parent)
	{
		var caps = Go(name, parent, parent.position).transform;
		return Enumerable.Range(0, 5).Select(i => Go("Cap" + i, caps, parent.position)).ToArray();
	}

	/// <summary>
	/// A level or challenge card is a tappable button with its name label as a child, five cap
	/// objects and its two colours. Cards() in the tests reads the card's name from that child
	/// label.
	/// </summary>
	private static T Card<T>(string name, Transform level, Vector3 position) where T : Component
	{
		var card = Button<T>(name, level, position);
		Label(name + " Name", card.transform, position);
		Player.Set(card, "gradCaps", Caps("GradCapScore", card.transform));
		Player.Set(card, "cardVisibleColor", Color.white);
		Player.Set(card, "cardShadowColor", Color.grey);
		return card;
	}

	/// <summary>
	/// Builds a help display with one blank sprite per page, named "name 1" to "name pages". The
	/// tests identify the page on show by these sprite names, such as "How to play 2".
	/// </summary>
	private static DynamicGameInfoItem Info(string name, int pages)
	{
		return new DynamicGameInfoItem
		{
			Instructions = Enumerable.Range(1, pages).Select(i => Player.BlankSprite(name + " " + i)).ToArray(),
			DisplayTips = true,
			Tips = name + " tips",
			LongTextExplaination = name + " explained",
		};
	}

	private static void Build()
	{
		// Named is static and would otherwise still hold components from the previous load.
		Named.Clear();
		var camera = Opening.MainCamera();
		var cameraControl = camera.AddComponent<NoticeBoardCamera>();
		// Built from the left x, top y, right x and bottom y of the quarter centres, which gives
		// -4, 2.25, 4 and -2.25.
		Player.Set(cameraControl, "bounds", new Bounds(Safety.x, Safety.y, Stats.x, EventsView.y));
		Player.Set(cameraControl, "border", Go("Border", null, Vector3.zero));
		var arrows = new GameObject("SwipeArrows").AddComponent<SwipeArrowControl>();
		foreach (var side in new[] { "up", "down", "left", "right" })
		{
			var arrow = Go("Arrow " + side, arrows.transform, Vector3.zero);
			arrow.AddComponent<SpriteRenderer>();
			var swipe = arrow.AddComponent<SwipeArrow>();
			// The enum type comes from the runtime type of the field's current value, and the side
			// string is parsed into it. Enum.Parse is case-sensitive, so "up" to "right" must
			// match member names exactly.
			Player.Set(swipe, "side", System.Enum.Parse(Player.Get(swipe, "side").GetType(), side));
			Player.Set(swipe, "arrowLabel", Label("Label " + side, arrow.transform, Vector3.zero));
			// The arrow control has one field per side, named exactly like the side string.
			Player.Set(arrows, side, swipe);
		}
		Player.Set(cameraControl, "swipeArrowControl", arrows);
		new GameObject("TouchManager").AddComponent<TouchManager2D>();

		var control = new GameObject("NoticeBoardControl").AddComponent<NoticeBoardControl>();
		control.BlackScreen = Opening.Art("Black");

		// stats: the level cards
		var levels = new GameObject("GameLevels").AddComponent<GameLevelControl>();
		// GameLevel is a non-public nested type. The array is created with that element type so it
		// matches the gameLevels field, and instances use the non-public constructor through
		// CreateInstance(type, true).
		var levelType = typeof(GameLevelControl).GetNestedType("GameLevel", System.Reflection.BindingFlags.NonPublic);
		var gameLevels = System.Array.CreateInstance(levelType, Levels.Length);
		for (int l = 0; l < Levels.Length; l++)
		{
			// Level rows sit at y = 3 - 1.5·l, so level 1 is at y 3 and level 2 at 1.5. Game cards
			// go at x 1.5, 3 and 4.5 and the challenge at x 6, which is why ordering by y
			// descending then x gives each level's games followed by its challenge.
			var level = Go("Level " + (l + 1), levels.transform, new Vector3(0f, 3f - 1.5f * l)).transform;
			for (int g = 0; g < Levels[l].Length; g++)
			{
				var card = Card<GameLevelData>(Levels[l][g].EventName, level, new Vector3(1.5f + 1.5f * g, level.position.y));
				// The card's first child TextMesh is its name label, made in Card.
				Player.Set(card, "gameNameText", card.GetComponentInChildren<TextMesh>());
			}
			var challenge = Card<GameChallenge>("Challenge " + (l + 1), level, new Vector3(6f, level.position.y));
			Player.Set(challenge, "challengeName", "Challenge " + (l + 1));
			Player.Set(challenge, "challengeDifficultyModifiers", new[] { 1f, 1.2f, 1.4f });
			var gameLevel = System.Activator.CreateInstance(levelType, true);
			Player.Set(gameLevel, "levelGames", Levels[l]);
			gameLevels.SetValue(gameLevel, l);
		}
		Player.Set(levels, "gameLevels", gameLevels);
		// The target of this arrow, like every NoticeBoardArrow's, is set at the end of Build.
		Player.Set(Button<NoticeBoardArrow>("Stats Help", null, Stats + new Vector3(2.5f, 1.3f)), "methodToCall", "StatHelp");
		// stats: the boost a finished game gives, shown by its stat's bar
		var boost = Label("Stat Boost", Go("Stat Bars", null, Stats).transform, Stats);
		Go("Boost Particles", boost.transform, Stats).AddComponent<ParticleSystem>().gameObject.AddComponent<MeshRenderer>();
		// StatPosition is also a non-public nested type, filled through reflection the same way as
		// GameLevel.
		var positionType = typeof(StatModifyDisplay).GetNestedType("StatPosition", System.Reflection.BindingFlags.NonPublic);
		var positions = System.Array.CreateInstance(positionType, 4);
		foreach (var stat in new[] { StatEnum.food, StatEnum.happiness, StatEnum.sleep, StatEnum.education })
		{
			var position = System.Activator.CreateInstance(positionType, true);
			Player.Set(position, "Stat", stat);
			// Text y is 1 - 0.5 times the stat's enum value, so a stat with value 2 sits at y 0.
			Player.Set(position, "PositionOfText", new Vector2(-3f, 1f - 0.5f * (int)stat));
			// The slot is the enum value minus one. For SetValue to stay in range these four stats
			// must have values 1 to 4. Any other stat has no slot, which the final test relies on.
			positions.SetValue(position, (int)stat - 1);
		}
		var display = boost.gameObject.AddComponent<StatModifyDisplay>();
		Player.Set(display, "statPositions", positions);
		Player.Set(display, "positiveColor", Color.green);
		Player.Set(display, "negativeColor", Color.red);
		Player.Set(control, "statModifyDisplay", display);

		// game info
		var info = new GameObject("GameInfo").AddComponent<DynamicGameSection>();
		// Five help displays, each written into the field of that name. Only the default "How to
		// play" has three pages; the rest have one.
		foreach (var (field, name) in new[] { ("defaultDisplay", "How to play"), ("statsHelp", "Stats help"), ("eventsHelp", "Events help"), ("safetyHelp", "Safety help"), ("gameNotFoundDisplay", "Game not found") })
			Player.Set(info, field, Info(name, field == "defaultDisplay" ? 3 : 1));
		Player.Set(info, "titleMesh", Label("Title", info.transform, GameInfo + Vector3.up));
		Player.Set(info, "tips", Label("Tips", info.transform, GameInfo));
		Player.Set(info, "longTextExplaination", Label("Explanation", info.transform, GameInfo));
		var overview = Go("Game Overview", info.transform, GameInfo).AddComponent<GameOverview>();
		Player.Set(overview, "titleText", Label("Overview Title", overview.transform, GameInfo));
		Player.Set(overview, "highscoreText", Label("Highscore", overview.transform, GameInfo));
		Player.Set(overview, "lengthText", Label("Length", overview.transform, GameInfo));
		Player.Set(overview, "descriptionText", Label("Description", overview.transform, GameInfo));
		Player.Set(overview, "gradCapKeys", Enumerable.Range(1, 5).Select(i => Label("Cap Key " + i, overview.transform, GameInfo)).ToArray());
		// Recorded by hand because it is made through neither Label nor Button. CapsShown looks
		// under its "Caps" child.
		var overviewCaps = (GradCapDisplay)(Named["Overview Caps"] = Go("Overview Caps", overview.transform, GameInfo).AddComponent<GradCapDisplay>());
		Player.Set(overviewCaps, "gradCapObjects", Caps("Caps", overviewCaps.transform));
		Player.Set(overview, "gradCapDisplay", overviewCaps);
		var challengeOverview = Go("Challenge Overview", info.transform, GameInfo).AddComponent<ChallengeOverview>();
		Player.Set(challengeOverview, "titleText", Label("Challenge Title", challengeOverview.transform, GameInfo));
		Player.Set(challengeOverview, "gameTitles", Enumerable.Range(1, 3).Select(i => Label("Challenge Game " + i, challengeOverview.transform, GameInfo)).ToArray());
		Player.Set(challengeOverview, "gameHighscores", Enumerable.Range(1, 3).Select(i => Label("Challenge Highscore " + i, challengeOverview.transform, GameInfo)).ToArray());
		// Four cap displays: the first is the challenge's own, and the other three go one per
		// game, matching the three titles and highscores.
		var capDisplays = Enumerable.Range(0, 4).Select(i => Go("Challenge Caps " + i, challengeOverview.transform, GameInfo).AddComponent<GradCapDisplay>()).ToArray();
		foreach (var d in capDisplays) Player.Set(d, "gradCapObjects", Caps("Caps", d.transform));
		Player.Set(challengeOverview, "challengeCapDisplay", capDisplays[0]);
		Player.Set(challengeOverview, "gameCapDisplays", capDisplays.Skip(1).ToArray());
		// Starts hidden. The challenge test expects its title to be active once a challenge card
		// is touched, and Help to toggle it.
		challengeOverview.gameObject.SetActive(false);
		var howToPlay = Go("How To Play", info.transform, GameInfo);
		// The tests read this renderer's sprite name as the help page currently shown.
		Named["How To Play"] = howToPlay.AddComponent<SpriteRenderer>();
		Player.Set(info, "gameOverviewGO", overview.gameObject);
		Player.Set(info, "challengeOverviewGO", challengeOverview.gameObject);
		Player.Set(info, "howToPlayGO", howToPlay);
		Player.Set(info, "examsGO", Go("Exam", info.transform, GameInfo));
		// Each arrow is recorded under its field name, which is what the page test touches, and
		// calls the named method on its target.
		foreach (var (field, method, x) in new[] { ("previousButton", "Previous", 1.5f), ("nextButton", "Next", 6.5f), ("leftEndButton", "End", 1.5f), ("rightEndButton", "End", 6.5f) })
		{
			var arrow = Button<NoticeBoardArrow>(field, info.transform, new Vector3(x, GameInfo.y));
			Player.Set(arrow, "methodToCall", method);
			Player.Set(info, field, arrow.gameObject);
		}
		// At GameInfo + (1.5, -1.8), that is (5.5, -4.05) in world space.
		var play = Button<NoticeBoardPlay>("Play", info.transform, GameInfo + new Vector3(1.5f, -1.8f));
		Player.Set(info, "playButton", play.gameObject);
		Button<NoticeBoardCancel>("Cancel", info.transform, GameInfo + new Vector3(-1.5f, -1.8f));
		Button<ToEventsButton>("To Events", info.transform, GameInfo + new Vector3(-3.5f, -1.8f));
		// The Help button has one method for when a game is chosen and another, called on the info
		// section, for the noGame case.
		var help = Button<GameInfoHelpButton>("Help", info.transform, GameInfo + new Vector3(0f, -1.8f));
		Player.Set(help, "methodToCall", "Help");
		Player.Set(help, "noGameMethodToCall", "GameHelp");
		Player.Set(help, "noGameTarget", info.gameObject);
		Player.Set(control, "dynamicGameInfo", info);

		// events
		var events = new GameObject("Events").AddComponent<NoticeBoardEvents>();
		Player.Set(events, "currentDay", Label("Current Day", events.transform, EventsView + Vector3.up * 1.8f));
		Player.Set(events, "nextExamDay", Label("Next Exam Day", events.transform, EventsView + Vector3.up * 1.5f));
		// Four cards at x = -4 - 2.4 + 1.6·i, which gives -6.4, -4.8, -3.2 and -1.6 along the
		// events quarter's centre line. Each has a name label at its own position.
		Player.Set(events, "eventCards", Enumerable.Range(0, 4).Select(i =>
		{
			var card = Button<EventCard>("Event Card " + (i + 1), events.transform, EventsView + new Vector3(-2.4f + 1.6f * i, 0f));
			return Player.Set(card, "eventNameText", Label("Event Name " + (i + 1), card.transform, card.transform.position));
		}).ToArray());
		Player.Set(control, "noticeBoardEvents", events);
		// Touching this button selects Games.Cooking, as the events test checks.
		var cooking = Button<TamRoomGameButtons>("Cooking Button", events.transform, EventsView + new Vector3(0f, -1.6f));
		Player.Set(cooking, "sceneToLoad", Games.Cooking.SceneToLoad);
		Player.Set(Button<NoticeBoardArrow>("Events Help", events.transform, EventsView + new Vector3(-2.5f, -1.3f)), "methodToCall", "EventHelp");

		// safety corner
		var safety = new GameObject("SafetyInfo").AddComponent<SafetyInfo>();
		// Each poster gets a blank sprite of the given pixel width and height and is recorded
		// under its field name.
		foreach (var (field, w, h, x, y) in new[] { ("smallPoster1", 200, 300, -7f, 3.5f), ("smallPoster2", 200, 300, -7f, 1f), ("largePoster", 200, 250, -1.5f, 2.25f) })
		{
			var poster = Go(field, safety.transform, new Vector3(x, y)).AddComponent<SpriteRenderer>();
			poster.sprite = Player.BlankSprite("Placeholder " + field, w, h);
			Player.Set(safety, field, Named[field] = poster);
		}
		var feed = Go("Safety Feed", null, Safety).AddComponent<SafetyDataDownload>();
		// The feed has no sprite, so its collider is sized explicitly: 3 by 4 world units around
		// the safety centre.
		feed.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3f, 4f);
		Player.Set(feed, "textMesh", Label("Feed Text", feed.transform, Safety));
		Player.Set(feed, "charactersPerLineTillNextWordSearch", 20);
		Player.Set(feed, "maxCharactersPerLine", 28);
		Player.Set(feed, "linesDisplayedAtOnce", 4);
		Player.Set(feed, "slideSpeed", 1f);
		var bar = Go("Scroll Bar", feed.transform, Safety + Vector3.right * 1.6f).AddComponent<SafetyScrollBar>();
		// Top and bottom sit 1.8 above and below the safety centre, and the scroller starts at the
		// top.
		Player.Set(bar, "top", Go("Top", bar.transform, Safety + new Vector3(1.6f, 1.8f)).transform);
		Player.Set(bar, "bottom", Go("Bottom", bar.transform, Safety + new Vector3(1.6f, -1.8f)).transform);
		Player.Set(bar, "scroller", Named["Scroller"] = Go("Scroller", bar.transform, Safety + new Vector3(1.6f, 1.8f)).transform);
		Player.Set(feed, "scrollerBar", bar);
		Player.Set(Button<NoticeBoardArrow>("Safety Help", safety.transform, Safety + new Vector3(2.5f, 1.3f)), "methodToCall", "SafetyHelp");
		// Must come last. FindObjectsOfType returns only the arrows already created and active,
		// and here that is every arrow built above; each of them is pointed at the info section.
		foreach (var arrow in Object.FindObjectsOfType<NoticeBoardArrow>()) Player.Set(arrow, "target", info.gameObject);
	}
}

public class NoticeBoardTests
{
	/// <summary>
	/// The current view, read through the control's static camera.
	/// </summary>
	private static NoticeBoardCamera.TravelState View { get { return NoticeBoardControl.NBCamera.CameraTravelState; } }
	/// <summary>
	/// Texts of swipe arrows whose label object is itself active, sorted so that comparing them
	/// does not depend on the order the objects are found in.
	/// </summary>
	private static string[] Arrows() { return Object.FindObjectsOfType<SwipeArrow>().Where(a => a.ArrowLabel.gameObject.activeSelf).Select(a => a.ArrowLabel.text).OrderBy(t => t).ToArray(); }
	/// <summary>
	/// Fails with every logged error joined into the message.
	/// </summary>
	private static void NoErrors() { Assert.True(Player.Errors.Count == 0, string.Join("\n", Player.Errors)); }

	[Fact]
	public void TheFirstVisitOpensOnGameInfoAndSwipesReachEachViewWithItsArrows()
	{
		// With the tutorial unfinished, the requested safety view is overridden to gameInfo and
		// the tutorial is marked complete.
		Host.Start();
		NoticeBoardScene.Open(tutorialDone: false);
		NoticeBoardScene.Load(NoticeBoardCamera.TravelState.safety);
		Assert.Equal(NoticeBoardCamera.TravelState.gameInfo, View);
		Assert.True(TamControl.Stats.CompletedTutorial);
		Player.RunFor(1f);

		// Screen-space swipes in order: right from gameInfo to events, then down to safety, left
		// to stats, and up back to gameInfo. Each entry also gives the expected view, that
		// quarter's centre and the arrow labels shown there.
		var swipes = new (Vector2 from, Vector2 to, NoticeBoardCamera.TravelState view, Vector3 at, string[] arrows)[]
		{
			(new Vector2(200, 360), new Vector2(900, 360), NoticeBoardCamera.TravelState.events, NoticeBoardScene.EventsView, new[] { "INFO", "SAFETY" }),
			(new Vector2(100, 600), new Vector2(100, 150), NoticeBoardCamera.TravelState.safety, NoticeBoardScene.Safety, new[] { "GAMES", "LINKS" }),
			(new Vector2(900, 700), new Vector2(200, 700), NoticeBoardCamera.TravelState.stats, NoticeBoardScene.Stats, new[] { "INFO", "SAFETY" }),
			(new Vector2(100, 150), new Vector2(100, 600), NoticeBoardCamera.TravelState.gameInfo, NoticeBoardScene.GameInfo, new[] { "GAMES", "LINKS" }),
		};
		foreach (var swipe in swipes)
		{
			// The distance is taken before swiping. After 1.5 s the camera must have covered more
			// than half of it: the state changes at once, and the camera follows over time.
			float before = Vector2.Distance(Camera.main.transform.position, swipe.at);
			Player.Swipe(swipe.from, swipe.to);
			Assert.Equal(swipe.view, View);
			Player.RunFor(1.5f);
			Assert.Equal(swipe.arrows, Arrows());
			Assert.True(Vector2.Distance(Camera.main.transform.position, swipe.at) < before / 2f);
		}
		NoErrors();
	}

	/// <summary>
	/// A GradCapDisplay keeps its caps under "Caps" and a card keeps them under "GradCapScore".
	/// Only children active in the hierarchy count.
	/// </summary>
	private static int CapsShown(Component card) { return card.transform.FindChild(card is GradCapDisplay ? "Caps" : "GradCapScore").Cast<Transform>().Count(c => c.gameObject.activeInHierarchy); }

	[Fact]
	public void LevelCardsShowSavedCapsAndUnlockInTurnAndTheNextCardFlashesUntilItsChargesRunOut()
	{
		Host.Start();
		NoticeBoardScene.Open();
		// Ratings are written by entry name (scene names and "Challenge 1") and then saved and
		// reloaded, so the values the board reads have been through the save and load round trip.
		foreach (var (name, caps) in new[] { ("PartyDoor", 3), ("WhackASheep", 1), ("CloudNinja", 5), ("Challenge 1", 2), ("Cooking", 4) })
			TamControl.Achievements.GetEntry(name).HighestRating = (byte)caps;
		TamControl.Achievements.SaveAchievements();
		TamControl.Achievements.LoadAchievements();
		NoticeBoardScene.Load(NoticeBoardCamera.TravelState.stats);

		// Cards come out in reading order: level 1 games, Challenge 1, level 2 games, Challenge 2.
		SpriteButton[] Cards() => Object.FindObjectsOfType<SpriteButton>().Where(c => c is GameLevelData || c is GameChallenge).OrderByDescending(c => c.transform.position.y).ThenBy(c => c.transform.position.x).ToArray();
		bool Locked(SpriteButton c) => c is GameChallenge ch ? ch.IsLocked : ((GameLevelData)c).IsLocked;
		var cards = Cards();
		Assert.Equal(new[] { "Party Door", "Whack-a-Sheep", "Cloud Ninja", "Challenge 1", "Cooking", "Lock-up", "Knock Knock", "Challenge 2" }, cards.Select(c => c.GetComponentInChildren<TextMesh>().text));
		// Each card shows its saved rating, and the unplayed level 2 cards show 0.
		Assert.Equal(new[] { 3, 1, 5, 2, 4, 0, 0, 0 }, cards.Select(CapsShown));
		// Unlocking goes in turn. Lock-up follows the played Cooking and opens, while Knock Knock
		// and Challenge 2 stay locked.
		Assert.Equal(new[] { false, false, false, false, false, false, true, true }, cards.Select(Locked));
		Assert.True(((GameChallenge)cards[3]).Completed);
		// Lock-up is the next card to play. Its alpha is sampled over 40 frames and must dip below
		// 0.5 and rise above 0.9, showing that it flashes.
		var next = cards[5].GetComponent<SpriteRenderer>();
		var alphas = Enumerable.Range(0, 40).Select(i => { Player.Step(); return next.color.a; }).ToArray();
		Assert.True(alphas.Min() < 0.5f && alphas.Max() > 0.9f);
		// After four more seconds the flashing has stopped, so the alpha no longer changes.
		Player.RunFor(4f);
		float stopped = next.color.a;
		Player.RunFor(0.5f);
		Assert.Equal(stopped, next.color.a);
		// caps for a game of the second level (Cooking, played from the room) unlock no card of the first
		foreach (var name in new[] { "PartyDoor", "WhackASheep", "CloudNinja", "Challenge 1" })
			TamControl.Achievements.GetEntry(name).HighestRating = 0;
		// These zeroed ratings are not saved; the reload reads the in-memory entries. Only the
		// first card of level 1 stays open.
		NoticeBoardScene.Load(NoticeBoardCamera.TravelState.stats);
		Assert.Equal(new[] { false, true, true, true }, Cards().Take(4).Select(Locked));
		NoErrors();
	}

	/// <summary>
	/// Taps the world position of a button or label recorded by Build.
	/// </summary>
	private static void Touch(string name) { Player.TapWorld(NoticeBoardScene.Named[name].transform.position); }

	[Fact]
	public void TouchingAnUnlockedCardShowsItsOverviewAndPlayLoadsIt()
	{
		Host.Start();
		NoticeBoardScene.Open();
		var entry = TamControl.Achievements.GetEntry("PartyDoor");
		entry.HighestRating = 2;
		entry.Highscore = 25;
		NoticeBoardScene.Load(NoticeBoardCamera.TravelState.stats);
		// Cloud Ninja is still locked with only Party Door rated, so touching it selects no game.
		Touch("Cloud Ninja");
		Assert.Null(NoticeBoardMessageManager.Instance.Game);
		Touch("Party Door");
		Assert.Same(Games.Happiness, NoticeBoardMessageManager.Instance.Game);
		Assert.Equal(NoticeBoardCamera.TravelState.gameInfo, View);
		Assert.Equal(new[] { "Party Door", "Highscore: 25", "Length: 60 sec.", "Party Door: play it safe." },
			new[] { "Overview Title", "Highscore", "Length", "Description" }.Select(t => NoticeBoardScene.Text(t).text));
		// The five cap key labels show 10 to 50.
		Assert.Equal(new[] { "10", "20", "30", "40", "50" }, Enumerable.Range(1, 5).Select(i => NoticeBoardScene.Text("Cap Key " + i).text));
		Assert.Equal(2, CapsShown(NoticeBoardScene.Named["Overview Caps"]));
		Player.RunFor(2f);
		// The same upward gesture as in the first test, here moving from gameInfo to stats, where
		// Whack-a-Sheep is open because Party Door has a rating.
		Player.Swipe(new Vector2(100, 600), new Vector2(100, 150));
		Player.RunFor(2f);
		Touch("Whack-a-Sheep");
		Assert.Equal("Whack-a-Sheep", NoticeBoardScene.Text("Overview Title").text);
		Touch("Play");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "WhackASheep", 2f));
		NoErrors();
	}

	[Fact]
	public void CancelShowsTheDefaultDisplayOverTheWholeBoardWhereATapPicksAQuarterAndBackGoesToTheRoom()
	{
		Host.Start();
		NoticeBoardScene.Open();
		NoticeBoardScene.Load(NoticeBoardCamera.TravelState.stats);
		// Cancel returns the camera to the whole-board view and shows the default help with no
		// game chosen.
		Touch("Party Door");
		Touch("Cancel");
		Player.Step();
		Assert.Equal(NoticeBoardCamera.TravelState.backToNormal, View);
		Assert.False(NoticeBoardScene.Text("Overview Title").gameObject.activeInHierarchy);
		Assert.Equal("How to play 1", ((SpriteRenderer)NoticeBoardScene.Named["How To Play"]).sprite.name);
		Assert.Equal("How to play tips", NoticeBoardScene.Text("Tips").text);
		Assert.Null(NoticeBoardMessageManager.Instance.Game);
		Player.RunFor(2f);
		// In the whole-board view, a tap at (-5, 0.5) lies in the top-left quarter and picks
		// safety.
		Player.TapWorld(new Vector3(-5f, 0.5f));
		Assert.Equal(NoticeBoardCamera.TravelState.safety, View);
		Player.Click("BackButton");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "TamRoom", 2f));
		NoErrors();
	}

	[Fact]
	public void AnUnlockedChallengeShowsItsThreeGamesAndPlayStartsTheFirst()
	{
		Host.Start();
		NoticeBoardScene.Open();
		foreach (var game in NoticeBoardScene.Levels[0])
		{
			// Every level 1 game gets one cap, which opens Challenge 1. Highscores go to the entry
			// fetched with the second argument true and equal the name's length: "Party Door" is
			// 10, "Whack-a-Sheep" 13 and "Cloud Ninja" 11.
			TamControl.Achievements.GetEntry(game.SceneToLoad).HighestRating = 1;
			TamControl.Achievements.GetEntry(game.SceneToLoad, true).Highscore = game.EventName.Length;
		}
		NoticeBoardScene.Load(NoticeBoardCamera.TravelState.stats);
		Touch("Challenge 1");
		Assert.True(NoticeBoardMessageManager.Instance.PlayingChallenge);
		Assert.Equal(NoticeBoardScene.Levels[0], NoticeBoardMessageManager.Instance.QueuedGameEvents);
		Assert.Equal(new[] { "Challenge 1", "Party Door", "Whack-a-Sheep", "Cloud Ninja", "10", "13", "11" },
			new[] { "Challenge Title", "Challenge Game 1", "Challenge Game 2", "Challenge Game 3", "Challenge Highscore 1", "Challenge Highscore 2", "Challenge Highscore 3" }.Select(t => NoticeBoardScene.Text(t).text));
		// On a challenge, Help hides the challenge overview and a second touch brings it back.
		Touch("Help");
		Assert.False(NoticeBoardScene.Text("Challenge Title").gameObject.activeInHierarchy);
		Touch("Help");
		Assert.True(NoticeBoardScene.Text("Challenge Title").gameObject.activeInHierarchy);
		Touch("Play");
		// Play starts the first game of the queued challenge.
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "PartyDoor", 2f));
		NoErrors();
	}

	[Fact]
	public void TheArrowsTurnTheHowToPlayPagesAndTheHelpButtonsShowTheirHelp()
	{
		Host.Start();
		NoticeBoardScene.Open();
		NoticeBoardScene.Load(NoticeBoardCamera.TravelState.gameInfo);
		var page = (SpriteRenderer)NoticeBoardScene.Named["How To Play"];
		var pages = new System.Collections.Generic.List<string> { page.sprite.name };
		// Next, next, previous walks the pages 1, 2, 3 and back to 2.
		foreach (var arrow in new[] { "nextButton", "nextButton", "previousButton" })
		{
			Touch(arrow);
			pages.Add(page.sprite.name);
		}
		Assert.Equal(new[] { "How to play 1", "How to play 2", "How to play 3", "How to play 2" }, pages);
		// Each help arrow shows page one of its own help and keeps the view on gameInfo. With no
		// game chosen, Help shows the default display.
		foreach (var (help, shown) in new[] { ("Stats Help", "Stats help 1"), ("Events Help", "Events help 1"), ("Safety Help", "Safety help 1"), ("Help", "How to play 1") })
		{
			Touch(help);
			Assert.Equal(shown, page.sprite.name);
			Assert.Equal(NoticeBoardCamera.TravelState.gameInfo, View);
		}
		NoErrors();
	}

	[Fact]
	public void TheEventsViewListsTheDaysGamesAndACardStartsItsGame()
	{
		Host.Start();
		NoticeBoardScene.Open();
		NoticeBoardScene.Load(NoticeBoardCamera.TravelState.events);
		var today = TamControl.Events.EventChoicesForToday;
		// Today's four choices are distinct, and their names appear on the four cards in order.
		Assert.Equal(4, today.Distinct().Count());
		Assert.Equal(today.Select(g => g.EventName), Enumerable.Range(1, 4).Select(i => NoticeBoardScene.Text("Event Name " + i).text));
		Assert.Equal("1", NoticeBoardScene.Text("Current Day").text);
		Assert.Equal("7", NoticeBoardScene.Text("Next Exam Day").text);
		Touch("Cooking Button");
		Assert.Same(Games.Cooking, NoticeBoardMessageManager.Instance.Game);
		Player.RunFor(2f);
		// "To Events" brings the camera back so that a card can be touched.
		Touch("To Events");
		Player.RunFor(2f);
		Touch("Event Card 2");
		Assert.Same(today[1], NoticeBoardMessageManager.Instance.Game);
		Assert.Equal(today[1].EventName, NoticeBoardScene.Text("Overview Title").text);
		Player.RunFor(2f);
		Touch("Play");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == today[1].SceneToLoad, 2f));
		NoErrors();
	}

	/// <summary>A game of the course started from the board, ended with that score (or left with Escape), back through the safety tips.</summary>
	private static TextMesh PlayFromTheBoard(GameEvent game, float score, bool escape = false)
	{
		// Swaps in a plain game scene for this game so MiniGame exists, then queues the game and
		// loads it.
		Player.RegisterScene(game.SceneToLoad, Host.PlainGameScene);
		NoticeBoardMessageManager.Instance.QueueGameEvent(game);
		Application.LoadLevel(game.SceneToLoad);
		Player.Run(3);
		// Escape is held for the first second only and released on each pass of the loop below.
		// Without Escape the game is ended by setting its state to end.
		Player.SetKey(KeyCode.Escape, escape);
		MiniGame.miniGame.Score = score;
		if (!escape) MiniGame.CurrentState = MiniGame.State.end;
		// At most 20 one-second runs to get back to the board, tapping Next whenever the safety
		// tips scene is showing.
		for (int i = 0; i < 20 && Application.loadedLevelName != "NoticeBoard"; i++)
		{
			Player.RunFor(1f);
			Player.SetKey(KeyCode.Escape, false);
			if (Application.loadedLevelName == "SafetyTips") Player.TapWorld(RoundScenes.Next);
		}
		// One more frame so the rebuilt board has started before its freshly recorded Stat Boost
		// label is returned.
		Player.Step();
		return NoticeBoardScene.Text("Stat Boost");
	}

	[Fact]
	public void AFinishedGameBoostsItsStatOnceOnTheStatsViewAndTheBackButtonReachesTheRoom()
	{
		Host.Start();
		// Hunger starts at 30 so that two Cooking boosts of 60 would pass 100.
		PlayerPrefs.SetFloat("Hunger", 30);
		NoticeBoardScene.Open();
		Player.RegisterScene("SafetyTips", RoundScenes.BuildSafetyTips);

		var boost = PlayFromTheBoard(Games.Cooking, 150);
		Assert.Equal(NoticeBoardCamera.TravelState.stats, View);
		// A score of 150 in Cooking gives "+60" in green, and after 5 s hunger has risen by
		// exactly that.
		Assert.Equal(("+60", Color.green), (boost.text, boost.color));
		float hunger = TamControl.Stats.Hunger;
		Player.RunFor(5f);
		Assert.Equal(hunger + 60, TamControl.Stats.Hunger);

		boost = PlayFromTheBoard(Games.Maintenance[0], 5);
		var stats = (TamControl.Stats.Hunger, TamControl.Stats.Sadness, TamControl.Stats.Tiredness, TamControl.Stats.Education);
		// A score of 5 in the first maintenance game gives "+0" in red. No stat changes, and the
		// label hides within 6 s.
		Assert.Equal(("+0", Color.red), (boost.text, boost.color));
		Player.RunFor(6f);
		Assert.Equal(stats, (TamControl.Stats.Hunger, TamControl.Stats.Sadness, TamControl.Stats.Tiredness, TamControl.Stats.Education));
		Assert.False(boost.gameObject.activeSelf);

		// Leaving with Escape still returns to the stats view but shows no boost.
		boost = PlayFromTheBoard(Games.Cooking, 150, escape: true);
		Assert.Equal(NoticeBoardCamera.TravelState.stats, View);
		Assert.False(boost.gameObject.activeSelf);

		boost = PlayFromTheBoard(Games.Cooking, 150);
		Player.RunFor(4f);
		// A second +60 on top of the first would pass 100, so the label reads "+MAX" and hunger
		// stops at 100.
		Assert.Equal(("+MAX", 100f), (boost.text, TamControl.Stats.Hunger));

		Touch("Stats Help");
		Assert.Equal("Stats help 1", ((SpriteRenderer)NoticeBoardScene.Named["How To Play"]).sprite.name);
		Player.Click("BackButton");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "TamRoom", 2f));
		// a game of no stat has no text position of its own: the display logs it and uses the first
		Assert.All(Player.Errors, e => Assert.Equal("No entry found for stat: none", e));
	}
}
