/*
 * Drives the main menu scene, SetUpScene, through its buttons. MainMenu starts a fresh host.
 * SavedStudentAtTheMainMenu starts one, saves an outfit and progress, then resets the player onto
 * the same data folder so the menu sees a returning student. Click waits two frames after each
 * button so the checks that follow read the updated menu.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	private static void MainMenu()
	{
		Host.Start();
		NewStudentScenes.Register();
		Player.LoadScene("SetUpScene");
		Player.Run(2);
	}

	/// <summary>The main menu of a student saved with hunger 12 on day 4 (the game started again with that save).</summary>
	private static string SavedStudentAtTheMainMenu()
	{
		string data = Host.Start();
		NewStudentScenes.SaveStudent();
		PlayerPrefs.SetInt("CharacterCustomised", 1);
		PlayerPrefs.SetFloat("Hunger", 12f);
		PlayerPrefs.SetInt("Day", 4);
		PlayerPrefs.Save();
		// The player is reset with the data folder returned by Host.Start. The tests then expect
		// the hunger and day saved above to be read back.
		Player.Reset(data);
		Opening.Register();
		NewStudentScenes.Register();
		Player.LoadScene("SetUpScene");
		Player.Run(2);
		return data;
	}

	private static void Click(string button)
	{
		Player.Click(button);
		Player.Run(2);
	}

	[Fact]
	public void FreePlayListsEveryGameAndPlaysTheChosenOne()
	{
		MainMenu();
		bool built = false;
		// The flag records whether the CloudNinja scene builder ran.
		Player.RegisterScene("CloudNinja", () => built = true);
		Click("Free Play");
		string[] cards = Player.Drawn.Where(d => d.Kind == "Button" && !string.IsNullOrEmpty(d.Image)).Select(d => d.Image).ToArray();
		Assert.Equal(new[] { "Party Door", "Whack-a-Sheep", "Cloud Ninja", "Cooking", "Lock-up", "Knock Knock", "Bike Lock", "Key", "Long Walk Home", "Short Walk Home", "Eyes on the Prize" }, cards);

		Click("Play");
		// Play followed by Cancel brings back the main menu buttons, and SetUpScene is still the
		// only scene loaded.
		Click("Cancel");
		Assert.Contains("Begin New Course", Host.Buttons());
		Assert.Equal(new[] { "SetUpScene" }, Player.LoadedScenes);

		Click("Free Play");
		Click("Cloud Ninja");
		Click("Play");
		Assert.True(built);
		Assert.Equal("CloudNinja", Application.loadedLevelName);
		Assert.True(NoticeBoardMessageManager.Instance.FreePlay);
		Assert.Same(Games.Study, NoticeBoardMessageManager.Instance.Game);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ContinueStudiesLeadsIntoTheRoomWithTheSavedStudent()
	{
		SavedStudentAtTheMainMenu();
		Click("Continue Studies");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "TamRoom", 2f));
		Player.Run(2);
		Assert.Equal(12f, TamControl.Stats.Hunger);
		Assert.Equal(4, TamControl.DateTime.Day);
		NewStudentScenes.AssertRoomStudentWears("Top (Long)", NewStudentScenes.Blue);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ANewCourseWipesTheSaveOnlyOnceTheStudentAgrees()
	{
		string data = SavedStudentAtTheMainMenu();
		// An extra xml file checks that enrolling deletes every xml file in the data folder, not
		// just the customisation file.
		File.WriteAllText(Path.Combine(data, "Achievements.xml"), "<AchievementCollection />");

		Click("Begin New Course");
		Assert.Contains(Player.Drawn, d => d.Text.StartsWith("Are you sure you want to enroll?"));
		Click("NO");
		Assert.Contains("Continue Studies", Host.Buttons());
		Assert.True(File.Exists(Path.Combine(data, "CharacterCustomisation.xml")));

		Click("Begin New Course");
		Click("YES");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "IntroTutorial", 2f));
		Assert.False(PlayerPrefs.HasKey("CharacterCustomised"));
		Assert.Equal(new string[0], Directory.GetFiles(data, "*.xml"));
		// After the wipe the stats hold new-course values, and only one TamControl exists.
		Assert.Equal(85f, TamControl.Stats.Hunger);
		Assert.Equal(30f, TamControl.Stats.Education);
		Assert.Single(Object.FindObjectsOfType<TamControl>());
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ANewPlayerEnrollsAtOnceAndExitAsksFirst()
	{
		MainMenu();
		Click("Exit");
		Assert.Contains(Player.Drawn, d => d.Text == "Are you sure you want to quit?");
		Click("NO");
		// After NO the quit request stays unset; after YES it is set.
		Assert.False(Player.QuitRequested);
		Click("Exit");
		Click("YES");
		Assert.True(Player.QuitRequested);

		Click("Begin New Course");
		Assert.True(Player.RunUntil(() => Application.loadedLevelName == "IntroTutorial", 2f));
		Assert.Empty(Player.Errors);
	}
}
