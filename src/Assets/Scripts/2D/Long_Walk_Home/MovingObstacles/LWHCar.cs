using UnityEngine;

public class LWHCar : LWHMovingObstacle
{
	// Use this for initialization
	void Start ()
	{
		// A nonzero multiplier makes updateObstacle drive the car down at ChunkSpeed, but only
		// while it is visible.
		speedMultiplier = 1 ;
		base.initializeObstacle() ;
	}
	
	// Update is called once per frame
	void Update ()
	{
		updateObstacle(true) ;
	}
}
