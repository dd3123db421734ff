/*
 * OnTouchDown arms the button and OnAnyEndedTouch disarms it. OnTouchUp, while armed, stores the
 * touch and calls OnButtonTouched for subclasses.
 */
using UnityEngine;

public class SpriteButton : MonoBehaviour
{
	bool touched;
	
	protected TouchInfo lastTouch;
	void OnTouchDown( TouchInfo touch )
	{
		touched = true;
	}
	
	void OnAnyEndedTouch( TouchInfo touch )
	{
		touched = false;
	}
	
	void OnTouchUp( TouchInfo touch )
	{
		if( touched )
		{
			this.lastTouch = touch;
			OnButtonTouched();
		}
	}
	
	protected virtual void OnButtonTouched()
	{
		
	}
}
