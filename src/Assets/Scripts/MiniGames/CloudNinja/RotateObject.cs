using UnityEngine;

public class RotateObject : MonoBehaviour 
{
	[SerializeField]
	private float anglePerSecond;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Rotate takes degrees, so this spins anglePerSecond degrees per second about z at any
		// frame rate.
		transform.Rotate(0, 0, anglePerSecond * Time.deltaTime);
	}
}
