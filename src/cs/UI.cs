/*
 * Every frame, moves the object to the point 20% across and 90% up the screen, on the world plane
 * z = 0.
 */
using UnityEngine;

public class UI : MonoBehaviour
{
	
	void Start ()
	{
	
	}

	void Update ()
	{
		Vector3 location = new Vector3 (Screen.width * 0.2f, Screen.height * 0.9f, 0);
		Vector3 position = Camera.main.ScreenToWorldPoint (location);
		position.z = 0;
		transform.position = position;
	}
}
