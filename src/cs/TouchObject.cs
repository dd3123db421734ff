using UnityEngine;

//Is responsible for identifying Multitouch and Del touches on a Person
public class TouchObject : MonoBehaviour
{
	public Transform target;
	public int fingerID;
	private bool busy;

	void Start ()
	{
		fingerID = -1;
	}
	
	void FixedUpdate ()
	{
		// An x of -90 or less counts as released. Clearing busy and the finger lets a person claim
		// this object again.
		if(transform.position.x <= -90)
		{
			busy = false;
			fingerID = -1;
		}
	}

	public bool isBusy ()
	{
		return busy;
	}

	public void setToBusy ()
	{
		busy = true;
	}
}
