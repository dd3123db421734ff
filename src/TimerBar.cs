using UnityEngine;
using utils;
using System.Xml.Serialization;

public class TimerBar : MonoBehaviour {
	
	
	
	Vector3 orginalScale;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void Awake()
	{
		// Captured in Awake, before any Update has scaled it.
		orginalScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(MiniGame.CurrentState == MiniGame.State.game)
		{
			Vector3 v = orginalScale;
			// Only height follows the timer percentage; 25 gives a quarter of the original height.
			v.y *= (TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() / 100);
			transform.localScale = v;
		}
	}
}
