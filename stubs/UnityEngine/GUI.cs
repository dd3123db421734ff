// Stand-in for the Unity engine (no Unity here): immediate-mode GUI. Nothing is drawn or laid out: each call
// is recorded for the host, and a button returns true in the frame after the host clicks it by its text,
// its image's name, or (for a button with no text) its style's name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public float fixedWidth;
		public RectOffset margin = new RectOffset();
		public GUIStyle() { }
		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
		public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle[] customStyles = new GUIStyle[0];
		/// <summary>The named style; one the skin lacks is made and kept, so a host need not list every style.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			foreach (var s in new[] { box, button, label }.Concat(customStyles))
				if (s != null && string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return s;
			// Unity instead logs a warning that the style was not found and returns the skin's
			// error style, adding nothing to the skin.
			var style = new GUIStyle { name = styleName };
			customStyles = customStyles.Concat(new[] { style }).ToArray();
			return style;
		}
	}

	public class RectOffset
	{
		public int left;
		public RectOffset() { }
	}

	public sealed class GUILayoutOption { }

	public static class GUIUtility
	{
		/// <summary>Turns GUI.matrix about a point on the screen.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class GUI
	{
		private static GUISkin current;
		private static readonly GUISkin defaultSkin = new GUISkin { name = "Default" };
		internal static readonly List<string> pendingClicks = new List<string>();
		private static List<string> clicksThisFrame = new List<string>();
		private static List<Player.Drawing> drawing = new List<Player.Drawing>();
		internal static List<Player.Drawing> lastFrame = new List<Player.Drawing>();

		public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }
		public static Color color = Color.white;
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void Reset()
		{
			pendingClicks.Clear(); clicksThisFrame.Clear(); drawing.Clear(); lastFrame = new List<Player.Drawing>();
			current = null; color = Color.white; enabled = true; matrix = Matrix4x4.identity;
		}
		internal static void BeginFrame()
		{
			clicksThisFrame = pendingClicks.ToList();
			pendingClicks.Clear();
			drawing = new List<Player.Drawing>();
		}
		internal static void EndFrame()
		{
			foreach (var c in clicksThisFrame) Debug.Log("The host clicked \"" + c + "\" but no such button was drawn");
			clicksThisFrame.Clear();
			lastFrame = drawing;
		}

		/// <summary>
		/// Position, GUI.color and GUI.matrix leave no trace in the record, whereas Unity draws
		/// each control at its rectangle, tinted by the colour and transformed by the matrix.
		/// </summary>
		internal static void Record(string kind, string text, Texture image, GUIStyle style)
		{
			drawing.Add(new Player.Drawing { Kind = kind, Text = text ?? "", Image = image != null ? image.name : "", Style = style != null ? style.name : "" });
		}
		internal static bool Pressed(string text, Texture image, GUIStyle style)
		{
			Record("Button", text, image, style);
			if (!enabled) return false;
			string hit = clicksThisFrame.FirstOrDefault(c => (!string.IsNullOrEmpty(text) && c == text) || (image != null && c == image.name)
				|| (string.IsNullOrEmpty(text) && style != null && c == style.name));
			if (hit == null) return false;
			clicksThisFrame.Remove(hit);
			return true;
		}
		public static bool Button(Rect position, string text) { return Pressed(text, null, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pressed(text, null, style); }
		public static void Label(Rect position, string text) { Record("Label", text, null, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, null, style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", "", image, style); }
		public static void Box(Rect position, string text) { Record("Box", text, null, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", text, null, style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", "", image, style); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", "", image, null); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("Texture", "", image, null); }
		/// <summary>
		/// Does nothing here; in Unity a group moves the controls inside it to its rectangle's
		/// origin and clips them to it.
		/// </summary>
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text, null, GUI.skin.button); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed(text, null, style); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Pressed("", image, GUI.skin.button); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label", text, null, GUI.skin.label); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Label", text, null, style); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Record("Label", "", image, GUI.skin.label); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Box", text, null, style); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		/// <summary>
		/// Hands back the position it was given, so the view never scrolls; Unity returns the
		/// position after the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		/// <summary>
		/// An empty marker: the size asked for is dropped, while Unity's layout sizes the control
		/// by it.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxHeight(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
	}
}
