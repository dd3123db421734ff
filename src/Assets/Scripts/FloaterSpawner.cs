/*
 * Every two seconds, picks a random inactive MenuFloater from those found at Start and initializes
 * it at the current spawner. It then moves to a different random spawner for the next spawn.
 */
using UnityEngine;

public class FloaterSpawner : MonoBehaviour {

	[SerializeField] Transform[] spawners;
	[SerializeField] MenuNinja   menuNinja;

	private const float SPAWN_INTERVAL = 2f;

	public MenuFloater[] Floaters { get; private set;}

	private int spawnIndex;
	private float spawnTimer;
	private int lastSpawnIndex;

	// Use this for initialization
	void Start () {
		Floaters = (MenuFloater[])Object.FindObjectsOfType (typeof(MenuFloater));
		lastSpawnIndex = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// The timer restarts at two seconds on every spawn attempt, including attempts where no
		// floater is free.
		if(spawnTimer > 0)
			spawnTimer -= Time.deltaTime;

		else
		{
			SpawnFloater ();
		}
	}

	void SpawnFloater()
	{
		spawnTimer = SPAWN_INTERVAL;

		// Inactive floaters are packed at the front of this array, and the random pick is drawn
		// only from that packed range.
		MenuFloater[] inactiveFloaters  = new MenuFloater[Floaters.Length];

		int inactiveCount = 0;
		foreach(MenuFloater floater in Floaters)
		{
			if(!floater.IsActive)
			{
				inactiveFloaters[inactiveCount] = floater;
				inactiveCount ++;
			}
		}

		int randomInactive = Random.Range (0, inactiveCount);
		// With no inactive floaters the range is empty and the check short-circuits, so nothing
		// spawns.
		if(inactiveCount > 0 && !inactiveFloaters[randomInactive].IsActive)
		{
			Vector2 spawnPosition = spawners[spawnIndex].position;

			
			inactiveFloaters[randomInactive].Initialize (spawnPosition);

			// Re-rolls until a different spawner comes up, so two consecutive spawns never use the
			// same spawner.
			while(lastSpawnIndex == spawnIndex)
			{
				spawnIndex = Random.Range(0, spawners.Length);
			}
			
			lastSpawnIndex = spawnIndex;
		}

	}

}
