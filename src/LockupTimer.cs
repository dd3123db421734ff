/*
 * Rotates this transform about z in proportion to the current timed game's timer percentage during
 * the game state, so 50% gives 180 degrees. It starts unrotated.
 */
using UnityEngine;
using System.Xml.Serialization;
using utils;

public class LockupTimer : MonoBehaviour {

	
	void Awake () {
		transform.rotation = Quaternion.identity;
	}
	
	// Update is called once per frame
	void Update (){

		if(MiniGame.CurrentState == MiniGame.State.game)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0,0,360 * (TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() / 100 )));
		}
		
	}

}
