using UnityEngine;

public class TimerPosition : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		transform.position = Camera.main.ScreenToWorldPoint(new Vector2(150, Screen.height - 150));
		// Places the timer 150 pixels in from the top-left corner. An input z of 0 lands on the
		// camera's plane, so z is forced to 0.
		transform.position = new Vector3 (transform.position.x, transform.position.y, 0);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
