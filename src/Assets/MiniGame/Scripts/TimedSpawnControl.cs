using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Timed spawn control. Will Spawn objects at random times based on a given time frame. Timer Spread adds a bounded
/// Static amount of randomness, so that all objects do not spawn at the same rate.
/// </summary>
public class TimedSpawnControl : MonoBehaviour {

	[SerializeField] private float timeBetweenSpawns;
	[SerializeField] private float percentSpread;
	[SerializeField] private bool useSpread;
	[SerializeField] private float minimumTime;
	[SerializeField] private float maximumTime;
	[SerializeField] private float deltaTimeBetweenSpawns;
	[SerializeField] private List<Spawner> spawners;
	[SerializeField] private bool spawnOnStart = false;

	private Timer spawnTimer;
	private float timeThisTime;

	// Use this for initialization
	void Start () {
		timeThisTime = timeBetweenSpawns;
		spawnTimer = new Timer(timeBetweenSpawns);
		if(spawnOnStart == true)
		{
			// spawners must not be empty. The int Random.Range excludes its maximum, so the index
			// runs from 0 to Count-1.
			spawners[Random.Range(0, spawners.Count)].Spawn();
		}
	}
	
	// Update is called once per frame
	protected void Update () 
	{
		if(MiniGame.CurrentState == MiniGame.State.game){
			// The base interval drifts by deltaTimeBetweenSpawns per second of play, so a negative
			// value shortens the gaps over time.
			timeThisTime += deltaTimeBetweenSpawns * Time.deltaTime;
			if(spawnTimer.Tick(true)) {
				
				spawners[Random.Range(0, spawners.Count)].Spawn();
	
			// A new length is picked only after a spawn, so the first interval is always
			// timeBetweenSpawns.
			spawnTimer.TimerLength= getNewTimerLength(timeThisTime);
			}
		}
	}

	//use spread defines whether you want to use the spread or not

	private float getNewTimerLength(float currentTime)
	{
		float newTime;

		if(useSpread){
	
			float percent = percentSpread / 100f;
			// With percentSpread 20 and timeThisTime 2, the result lies between 1.6 and 2.4 before
			// clamping.
			newTime = timeThisTime + Random.Range((-timeThisTime)*percent, (timeThisTime)*percent);
		}
		else{
			newTime = currentTime;
		}
	
		// The clamp applies even when spread is off.
		newTime = Mathf.Clamp(newTime, minimumTime, maximumTime);
		return newTime;
	}
}
