// Stand-in for the Unity engine (no Unity here): renderers, sprites, textures, text, camera, animator,
// audio and particles. Nothing is drawn: each keeps the values the game sets, as the engine would hold them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		internal static Texture2D Blank(string name) { return new Texture2D(100, 100) { name = name }; }
		/// <summary>A texture from PNG bytes: its size is read from the PNG header; anything else is an 8x8 error texture, as Unity gives.</summary>
		internal static Texture2D FromPng(byte[] data, string name)
		{
			bool png = data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			if (!png) return new Texture2D(8, 8) { name = name };
			int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return new Texture2D(w, h) { name = name };
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Bounds bounds
		{
			get
			{
				var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				var center = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return Create(texture, rect, pivot, pixelsPerUnit, texture != null ? texture.name : "");
		}
		internal static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, string name)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = name };
		}
		internal static Sprite Blank(string name, int width, int height)
		{
			return Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100f, name);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		private bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public Material material = new Material();
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public int sortingOrder;
		/// <summary>Seen by an enabled camera: its bounds overlap the camera's view.</summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy && !gameObject.isAsset && Camera.Sees(bounds); } }
		/// <summary>World bounds: the sprite's size (or a unit square) at the object's position and scale.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f));
			}
		}
		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			material = new Material { color = ((Renderer)source).material.color };
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = sprite.bounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), 0f));
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor = Color.black;
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		/// <summary>The enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return Player.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		/// <summary>
		/// This and WorldToScreenPoint treat the camera as orthographic and unrotated and span the
		/// whole screen, while Unity's versions follow the camera's rotation, its perspective or
		/// orthographic projection and its viewport.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((p.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}
		internal static bool Sees(Bounds b)
		{
			return Player.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Any(c => c != null && c.enabled && c.InView(b));
		}
		private bool InView(Bounds b)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = orthographicSize * aspect;
			return b.max.x >= c.x - w && b.min.x <= c.x + w && b.max.y >= c.y - h && b.min.y <= c.y + h;
		}
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	/// <summary>Keeps its parameters; the host sets the current state (there are no animation clips here).</summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		/// <summary>The parameters as the game set them.</summary>
		private readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
		/// <summary>The state the host says layer 0 is in.</summary>
		internal string CurrentState = "";

		public void SetInteger(string name, int value) { Parameters[name] = value; }
		public void SetBool(string name, bool value) { Parameters[name] = value; }
		public int GetInteger(string name) { return Parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
		public bool GetBool(string name) { return Parameters.TryGetValue(name, out var v) && v is bool b && b; }
		/// <summary>
		/// The layer argument is ignored and every layer reports the one state the host set; Unity
		/// keeps a state per layer, and its IsName also matches the layer-qualified path of the
		/// state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = CurrentState }; }
		public void Play(string state) { CurrentState = state; }
	}

	public class AudioClip : Object
	{
		internal float seconds = 1f;
		public float length { get { return seconds; } }
	}

	/// <summary>Plays for the clip's length of game time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool playOnAwake = true;
		private float playingUntil = -1f;

		/// <summary>
		/// Runs on Time.time, so Time.timeScale stretches or freezes playback here; in Unity audio
		/// keeps playing at its own rate whatever the time scale.
		/// </summary>
		public bool isPlaying { get { return playingUntil >= 0f && Time.time < playingUntil; } }
		public void Play() { playingUntil = Time.time + (clip != null ? clip.seconds : 0f); }
		public void Stop() { playingUntil = -1f; }
		/// <summary>A one-shot object at that position playing the clip at that volume, destroyed after the clip's length.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}
		internal override void EngineAwake() { if (playOnAwake && clip != null) Play(); }
	}

	public class ParticleSystem : Component
	{
		private bool playing = true;
		public Color startColor = Color.white;
		public float gravityModifier;
		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// With no pause here, isStopped is just the opposite of isPlaying; in Unity a paused
		/// system reports both as false.
		/// </summary>
		public bool isStopped { get { return !playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only runs the constructor; Unity's CreateInstance also calls the new object's Awake and
		/// OnEnable.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public static class LayerMask
	{
		/// <summary>The layers the game names, in a fixed order.</summary>
		private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "TouchObject", "Person", "Phone", "Sheep" };
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(layers, layerName); }
	}
}
