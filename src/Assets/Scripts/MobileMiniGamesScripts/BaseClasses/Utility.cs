using UnityEngine;

/// <summary>
/// Helpers shared by the scenes. GUI code is laid out on a 1280x720 design screen
/// and scaled onto the real screen with the GUI scaling matrix.
/// </summary>
public static class Utility
{
	/// <summary>
	/// The size of the screen the GUI was designed on.
	/// </summary>
	public static Vector2 DevScreenSize
	{
		get { return new Vector2(1280f, 720f); }
	}

	/// <summary>
	/// The letter-box border, in design units, of a 16:9 picture fitted into the real screen
	/// while the GUI scaling matrix is set.
	/// </summary>
	public static Vector2 ScreenDifference
	{
		get
		{
			Vector2 scale = getScale();
			float fit = Mathf.Min(scale.x, scale.y);
			return new Vector2(DevScreenSize.x * (1f - fit / scale.x), DevScreenSize.y * (1f - fit / scale.y));
		}
	}

	/// <summary>
	/// The matrix that maps design coordinates onto the real screen.
	/// </summary>
	public static Matrix4x4 GetGUIScalingMatrix()
	{
		Vector2 scale = getScale();
		return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale.x, scale.y, 1f));
	}

	public static void SetGUIScalingMatrix()
	{
		GUI.matrix = GetGUIScalingMatrix();
	}

	public static void ResetGUIScalingMatrix()
	{
		GUI.matrix = Matrix4x4.identity;
	}

	/// <summary>
	/// The mouse position in design GUI coordinates (origin top left).
	/// </summary>
	public static Vector2 GetScaledMousePosition()
	{
		Vector2 scale = getScale();
		Vector3 mouse = Input.mousePosition;
		return new Vector2(mouse.x / scale.x, (Screen.height - mouse.y) / scale.y);
	}

	/// <summary>
	/// A GUI rectangle in design coordinates, of the given size, centred on the world position.
	/// </summary>
	public static Rect GetRectFromWorldPosition(Transform worldPosition, float width, float height)
	{
		Vector2 scale = getScale();
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(worldPosition.position);
		float x = screenPoint.x / scale.x;
		float y = (Screen.height - screenPoint.y) / scale.y;
		return new Rect(x - width / 2f, y - height / 2f, width, height);
	}

	/// <summary>
	/// The height, in screen pixels, of the border above (and below) a 16:9 picture that fills the screen's width.
	/// </summary>
	public static float getBorderDifference()
	{
		float startHeight = 1080.0f;
		float startWidth = 1920.0f;
		return (Screen.height - startHeight * (1.0f / startWidth * Screen.width)) / 2;
	}

	/// <summary>
	/// Instantiates the prefab at the transform's position and rotation.
	/// </summary>
	public static GameObject InstantiateAPrefabLikeTransform(Transform like, GameObject prefab)
	{
		return (GameObject)Object.Instantiate(prefab, like.position, like.rotation);
	}

	private static Vector2 getScale()
	{
		return new Vector2(Screen.width / DevScreenSize.x, Screen.height / DevScreenSize.y);
	}
}
