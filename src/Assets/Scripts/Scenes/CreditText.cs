using UnityEngine;

public class CreditText : MonoBehaviour
{
    private const float SCROLL_SPEED = 1.5f;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The text rises 1.5 units per second, whatever the frame rate.
        this.transform.position += Vector3.up * SCROLL_SPEED * Time.deltaTime;
	}
}
