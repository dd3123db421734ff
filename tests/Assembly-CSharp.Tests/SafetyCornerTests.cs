/*
 * SafetyFeedServer is an xUnit class fixture. It finds the stubs/safety-feed folder by walking up
 * from the test binaries, serves it with python3's http.server on a free loopback port, and blocks
 * until that port accepts connections. SafetyCornerTests share one such server, point the game's
 * downloads at its Url and open the notice board. They step frames in real time until the text
 * downloader is done, then move to the safety view and check the posters, the wrapped and
 * scrollable feed, and the saved copy. Dispose kills the server after the class's tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stand-in for the campus news and poster servers: stubs/safety-feed served on 127.0.0.1 by Python's http.server.</summary>
public sealed class SafetyFeedServer : System.IDisposable
{
	/// <summary>
	/// Url is the server's base address; Folder is the directory it serves, used to read the
	/// expected feed file.
	/// </summary>
	public readonly string Url, Folder;
	private readonly System.Diagnostics.Process server;

	public SafetyFeedServer()
	{
		// Walks up one directory at a time until stubs/safety-feed exists. If no ancestor has it,
		// GetDirectoryName eventually returns null and Path.Combine throws.
		string dir = System.AppContext.BaseDirectory;
		while (!System.IO.Directory.Exists(System.IO.Path.Combine(dir, "stubs", "safety-feed"))) dir = System.IO.Path.GetDirectoryName(dir);
		Folder = System.IO.Path.Combine(dir, "stubs", "safety-feed");
		int port = FreePort();
		var start = new System.Diagnostics.ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 " + port)
		{
			WorkingDirectory = Folder,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		server = System.Diagnostics.Process.Start(start);
		// Both streams are redirected, so they are drained asynchronously with handlers that
		// discard the lines; otherwise a full pipe could block the server.
		server.OutputDataReceived += (s, e) => { };
		server.ErrorDataReceived += (s, e) => { };
		server.BeginOutputReadLine();
		server.BeginErrorReadLine();
		Url = "http://127.0.0.1:" + port;
		// Up to 100 connection attempts 100 ms apart, about ten seconds in all. The constructor
		// returns on the first success and otherwise ends quietly, leaving the tests to fail on
		// download.
		for (int i = 0; i < 100; i++)
		{
			try { new System.Net.Sockets.TcpClient("127.0.0.1", port).Dispose(); return; }
			catch (System.Net.Sockets.SocketException) { System.Threading.Thread.Sleep(100); }
		}
	}

	/// <summary>
	/// Port 0 lets the system pick a free loopback port. The listener is stopped so the port can be
	/// reused, though nothing holds it until the server binds.
	/// </summary>
	public static int FreePort()
	{
		var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public void Dispose()
	{
		server.Kill();
		server.WaitForExit();
	}
}

/// <summary>
/// IClassFixture gives every test in this class the same server instance.
/// </summary>
public class SafetyCornerTests : IClassFixture<SafetyFeedServer>
{
	private readonly SafetyFeedServer server;

	public SafetyCornerTests(SafetyFeedServer server) { this.server = server; }

	private static string Shown() { return NoticeBoardScene.Text("Feed Text").text; }

	/// <summary>Plays frames until the condition holds, waiting for the network in real time.</summary>
	private static bool Until(System.Func<bool> condition)
	{
		// Uses a real-time clock because downloads finish on wall time, not game time. The
		// 15-second cap and the 5 ms sleep between frames let network work progress; the final
		// re-check returns false on timeout.
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!condition() && clock.Elapsed.TotalSeconds < 15)
		{
			Player.Step();
			System.Threading.Thread.Sleep(5);
		}
		return condition();
	}

	private static void OpenSafetyView(bool internet, System.Func<bool> downloaded)
	{
		NoticeBoardScene.Open(internet: internet);
		// Waits for the downloader to finish and for the caller's condition before switching the
		// board camera to the safety view.
		Assert.True(Until(() => !SafetyTextDownloader.Instance.DownloadingMessage && downloaded()));
		NoticeBoardScene.Load(NoticeBoardCamera.TravelState.safety);
	}

	[Fact]
	public void TheSafetyViewShowsTheDownloadedPostersAtThePlaceholdersSizeAndTheFeedWrappedAndScrollable()
	{
		Host.Start();
		Opening.KeepDownloadsLocal(server.Url);
		OpenSafetyView(true, () => NoticeBoardMessageManager.Instance.SmallPoster1 && NoticeBoardMessageManager.Instance.SmallPoster2 && NoticeBoardMessageManager.Instance.LargePoster1);

		// Each poster is given as its field, expected sprite name and size. Texture size times
		// local scale must equal that size, e.g. a downloaded poster scaled to 200 × 300.
		foreach (var (field, name, width, height) in new[] { ("smallPoster1", "SpritePoster1", 200, 300), ("smallPoster2", "SpritePoster2", 200, 300), ("largePoster", "LargePoster1", 200, 250) })
		{
			var poster = (SpriteRenderer)NoticeBoardScene.Named[field];
			Assert.Equal(name, poster.sprite.name);
			Assert.Equal(width, poster.sprite.texture.width * poster.transform.localScale.x, 3);
			Assert.Equal(height, poster.sprite.texture.height * poster.transform.localScale.y, 3);
		}
		Assert.Equal("Stand-in safety news feed\n=======================\nWalk home with friends\nafter a night out and\n", Shown());
		// The raw feed file is kept in the savedWebData pref, which is what the offline test falls
		// back to.
		Assert.Equal(System.IO.File.ReadAllText(System.IO.Path.Combine(server.Folder, "feed.html")), PlayerPrefs.GetString("savedWebData"));

		var scroller = NoticeBoardScene.Named["Scroller"].transform;
		float top = scroller.position.y;
		Vector2 feed = Camera.main.WorldToScreenPoint(NoticeBoardScene.Safety);
		// A 100-pixel upward swipe across the feed scrolls it: the camera stays in the safety
		// view, the heading leaves the text, and the scroller moves down.
		Player.Swipe(feed - Vector2.up * 50f, feed + Vector2.up * 50f);
		Player.RunFor(1f);
		Assert.Equal(NoticeBoardCamera.TravelState.safety, NoticeBoardControl.NBCamera.CameraTravelState);
		Assert.DoesNotContain("Stand-in", Shown());
		Assert.True(scroller.position.y < top);
		feed = Camera.main.WorldToScreenPoint(NoticeBoardScene.Safety);
		Player.Swipe(feed - Vector2.up * 50f, feed + Vector2.up * 50f);
		Player.RunFor(2f);
		// A second swipe brings the closing paragraph into view, wrapped in the same way.
		Assert.Equal("Keep your phone charged\nand tell someone where\nyou are going tonight.\n", Shown().Substring(Shown().IndexOf("Keep")));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AWebImageIsPutOnItsSprite()
	{
		Host.Start();
		var image = new GameObject("Web Image", typeof(SpriteRenderer));
		// The path is set before the first frame, so the download starts from it.
		Player.Set(image.AddComponent<SetTextureFromURL>(), "path", server.Url + "/poster3.png");
		Assert.True(Until(() => image.GetComponent<SpriteRenderer>().sprite != null));
		// The downloaded image ends up as a sprite 2 by 2.5 world units in size.
		Assert.Equal(new Vector2(2f, 2.5f), (Vector2)image.GetComponent<SpriteRenderer>().sprite.bounds.size);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WithTheServerStoppedOrTheInternetOffTheSavedTextShows(bool internet)
	{
		Host.Start();
		// A port just freed by FreePort has no server, so the download fails while the internet
		// flag is on, and the internet-off case fails before trying.
		Opening.KeepDownloadsLocal("http://127.0.0.1:" + SafetyFeedServer.FreePort());
		PlayerPrefs.SetString("savedWebData", "Saved news");
		OpenSafetyView(internet, () => true);
		Player.RunFor(0.5f);
		Assert.Equal("Saved news\n", Shown());
		// With no download, the saved pref text shows with a trailing newline and the large poster
		// keeps its placeholder sprite.
		Assert.Equal("Placeholder largePoster", ((SpriteRenderer)NoticeBoardScene.Named["largePoster"]).sprite.name);
		Assert.Empty(Player.Errors);
	}
}
