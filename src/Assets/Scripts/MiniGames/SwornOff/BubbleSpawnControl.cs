using UnityEngine;

public class BubbleSpawnControl : MonoBehaviour 
{

#region Constants
	/// <summary>
	/// Maximum length of the game, used for difficulty calculations. 
	/// </summary>
	private const float MAX_GAME_TIME = 30f;

	/// <summary>
	/// The time between two stagger spawns. 
	/// </summary>
	private const float STAGGER_TIMER = 0.5f;

	/// <summary>
	/// The number of times each white bubble prefab is instanced into the pool. 
	/// </summary>
	private const int MAX_WHITE_BUBBLES = 2;

	/// <summary>
	/// The number of times each grey bubble prefab is instanced into the pool. 
	/// </summary>
	private const int MAX_GREY_BUBBLES = 3;
#endregion // Constants



#region Variables
	/// <summary>
	/// Reference to the MiniGame that's using this spawning system. 
	/// </summary>
	[SerializeField]
	private CloudNinja minigame;

	/// <summary>
	/// The pool of bubble instances we have to work with. 
	/// </summary>
	private Bubble[] bubblePool;

	/// <summary>
	/// List of all our spawners in the scene.
	/// </summary>
	private BubbleSpawner[] spawners;

	/// <summary>
	/// The cooldown timer between activating spawners.
	/// </summary>
	private float spawnTimer;

	/// <summary>
	/// The game timer which is used to trigger difficulty spawning cycles, also adds a punch to the mini game. 
	/// </summary>
	private Timer gameTimer;

	/// <summary>
	/// If we're activating the maximum amount of spawners per spawn cycle, we need to stagger the spawning. 
	/// </summary>
	private bool staggerSpawn;
#endregion //Variables

#region Monobehaviour
	// Use this for initialization
	private void Start ()
	{
		//initialise the game timwer to the maximum allocated time...
		gameTimer = new Timer(MAX_GAME_TIME);

		//Set the spawn timer, initalising to one and a half seconds so that the spawners can be initialised...
		spawnTimer = 1.5f;

		//Hand this controller to all child spawners...
		spawners = GetComponentsInChildren<BubbleSpawner>();
		// Spawners must know this controller before their first Spawn, which draws from this pool.
		for(int i = 0; i < spawners.Length; i ++)
		{
			spawners[i].SpawnController = this;
		}

		//Now we spawn our bubble pool...
		CreateBubblePool();
	}

	private void CreateBubblePool()
	{
		GameObject[] prefabs = Resources.LoadAll<GameObject>("Prefabs/CloudNinja/Bubbles/White");
		GameObject[] greyBubbles = Resources.LoadAll<GameObject>("Prefabs/CloudNinja/Bubbles/Grey");
		// There are two copies of each white prefab and three of each grey one; for example, 3
		// white and 2 grey prefabs give 6 + 6 = 12 slots.
		bubblePool = new Bubble[(MAX_WHITE_BUBBLES * prefabs.Length) + MAX_GREY_BUBBLES * greyBubbles.Length];

		int index = 0;
		GameObject temp = null;

		// Passes 0 and 1 add the white copies and passes 2 to 4 the grey ones, so index ends
		// exactly at the pool length.
		for(int i = 0; i < MAX_WHITE_BUBBLES + MAX_GREY_BUBBLES; i ++)
		{
			if(i < MAX_WHITE_BUBBLES)
			{
				//First, instance half white bubbles...
				for(int j = 0; j < prefabs.Length; j ++)
				{
					temp = (GameObject)Instantiate(prefabs[j]);
					temp.SetActive(false);

					temp.transform.parent = transform;
					// Every prefab needs a Bubble component; a null slot would throw in
					// GetBubbleInstance.
					bubblePool[index] = temp.GetComponent<Bubble>();

					index ++;
				}
			}
			else
			{
				//Now spawn the bubbles...
				for(int j = 0; j < greyBubbles.Length; j ++)
				{
					temp = (GameObject)Instantiate(greyBubbles[j]);
					temp.SetActive(false);
					
					temp.transform.parent = transform;
					bubblePool[index] = temp.GetComponent<Bubble>();
					
					index ++;
				}
			}
		}
	}

	// Update is called once per frame
	private void Update ()
	{
		//Always update the game timer...
		gameTimer.Tick(false);

		//Spawn timer updates...
		if(spawnTimer > 0)
		{
			// Once the timer reaches zero, TriggerSpawn runs every frame until something sets the
			// timer again.
			spawnTimer -= Time.deltaTime;
		}
		else
		{
			//Otherwise we trigger a spawn cycle...
			TriggerSpawn();
		}
	}
#endregion //Monobehaviour

#region Helpers

	private void TriggerSpawn()
	{
		// Without stagger, every flagged spawner fires in one frame and a new cycle is set
		// straight after. With stagger, one fires every 0.5 seconds, and the cycle is reset only
		// when none are left flagged.
		for(int i = 0; i < spawners.Length; i ++)
		{
			if(spawners[i].SpawnNextCycle == true)
			{
				//Spawn...
				spawners[i].Spawn();

				//Reset the timer...
				if(staggerSpawn)
				{
					spawnTimer = STAGGER_TIMER;
					return;
				}
			}
		}

		//If we had no bubbles to spawn, we need to reset the bubbles..
		SetSpawnCycle();
	}

	/// <summary>
	/// Fewer spawners are flagged while the timer percentage is high. At 0.45 or below, four are
	/// flagged, cycles restart after 0.8 seconds, and staggering stays on from then on, since
	/// nothing here clears it.
	/// </summary>
	private void SetSpawnCycle()
	{
		float percentage = gameTimer.GetDecimalPercentage();
		float spawnRate = 4f;

		if(percentage > 0.8f)
		{
			ActivateRandomSpawner(1);
		}
		else if(percentage > 0.6f)
		{
			ActivateRandomSpawner(2);
		}
		else if(percentage > 0.45f)
		{
			ActivateRandomSpawner(3);
		}
		else
		{
			//We've past...
			ActivateRandomSpawner(4);
			spawnRate = 0.8f;
			staggerSpawn = true;
		}

		spawnTimer = spawnRate;
	}

	/// <summary>
	/// This re-rolls until it finds an unflagged spawner, so at least spawnerCount unflagged
	/// spawners must exist or the loop never ends; the last phase needs four.
	/// </summary>
	private void ActivateRandomSpawner(int spawnerCount)
	{
		for(int i = 0; i < spawnerCount; i ++)
		{
			int r = Random.Range(0, spawners.Length);

			while(spawners[r].SpawnNextCycle)
			{
				r = Random.Range(0, spawners.Length);
			}

			spawners[r].SpawnNextCycle = true;
		}
	}

	/// <summary>
	/// Returns the first inactive bubble of the requested polarity, or null when all are in use;
	/// callers must check for null.
	/// </summary>
	public Bubble GetBubbleInstance(bool positiveBubble)
	{
		for(int i = 0; i < bubblePool.Length; i ++)
		{
			if(bubblePool[i].gameObject.activeSelf == false && bubblePool[i].IsPositiveBubble == positiveBubble)
			{
				return bubblePool[i];
			}
		}

		Debug.LogWarning("No reusable bubble instances could be found in pool.");
		return null;
	}
#endregion //Helpers
}
