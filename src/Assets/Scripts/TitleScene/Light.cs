using UnityEngine;

public class Light : MonoBehaviour
{
	Transform transform;
	// Use this for initialization
	void Start()
	{
		// Places the light at the bottom-right screen corner, with z at 0.
		Vector3 position = new Vector3(Screen.width, 0.0f, 0.0f);

		Vector3 screenPosition = Camera.main.ScreenToWorldPoint(position);
		screenPosition.z = 0.0f;

		gameObject.transform.position = screenPosition;

		transform = gameObject.transform;

	}
	
	// Update is called once per frame
	void Update()
	{
		// Spins about 10 degrees per second around Z.
		transform.Rotate(0.0f, 0.0f, Time.smoothDeltaTime * 10.0f);
	}
}
