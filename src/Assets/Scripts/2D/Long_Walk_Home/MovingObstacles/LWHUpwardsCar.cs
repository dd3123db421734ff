/*
 * Its local downward scroll carries it up the screen because it is spawned turned 180 degrees, and
 * it keeps moving while off screen.
 */
using UnityEngine;

public class LWHUpwardsCar : LWHMovingObstacle
{
	void Start()
	{
		speedMultiplier = 1;
		base.initializeObstacle();
	}

	void Update()
	{
		updateObstacle(false);
	}
}
