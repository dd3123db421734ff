// Stand-in for the Unity engine (no Unity here): application, screen, time, input, debug log,
// PlayerPrefs (kept in a file under persistentDataPath), Resources (from the host's registry) and WWW (a real HTTP GET).
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = Path.GetTempPath();
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Always false in this stub, even where Unity would report true while running inside its
		/// editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static void LoadLevel(string name) { Player.RequestLevel(name); }
		public static void Quit() { Player.QuitRequested = true; }
		public static void OpenURL(string url) { Player.OpenedURLs.Add(url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields in this stub, whereas Unity's Screen.width and Screen.height are
		/// read-only properties that report the actual display size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Time
	{
		/// <summary>
		/// Every frame counts as exactly 1/60 s here, unlike Unity, which measures each frame.
		/// Time.time follows frameCount, so the 120th BeginFrame call gives 2 s.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float smoothDeltaTime { get { return 1f / 60f; } }
		public static float fixedDeltaTime { get { return 1f / 60f; } }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Reset() { time = 0f; frameCount = 0; }
		internal static void BeginFrame() { frameCount++; time = frameCount / 60f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Only four keys exist here, numbered 0 to 3 in the order they are declared. In Unity, KeyCode
	/// values follow key codes (Escape is 27 there), so a key stored as a number does not match
	/// between the two.
	/// </summary>
	public enum KeyCode { Escape, Return, R, J }

	public static class Input
	{
		internal static readonly bool[] buttons = new bool[3];
		private static readonly bool[] buttonsLastFrame = new bool[3];
		private static readonly bool[] buttonsThisFrame = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>();
		private static HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static bool GetMouseButton(int button) { return buttonsThisFrame[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsThisFrame[button] && !buttonsLastFrame[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttonsThisFrame[button] && buttonsLastFrame[button]; }
		public static bool GetKeyDown(KeyCode key) { return keysThisFrame.Contains(key) && !keysLastFrame.Contains(key); }

		internal static void Reset()
		{
			for (int i = 0; i < 3; i++) buttons[i] = buttonsLastFrame[i] = buttonsThisFrame[i] = false;
			keys.Clear(); keysLastFrame.Clear(); keysThisFrame.Clear();
			mousePosition = Vector3.zero; acceleration = Vector3.zero; touches = new Touch[0];
		}
		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++) buttonsThisFrame[i] = buttons[i];
			keysThisFrame = new HashSet<KeyCode>(keys);
		}
		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) buttonsLastFrame[i] = buttonsThisFrame[i];
			keysLastFrame = keysThisFrame;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write(message); }
		public static void LogError(object message) { Player.Errors.Add(message + ""); Write(message); }
		private static void Write(object message)
		{
			Player.Log.Add(message + "");
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values = new Dictionary<string, string>();
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(p => System.Uri.EscapeDataString(p.Key) + "=" + System.Uri.EscapeDataString(p.Value)));
		}
		internal static void Load()
		{
			values = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (var line in File.ReadAllLines(FilePath))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) values[System.Uri.UnescapeDataString(line.Substring(0, eq))] = System.Uri.UnescapeDataString(line.Substring(eq + 1));
			}
		}
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, System.Type type)
		{
			var found = Player.Resource(path)?.FirstOrDefault(type.IsInstanceOfType);
			return found ?? Placeholder(path, type);
		}
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, System.Type type)
		{
			string folder = path.TrimEnd('/') + "/";
			return Player.ResourcePaths().Where(p => p.Equals(path, System.StringComparison.OrdinalIgnoreCase) || p.StartsWith(folder, System.StringComparison.OrdinalIgnoreCase))
				.SelectMany(p => Player.Resource(p)).Where(type.IsInstanceOfType).ToArray();
		}
		/// <summary>Missing art: a blank asset of the asked type, named after the path.</summary>
		private static Object Placeholder(string path, System.Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Sprite) || type == typeof(Object)) return Sprite.Create(Texture2D.Blank(name), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f, name);
			if (type == typeof(Texture2D) || type == typeof(Texture)) return Texture2D.Blank(name);
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (type == typeof(RuntimeAnimatorController)) return new RuntimeAnimatorController { name = name };
			return null;
		}
	}

	/// <summary>A real HTTP GET, run in the background; the host's HostMap can send a URL's scheme and host elsewhere.</summary>
	public class WWW : System.IDisposable
	{
		private readonly System.Threading.Tasks.Task<(byte[] data, string error)> request;
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			string target = url;
			var mapped = Player.HostMap.Where(p => url.StartsWith(p.Key, System.StringComparison.OrdinalIgnoreCase)).OrderByDescending(p => p.Key.Length);
			foreach (var pair in mapped.Take(1)) target = pair.Value + url.Substring(pair.Key.Length);
			request = Get(target);
		}
		private static async System.Threading.Tasks.Task<(byte[], string)> Get(string target)
		{
			try
			{
				using (var client = new System.Net.Http.HttpClient { Timeout = System.TimeSpan.FromSeconds(10) })
				{
					var response = await client.GetAsync(target).ConfigureAwait(false);
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					return response.IsSuccessStatusCode ? (body, null) : (body, ((int)response.StatusCode) + " " + response.ReasonPhrase);
				}
			}
			catch (System.Exception e)
			{
				return (new byte[0], e.GetBaseException().Message);
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return Wait().error; } }
		public byte[] bytes { get { return Wait().data; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return Texture2D.FromPng(bytes, url); } }
		private (byte[] data, string error) Wait() { request.Wait(); return request.Result; }
		/// <summary>Unity releases the download's native buffers here; the stand-in has none to release.</summary>
		public void Dispose() { }
	}
}
