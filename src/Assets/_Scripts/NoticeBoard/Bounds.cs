/// <summary>
/// The notice board's extent in world units: the camera centres on its corners to view
/// safety (Left, Top), stats (Right, Top), events (Left, Bottom) and game info (Right, Bottom).
/// </summary>
[System.Serializable]
public struct Bounds
{
	public float Left;
	public float Top;
	public float Right;
	public float Bottom;

	public Bounds(float left, float top, float right, float bottom)
	{
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
	}
}
