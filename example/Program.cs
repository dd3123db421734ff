// Starts the game in the stand-in for Unity: the splash screen, the title screen, then the set-up scene with the
// main menu. A player taps through the logos and the title; each scene loaded and the menu's buttons are printed.
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "appy-student-example");
		Player.Reset(data);
		Player.SceneLoaded += name => System.Console.WriteLine("Scene loaded: " + name);
		Opening.Register();
		Opening.KeepDownloadsLocal("http://127.0.0.1:8765");
		Player.LoadScene(Opening.SplashScene);
		Player.RunFor(1f);
		while (Application.loadedLevelName == Opening.SplashScene)
		{
			Player.Tap(new Vector2(640, 360));
			Player.RunFor(1f);
		}
		Player.Tap(new Vector2(640, 360));
		Player.RunUntil(() => Application.loadedLevelName == "SetUpScene", 10f);
		Player.RunFor(1f);
		System.Console.WriteLine("Main menu:");
		foreach (var button in Player.Drawn.Where(d => d.Kind == "Button"))
			System.Console.WriteLine("  " + button.Text + (button.Style == "GreyButton" ? " (greyed)" : ""));
		foreach (var error in Player.Errors) System.Console.WriteLine("Error: " + error);
	}
}
