/*
 * Builds by hand the scenes a new course passes through and plays them as a player would.
 * NewStudentScenes registers a builder for each scene name, so loading a scene runs its builder.
 * The builders cover the slides, character creation with a six-place carousel and a tutorial hand,
 * an intro cut-scene with sleeve frames, and a room that dresses the student. It also writes a
 * saved student and reads saves back, which the tests use to set up a returning student and to
 * check what creation stored. NewStudentTests covers creation for a new student, the wardrobe for
 * a returning one, and unlocking an item by a game's name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The scenes of a new course: the intro slides, character creation (also the wardrobe), the intro cut-scene and a plain room.</summary>
public static class NewStudentScenes
{
	/// <summary>
	/// Fully opaque colours, compared by exact value against renderer colours and saved values.
	/// </summary>
	public static readonly Color Red = new Color(1, 0, 0, 1), Green = new Color(0, 1, 0, 1), Blue = new Color(0, 0, 1, 1), Yellow = new Color(1, 1, 0, 1);
	private static readonly string[] skins = { "Skin", "Skin Glasses" }, hairs = { "Hair A", "Hair B" }, hats = { "Hat A", "Hat B" };
	private static readonly string[] tops = { "Top (Long)", "Top (Short)", "Top (No)" }, bottoms = { "Pants A", "Skirt B" };

	public static void Register()
	{
		Player.RegisterScene("IntroTutorial", BuildSlides);
		Player.RegisterScene("CharacterCreation", BuildCreation);
		Player.RegisterScene("Intro", BuildIntro);
		Player.RegisterScene("TamRoom", BuildRoom);
	}

	private static List<CustomisationItemInspector> Items(params string[] names)
	{
		// Each item gets a blank sprite named after it, so the tests identify items by sprite
		// name.
		return names.Select(n => new CustomisationItemInspector(Player.BlankSprite(n), string.Empty, true)).ToList();
	}

	private static CustomisationColor[] Colours(int locked, params Color[] colours)
	{
		// The last `locked` colours are locked. For example, with locked 1 and six colours,
		// indices 0 to 4 are unlocked and index 5, black, is locked.
		return colours.Select((c, i) => new CustomisationColor { ColorForItem = c, Unlocked = i < colours.Length - locked }).ToArray();
	}

	private static CustomisationColor[] ClothesColours() { return Colours(1, Red, Green, Blue, Yellow, Color.white, Color.black); }

	/// <summary>A saved student (as creation saves one): long-sleeved blue top, red hair A.</summary>
	public static void SaveStudent()
	{
		var saved = new CustomisationCollection
		{
			CurrentValues = new CurrentCustomisation
			{
				NameOfSkinItem = "Skin Glasses", NameOfHeadItem = "Hair A", NameOfTopItem = "Top (Long)", NameOfBottomItem = "Pants A",
				ColorOfSkinItem = Yellow, ColorOfHeadItem = Red, ColorOfTopItem = Blue, ColorOfBottomItems = Green,
			},
			HairGroup = new CustomisationGroup(Items(hairs).ToArray(), Colours(1, Red, Green, Blue, Color.black)),
			ClothesGroup = new ClothesCustomisationGroup(Items(hats).ToArray(), Items(tops).ToArray(), Items(bottoms).ToArray(), ClothesColours()),
			Costumes = new UnlockableCostume[0],
		};
		saved.Save();
	}

	private static GameObject Part(string name, Transform parent, Vector3 position)
	{
		// Tagged CustomiseItem and given a collider. The tests tap these parts by their screen
		// position.
		var go = new GameObject(name, typeof(SpriteRenderer), typeof(BoxCollider2D));
		go.tag = "CustomiseItem";
		go.transform.parent = parent;
		go.transform.position = position;
		go.GetComponent<SpriteRenderer>().sprite = Player.BlankSprite(name);
		return go;
	}

	private static GameObject Sound(string name)
	{
		// Each sound is a prefab with a 0.5 s clip. The locked-colour test finds the spawned copy
		// by its clone name.
		var prefab = Player.Prefab(name);
		prefab.AddComponent<AudioSource>().clip = Player.Clip(name, 0.5f);
		prefab.AddComponent<SoundEffect>();
		return prefab;
	}

	private static void BuildSlides()
	{
		Opening.MainCamera();
		// Game control is created only when none exists yet, and the new-course test expects
		// exactly one TamControl.
		if (TamControl.Control == null)
		{
			Opening.GameControl();
		}
		var slides = new GameObject("IntroTutorial").AddComponent<IntroTutorial>();
		Player.Set(slides, "tutorialSkin", new GUISkin { name = "TutorialSkin" });
		// Three slides, with the titles the slide test looks for in the drawn text.
		Player.Set(slides, "tutorialSlides", new[] { "Welcome", "Your stats", "Stay safe" }
			.Select(t => new TutorialSlide { Title = t, Text = t + "...", Texture = new Texture2D(640, 360) { name = t } }).ToArray());
		Player.Set(slides, "backgroundMusic", Opening.Music("IntroTutorialMusic"));
	}

	private static void BuildCreation()
	{
		Opening.MainCamera();
		Opening.Music("Character_CreationBGM1");
		var student = new GameObject("CurrentStudent");
		GameObject skin = Part("Skin", student.transform, new Vector3(-4, -3, 0)), head = Part("Head", student.transform, new Vector3(-4, 3, 0));
		GameObject top = Part("Top", student.transform, new Vector3(-4, 1, 0)), bottom = Part("Bottom", student.transform, new Vector3(-4, -1, 0));
		// Six carousel places. The item at index 0, at (3, 0), is the one the tests read as the
		// front item.
		var carousel = new[] { new Vector3(3, 0), new Vector3(5, 1), new Vector3(5.5f, 2.5f), new Vector3(3, 3.5f), new Vector3(0.5f, 2.5f), new Vector3(1, 1) };
		var spinning = carousel.Select((p, i) => Part("Item " + i, null, p)).ToList();
		spinning.ForEach(s => s.AddComponent<MovingCustomisationItem>());

		var room = new GameObject("CharacterCreation").AddComponent<NewCustomisationRoom>();
		room.gameObject.AddComponent<WardrobeScene>().BlackScreen = Opening.Art("Black");
		room.myGuiSkin = new GUISkin { name = "WardrobeSkin" };
		room.CurrentStudent = student;
		room.SpinningItems = spinning;
		room.SwipeAudioClip = Sound("SwipeSound");
		room.ItemAudioClip = Sound("ItemSound");
		room.ColorAudioClip = Sound("ColourSound");
		room.LockedAudioClip = Sound("LockedSound");
		room.RandomiseAudioClip = Sound("RandomiseSound");
		room.FinishAudioClip = Sound("FinishSound");
		room.SkinObjects = Items(skins);
		room.SkinColors = new[] { Yellow, Color.white, Color.black };
		room.HairObjects = Items(hairs);
		room.HairColors = Colours(1, Red, Green, Blue, Color.black);
		room.HatObjects = Items(hats);
		room.TopObjects = Items(tops);
		room.BottomObjects = Items(bottoms);
		room.ClothesColors = ClothesColours();

		// The tutorial hand: tap the head and the top, swipe right and left, tap a colour.
		var hand = new GameObject("TutorialHand", typeof(SpriteRenderer));
		hand.GetComponent<SpriteRenderer>().sprite = Player.BlankSprite("HandUp");
		var tutorial = hand.AddComponent<CharacterCreationTutorial>();
		Player.Set(tutorial, "customisation", room);
		Player.Set(tutorial, "tapObjects", new[] { head, top, bottom, skin });
		var handScript = hand.AddComponent<TutorialHand>();
		Player.Set(handScript, "tapUpSprite", Player.BlankSprite("HandUp"));
		Player.Set(handScript, "tapDownSprite", Player.BlankSprite("HandDown"));
		Player.Set(handScript, "moveSpeed", 20f);
		// Local helpers for hand actions. A tap sets EndDelay 0.3. A swipe starts at (3, 0) in the
		// given x direction and sets ReleaseDelay 0.2 and EndDelay 1.
		TutorialHandAction Tap(Vector2 at) => new TutorialHandAction { HandAction = TutorialHandActions.Tap, ActionPosition = at, EndDelay = 0.3f };
		TutorialHandAction Swipe(float x) => new TutorialHandAction { HandAction = TutorialHandActions.Swipe, ActionPosition = new Vector2(3, 0), SwipeDirection = new Vector2(x, 0), ReleaseDelay = 0.2f, EndDelay = 1f };
		Player.Set(handScript, "actionList", new[]
		{
			new TutorialSection { SectionName = "Tap", SectionActions = new[] { Tap(head.transform.position), Tap(top.transform.position) } },
			new TutorialSection { SectionName = "Swipe", SectionActions = new[] { Swipe(1), Swipe(-1) } },
			new TutorialSection { SectionName = "Colour", SectionActions = new[] { Tap(new Vector2(0, 4)) } },
		});
	}

	private static void BuildIntro()
	{
		Opening.MainCamera();
		var renderers = new[] { "Skin", "Sleeve", "OtherArm" }.Select(n => new GameObject(n).AddComponent<SpriteRenderer>()).ToArray();
		var scene = new GameObject("IntroScene4").AddComponent<IntroScene4>();
		Player.Set(scene, "skinRenderer", renderers[0]);
		Player.Set(scene, "sleeveRenderer", renderers[1]);
		Player.Set(scene, "otherArmRenderer", renderers[2]);
		// Three frames per animation, named for example "Long Sleeve 0" to "Long Sleeve 2".
		Sprite[] Frames(string n) => Enumerable.Range(0, 3).Select(i => Player.BlankSprite(n + " " + i)).ToArray();
		Player.Set(scene, "longSleeveAnimation", Frames("Long Sleeve"));
		Player.Set(scene, "shortSleeveAnimation", Frames("Short Sleeve"));
		Player.Set(scene, "skinAnimation", Frames("Skin"));
		Player.Set(scene, "otherArmAnimation", Frames("Other Arm"));
		Player.Set(scene, "animationLimit", 0.5f);
		// The cut-scene moves on to TamRoom, which the new-student test waits for.
		Player.Set(scene, "nextScene", "TamRoom");
	}

	/// <summary>The student's room, plain: the student (dressed by LoadCustomStudent) and what TamPlayerRoom reads.</summary>
	private static void BuildRoom()
	{
		Opening.MainCamera();
		var student = new GameObject("Student");
		foreach (var part in new[] { "Skin", "Glasses", "Head", "Top", "Sleeves", "Bottom", "Legs" })
		{
			new GameObject(part, typeof(SpriteRenderer), typeof(Animator)).transform.parent = student.transform;
		}
		var room = student.AddComponent<TamPlayerRoom>();
		var skin = new GUISkin { name = "RoomSkin" };
		foreach (var button in new[] { "EventButton", "StudyButton", "EatButton", "SleepButton", "PlayButton", "ChangeButton" })
		{
			// Each room button style gets a background texture named after the button.
			skin.GetStyle(button).normal.background = new Texture2D(128, 128) { name = button };
		}
		Player.Set(room, "guiSkin", skin);
		Player.Set(room, "backgroundMusic", Opening.Music("RoomMusic"));
		Player.Set(room, "customStudentScript", student.AddComponent<LoadCustomStudent>());
		Player.Set(room, "buttonBanner", new Texture2D(1920, 200) { name = "Banner" });
		Player.Set(room, "noticeBoard", new GameObject("NoticeBoard", typeof(BoxCollider2D)).AddComponent<BubbleStartGame>());
		Player.Set(room, "newGamePlusObject", new GameObject("NewGamePlus"));
	}

	/// <summary>The room's student wears the saved top in its colour (its animations loaded by the item's name).</summary>
	public static void AssertRoomStudentWears(string topName, Color topColour)
	{
		var top = GameObject.Find("Student").transform.FindChild("Top");
		Assert.Equal(topColour, top.GetComponent<SpriteRenderer>().color);
		// The Top's animator controller is expected to carry the saved top item's name.
		Assert.Equal(topName, top.GetComponent<Animator>().runtimeAnimatorController.name);
	}

	public static CustomisationCollection Saved()
	{
		var saved = new CustomisationCollection();
		// Reads the save into a fresh collection, so tests see what was stored rather than any
		// copy held in memory.
		saved.Load();
		return saved;
	}
}

public class NewStudentTests
{
	private static Vector2 Screen(GameObject go) { return Camera.main.WorldToScreenPoint(go.transform.position); }

	[Fact]
	public void ANewStudentGoesFromTheSlidesThroughCreationToTheRoomWearingWhatWasChosen()
	{
		Host.Start();
		NewStudentScenes.Register();
		Player.LoadScene("SetUpScene");
		Player.Run(2);
		Player.Click("Begin New Course");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "IntroTutorial", 2f));
		Player.Run(2);
		Assert.Contains(Player.Drawn, d => d.Text == "Welcome");
		// Next and then Previous return to "Welcome". Two more Next presses reach "Stay safe",
		// where Continue leads to creation.
		Player.Click("Next"); Player.Run(2);
		Player.Click("Previous"); Player.Run(2);
		Assert.Contains(Player.Drawn, d => d.Text == "Welcome");
		Player.Click("Next"); Player.Run(2);
		Player.Click("Next"); Player.Run(2);
		Assert.Contains(Player.Drawn, d => d.Text == "Stay safe");
		Player.Click("Continue");
		Player.Run(2);
		Assert.Equal("CharacterCreation", Application.loadedLevelName);

		// The tutorial hand walks through a tap, swipes and a colour; input waits for it.
		var room = Object.FindObjectOfType<NewCustomisationRoom>();
		// Input starts blocked while the tutorial hand plays and is expected to open within 20 s.
		// After the hand's colour tap, the top is yellow.
		Assert.False(room.AllowInput);
		Assert.True(Player.RunUntil(() => room.AllowInput, 20f));
		var top = GameObject.Find("Top").GetComponent<SpriteRenderer>();
		Assert.Equal(NewStudentScenes.Yellow, top.color);

		// The player picks the bottom, swipes to the next item and tints it.
		Player.Tap(Screen(GameObject.Find("Bottom")));
		// A 300-pixel right swipe turns the bottom carousel, and a second's run lets it settle.
		// The test then expects Skirt B, tinted red by the colour button.
		Player.Swipe(new Vector2(400, 300), new Vector2(700, 300));
		Player.RunFor(1f);
		Player.Click("ColourSelection");
		Player.Run(2);
		Player.Click("FinishButton");
		Player.Run(2);
		Assert.Contains(Player.Drawn, d => d.Text.StartsWith("Are you sure this is how you"));
		Player.Click("YES");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Intro", 2f));

		var saved = NewStudentScenes.Saved().CurrentValues;
		Assert.Equal(1, PlayerPrefs.GetInt("CharacterCustomised"));
		Assert.Equal("Skirt B", saved.NameOfBottomItem);
		Assert.Equal(NewStudentScenes.Red, saved.ColorOfBottomItems);
		Assert.Equal(NewStudentScenes.Yellow, saved.ColorOfTopItem);
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "TamRoom", 5f));
		Player.Run(2);
		NewStudentScenes.AssertRoomStudentWears(saved.NameOfTopItem, NewStudentScenes.Yellow);
		Assert.Equal(85f, TamControl.Stats.Hunger);
		Assert.Empty(Player.Errors);
	}

	private static NewCustomisationRoom ReturningStudentsWardrobe()
	{
		Host.Start();
		NewStudentScenes.SaveStudent();
		// With this flag set, creation opens as a returning student's wardrobe; the wardrobe test
		// expects no tutorial hand.
		PlayerPrefs.SetInt("CharacterCustomised", 1);
		NewStudentScenes.Register();
		Player.LoadScene("SetUpScene");
		Player.Run(2);
		Player.LoadScene("CharacterCreation");
		Player.Run(2);
		return Object.FindObjectOfType<NewCustomisationRoom>();
	}

	private static string Part(string name)
	{
		var part = GameObject.Find(name).GetComponent<SpriteRenderer>();
		// Sprite name and colour in one string, e.g. "Hair A " followed by the red Color's text.
		return part.sprite.name + " " + part.color;
	}

	private static string Front(NewCustomisationRoom room) { return room.SpinningItems[0].GetComponent<SpriteRenderer>().sprite.name; }

	[Fact]
	public void AReturningStudentsWardrobeShowsTheSavedOutfitAndGoesBackToTheRoom()
	{
		var room = ReturningStudentsWardrobe();
		Assert.True(room.AllowInput);
		Assert.Null(Object.FindObjectOfType<TutorialHand>());
		Assert.Equal("Hair A " + NewStudentScenes.Red, Part("Head"));
		Assert.Equal("Pants A " + NewStudentScenes.Green, Part("Bottom"));
		Assert.Equal("Top (Long)", Front(room));
		Assert.Equal(NewStudentScenes.Blue, room.SpinningItems[0].GetComponent<SpriteRenderer>().color);

		Player.Click("FinishButton");
		Player.Run(2);
		Player.Click("YES");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "TamRoom", 2f));
		Player.Run(2);
		NewStudentScenes.AssertRoomStudentWears("Top (Long)", NewStudentScenes.Blue);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheHeadCarouselRunsFromHairIntoHatsAndLockedColoursOnlySoundLocked()
	{
		var room = ReturningStudentsWardrobe();
		Player.Tap(Screen(GameObject.Find("Head")));
		// Tapping the head puts the saved hair at the front. Three left swipes then step through
		// Hair B and on into the hats.
		Assert.Equal("Hair A", Front(room));
		var fronts = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			Player.Swipe(new Vector2(700, 300), new Vector2(400, 300));
			Player.RunFor(1f);
			fronts.Add(Front(room));
		}
		Assert.Equal(new[] { "Hair B", "Hat A", "Hat B" }, fronts);

		string head = Part("Head");
		// A locked colour leaves the head unchanged, and the only sound effect present is the
		// locked sound's clone.
		Player.Click("ColourLocked");
		Player.Step();
		Assert.Equal(head, Part("Head"));
		Assert.Equal(new[] { "LockedSound(Clone)" }, Object.FindObjectsOfType<SoundEffect>().Select(e => e.name));

		// Randomise dresses the student anew but keeps a returning student's skin colour.
		string before = Part("Head") + Part("Top") + Part("Bottom");
		Player.Click("RandomButton");
		Player.Step();
		Assert.NotEqual(before, Part("Head") + Part("Top") + Part("Bottom"));
		Assert.Equal(NewStudentScenes.Yellow, GameObject.Find("Skin").GetComponent<SpriteRenderer>().color);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AFirstStudentIsDressedInTheOnlyUnlockedColours()
	{
		Host.Start();
		NewStudentScenes.Register();
		Player.LoadScene("CharacterCreation");
		var room = Object.FindObjectOfType<NewCustomisationRoom>();
		// The colours are replaced before the first run, so creation starts with green as the only
		// unlocked clothes colour and blue as the only hair colour. The saved top and bottom are
		// expected to be green.
		room.ClothesColors = new[] { new CustomisationColor { ColorForItem = NewStudentScenes.Green, Unlocked = true }, new CustomisationColor { ColorForItem = NewStudentScenes.Red } };
		room.HairColors = new[] { new CustomisationColor { ColorForItem = NewStudentScenes.Blue, Unlocked = true } };
		Player.Run(2);
		Assert.Empty(Player.Errors);
		Assert.Equal(NewStudentScenes.Green, NewStudentScenes.Saved().CurrentValues.ColorOfTopItem);
		Assert.Equal(NewStudentScenes.Green, NewStudentScenes.Saved().CurrentValues.ColorOfBottomItems);
	}

	[Fact]
	public void AGameUnlocksItsItemEvenWhenEveryColourIsUnlocked()
	{
		Host.Start();
		NewStudentScenes.SaveStudent();
		var collection = NewStudentScenes.Saved();
		// Top (No) is locked and tied to Cloud Ninja while every clothes colour is unlocked, so
		// there is no colour left to unlock.
		collection.ClothesGroup.TopItemsInGroup[2].Unlocked = false;
		collection.ClothesGroup.TopItemsInGroup[2].UnlockedFrom = "Cloud Ninja";
		foreach (var colour in collection.ClothesGroup.ColorsForGroup)
		{
			colour.Unlocked = true;
		}
		collection.Save();

		// The first unlock returns Top (No) with white and saves the item as unlocked. A second
		// call returns a pair whose key is empty.
		Assert.Equal(new System.Collections.Generic.KeyValuePair<string, Color>("Top (No)", Color.white), collection.UnlockItemAndColor("Cloud Ninja"));
		Assert.True(NewStudentScenes.Saved().ClothesGroup.TopItemsInGroup[2].Unlocked);
		Assert.Equal(string.Empty, collection.UnlockItemAndColor("Cloud Ninja").Key);
	}
}
