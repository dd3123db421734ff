/*
 * Base for objects that join the manager's reset handshake: each registers once, resets once per
 * Resetting phase by raising the reset count, and re-arms when play resumes.
 */
using UnityEngine;

public class LWHObjectToReset : MonoBehaviour {
	protected bool objectBeenReset ;

	protected virtual void initializeObstacle()
	{
		LWHManager.Instance.NoOfMovingObjects++ ;
		objectBeenReset = false ;
	}

	protected virtual void updateObstacle()
	{
		if(LWHManager.Instance.CurrentGameState == LWHMiniGameState.Resetting && !objectBeenReset)
		{
			resetObject() ;
		}
		else if(LWHManager.Instance.CurrentGameState == LWHMiniGameState.Playing && objectBeenReset)
		{
			objectBeenReset = false ;
		}
	}

	// Reset Object
	protected virtual void resetObject()
	{
		objectBeenReset = true ;
		LWHManager.Instance.NoOfMovingObjectReset++ ;
	}
}
