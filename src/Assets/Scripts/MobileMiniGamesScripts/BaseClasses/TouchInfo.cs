using UnityEngine;

/// <summary>
/// Touch info.
/// 
/// This is used in every class that is touchable.
/// It allows the touchable classes to have access to the same information and so is the easiest way to pass around the information for touches
/// </summary>
public class TouchInfo  
{
		
	public TouchInfo( Vector2 touchPosition, Vector2 deltaTouchPosition, TouchPhase phase)
	{
		TouchPosition = touchPosition;
		DeltaTouchPosition = deltaTouchPosition;
		Phase = phase;
	}
	
	public Vector2 TouchPosition{ get; private set;}
	public Vector2 DeltaTouchPosition{ get; private set;}
	public TouchPhase Phase{ get; private set;}


	// Convert the touch to a world point
	public Vector3 GetTouchToWorldPosition()
	{
		// Uses the main camera. The Vector2 gives z = 0, so the point lies at the camera's own
		// depth.
		return Camera.main.ScreenToWorldPoint(TouchPosition);
	}

	/// <summary>
	/// Phase is the only value that changes after construction, so one object can follow a touch
	/// through its phases.
	/// </summary>
	public void SetPhase( TouchPhase phase )
	{
		Phase = phase;

	}
}
