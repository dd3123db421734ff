/*
 * Adds scrolling to the reset base: while playing, the object moves down at the manager's chunk
 * speed times speedMultiplier. On reset it returns to the position recorded at initialization.
 */
using UnityEngine;

public class LWHMovingObstacle : LWHObjectToReset
{
	[SerializeField] protected GameObject audio ;

	protected Vector3    spawnPosition ;
	protected float      speedMultiplier;
	private bool firstVisible = true;

	protected override void initializeObstacle()
	{
		base.initializeObstacle() ;
		spawnPosition      = transform.position       ;
		transform.localPosition     = transform.position       ;
	}

	protected void updateObstacle(bool checkRenderer)
	{
		base.updateObstacle() ;
		if(LWHManager.Instance.CurrentGameState == LWHMiniGameState.Playing)
		{
			if(checkRenderer)
			{
				// With checkRenderer, the audio prefab is spawned once each time the object comes
				// on screen, and scrolling is skipped while it is off screen.
				if(!renderer.isVisible)
				{
					firstVisible = true;
				}
				else if(firstVisible)
				{
					if(audio != null)
					{
						Instantiate(audio);
					}
					firstVisible = false;
				}
			}
			// A zero speedMultiplier means this class never moves the object itself.
			if(speedMultiplier != 0)
			{
				if(checkRenderer && !renderer.isVisible)
				{
					return;
				}

				transform.Translate(Vector3.down * Time.deltaTime * (LWHManager.Instance.ChunkSpeed * speedMultiplier));
			}
		}
	}

	protected override void resetObject()
	{
		base.resetObject() ;
		transform.localPosition = spawnPosition ;
	}
}
