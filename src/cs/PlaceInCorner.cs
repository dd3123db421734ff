/*
 * Places the object at the left edge and the top of a 16:9 area that is centred vertically on the
 * screen; getBorderDifference recomputes that vertical band.
 */
using UnityEngine;

//Is responsible for moving background elements to the corners correctly
public class PlaceInCorner : MonoBehaviour
{
	private float startHeight;
	private float startWidth;

	private float currentHeight;
	private float currentWidth;
	private float difference;

	void Start ()
	{
		startHeight = 1080.0f;
		startWidth = 1920.0f;

		currentHeight = Screen.height;
		currentWidth = Screen.width;

		// Example: a 1920x1200 screen scales 1080 by 1, which gives (1200−1080)/2 = 60 pixels
		// above and below. Screens wider than 16:9 give a negative value.
		difference = (currentHeight - startHeight * (1.0f / startWidth * currentWidth)) / 2;
		
		Vector3 location = new Vector3 (0, Screen.height - difference, 0);
		Vector3 position = Camera.main.ScreenToWorldPoint (location);
		position.z = 0;
		gameObject.transform.position = position;

	}

	void Update ()
	{

	}

	public float getBorderDifference ()
	{
		currentHeight = Screen.height;
		currentWidth = Screen.width;
		difference = (currentHeight - startHeight * (1.0f / startWidth * currentWidth)) / 2;
		return difference;
	}
}
