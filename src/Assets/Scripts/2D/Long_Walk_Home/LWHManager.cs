/*
 * Builds a vertical strip of level chunks at startup and scrolls it downward while the mini-game
 * plays, spawning cars that travel up the screen at random intervals. Awake loads every chunk
 * prefab from Resources and groups them by their ConditionsMet contents. It then chains instances
 * so that each next chunk is drawn from the group matching the previous chunk's
 * ConditionsRequired, and caps the strip with an end chunk. Update runs a small state machine:
 * Playing scrolls, Resetting waits until every registered moving object has reported its reset,
 * and Won or Lost end the mini-game. Other scripts reach the instance through Instance to change
 * its state, score and MoveLevel flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public enum LWHMiniGameState
{
	Playing,
	Resetting,
	Won,
	Lost
}

public enum ChunkConditions
{
	General,
	Corner,
	StreetCornerOnLeft,
	StreetCornerOnRight,
	BavementOnly
}

public class LWHManager : TimedMiniGame
{
	private const float              CHUNK_SPEED = 3.0f;
	/// <summary>
	/// Assigned in Awake, so Instance is only valid once this object's Awake has run.
	/// </summary>
	private static LWHManager        instance;

	public LWHMiniGameState CurrentGameState { get; set; }
	public bool MoveLevel { get; set; }
	/// <summary>
	/// Incremented once by each moving object in initializeObstacle; compared against
	/// NoOfMovingObjectReset to know when a reset has finished.
	/// </summary>
	public int NoOfMovingObjects { get; set; }
	/// <summary>
	/// Counts the objects that have called resetObject during the current Resetting phase; cleared
	/// when play resumes.
	/// </summary>
	public int NoOfMovingObjectReset { get; set; }

	public float CurrentScore { get; set; }
	public float WidthOfTile;
	[SerializeField] Transform studentTransform;
	[SerializeField] GameObject[] endChunks;
	public float LeftBound { get; private set; }
	public float RightBound { get; private set; }

	[SerializeField] GameObject[] hazards;
	[SerializeField] GameObject upwardsCar;
	[SerializeField] Vector3[] susPersonSpawnPoints;
	[SerializeField] Vector2 upwardsCarRandomLimits;
	[SerializeField] Vector3 upwardsCarSpawnPoint;
	[SerializeField] float heightOfChunk;
	[SerializeField] float widthOfChunk;
	[SerializeField] int noOfChunks;

	public float ChunkSpeedModifier { get; private set; }
	/// <summary>
	/// Base speed times the modifier, e.g. 3 * 1.0 = 3 normally and 3 * 1.4 = 4.2 after
	/// modifyDifficulty.
	/// </summary>
	public float ChunkSpeed {
		get { return CHUNK_SPEED * ChunkSpeedModifier; }
	}

	public Timer AfterStartDelayTime { get; private set; }

	LWHChunk[] chunkScripts;
	/// <summary>
	/// Arrays compare by reference as dictionary keys, so lookups go through keyInDictionary, which
	/// matches keys by their contents.
	/// </summary>
	Dictionary<ChunkConditions[ ], List<GameObject>>   chunks;
	Vector3 startingPosition;

	float upwardsCarTimer;
	float upwardsCarLimit;

	public static LWHManager Instance { get { return instance; } }

	void Awake()
	{
		ChunkSpeedModifier = 1.0f;
		AfterStartDelayTime = new Timer(1f);

		instance = this;
		CurrentGameState  = LWHMiniGameState.Playing;
		// Example: manager at x 0, WidthOfTile 2 and widthOfChunk 20 give LeftBound 0 + 1 + 2 = 3
		// and RightBound 20 - 2 - 2 = 16.
		LeftBound         = transform.position.x + WidthOfTile / 2 + 2;
		RightBound        = (transform.position.x + widthOfChunk) - WidthOfTile - 2;
		MoveLevel         = true;
		NoOfMovingObjects = 0;
		NoOfMovingObjectReset = 0;

		// Must run before createLevel, because getRandomChunk reads the chunks dictionary built
		// here.
		setupChunks();

		createLevel();

		upwardsCarLimit = UnityEngine.Random.Range(upwardsCarRandomLimits.x, upwardsCarRandomLimits.y);
	}

	void Start()
	{
		InitMinigame();
	}

	/// <summary>
	/// Harder mode: the scroll speed rises to 4.2 and the student drifts faster but earns score
	/// twice as fast.
	/// </summary>
	protected override void modifyDifficulty()
	{
		ChunkSpeedModifier = 1.4f;
		studentTransform.GetComponent<LWHStudent>().SetStumbleSpeed(4.5f, 2.0f);
	}

	void setupChunks()
	{
		GameObject[] chunkChunks = Resources.LoadAll<GameObject>("Prefabs/Long Walk Home/Chunks");

		chunks = new Dictionary<ChunkConditions[ ], List<GameObject>>();
		for(int i = 0; i < chunkChunks.Length; i++)
		{
			LWHChunk chunkScript = chunkChunks[ i ].GetComponent<LWHChunk>();

			// A prefab that lists no conditions is treated as General, so every prefab gets a
			// non-empty key to be grouped under.
			if(chunkScript.ConditionsMet.Length == 0)
			{
				chunkScript.ConditionsMet    = new ChunkConditions[ 1 ];
				chunkScript.ConditionsMet[ 0 ] = ChunkConditions.General;
			}

			if(chunkScript.ConditionsRequired.Length == 0)
			{
				chunkScript.ConditionsRequired = new ChunkConditions[ 1 ];
				chunkScript.ConditionsRequired[ 0 ] = ChunkConditions.General;
			}

			// Reuses an existing key with equal contents, so all prefabs with the same
			// ConditionsMet sequence share one list.
			ChunkConditions[ ] foundConditions  = keyInDictionary(chunkScript.ConditionsMet);
			if(foundConditions == null)
			{
				chunks.Add(chunkScript.ConditionsMet, new List<GameObject>());
				foundConditions = chunkScript.ConditionsMet;
			}

			chunks[ foundConditions ].Add(chunkChunks[ i ]);
		}
	}

	void createLevel()
	{
		// Only the noOfChunks regular chunks are stored here; the end chunk is not.
		chunkScripts = new LWHChunk[ noOfChunks ];

		//Create first chunk
		Vector3 position = transform.position;
		// The first chunk is always drawn from the General group and sits at the manager's own
		// position.
		GameObject newChunk = (GameObject)Instantiate(getRandomChunk(new ChunkConditions[ ] { ChunkConditions.General }), position, Quaternion.identity);
		newChunk.transform.parent      = transform;
		chunkScripts[ 0 ] = newChunk.GetComponent<LWHChunk>();

		//Create different chunks
		position.y                += heightOfChunk / 2;
		// Half a chunk here plus the half-chunk shift after each Instantiate puts chunk k at start
		// + k * heightOfChunk, e.g. 0, 10, 20 for a height of 10.
		LWHChunk chunkScript = newChunk.GetComponent<LWHChunk>();
		ChunkConditions[ ] requiredChunkTypes = chunkScript.ConditionsRequired;
		for(int createNo = 1; createNo < noOfChunks; createNo++)
		{
			newChunk = (GameObject)Instantiate(getRandomChunk(requiredChunkTypes), position, Quaternion.identity);
			newChunk.transform.position += new Vector3(0, heightOfChunk / 2, 0);
			newChunk.transform.parent = transform;
			chunkScripts[ createNo ] = newChunk.GetComponent<LWHChunk>();

			bool shouldLookForYob = false;
			// The bound is re-rolled on every check as 1 or 2, so each chunk always gets one
			// hazard and gets a second one half the time.
			for(int j = 0; j < UnityEngine.Random.Range(1, 3); j++)
			{
				int spawnIndex = UnityEngine.Random.Range(0, hazards.Length);
				// Once a yob hazard has been placed in this chunk, later picks are re-rolled until
				// a non-yob hazard comes up, so a chunk holds at most one yob group.
				while(shouldLookForYob)
				{
					if(hazards[ spawnIndex ].GetComponent<LWHYobs>() == null)
						break;
					spawnIndex = UnityEngine.Random.Range(0, hazards.Length);
				}

				if(hazards[ spawnIndex ].GetComponent<LWHYobs>() != null)
					shouldLookForYob = true;

				// Parenting to the chunk makes the hazard scroll with it; a SusPerson is then
				// moved to a randomly chosen world-space spawn point.
				GameObject spawnedHazard = (GameObject)Instantiate(hazards[ spawnIndex ]);
				spawnedHazard.transform.parent = newChunk.transform;

				if(hazards[ spawnIndex ].tag == "SusPerson")
				{
					spawnedHazard.transform.position = susPersonSpawnPoints[ UnityEngine.Random.Range(0, susPersonSpawnPoints.Length) ];
				}
			}

			position.y   += heightOfChunk;
			chunkScript   = newChunk.GetComponent<LWHChunk>();
			// The next chunk's group is chosen by this chunk's ConditionsRequired.
			requiredChunkTypes = chunkScript.ConditionsRequired;
		}

		//Create ending chunk
		newChunk = null;
		// Uses the first end chunk whose ConditionsRequired equals the last chunk's requirements
		// element by element, placed one chunk height above it.
		for(int endCheck = 0; endCheck < endChunks.Length; endCheck++)
		{
			if(checkConditionsMatch(requiredChunkTypes, endChunks[ endCheck ].GetComponent<LWHChunk>().ConditionsRequired))
			{
				newChunk = (GameObject)Instantiate(endChunks[ endCheck ], position, Quaternion.identity);
				newChunk.transform.position += new Vector3(0, heightOfChunk / 2, 0);
				newChunk.transform.parent = transform;
				break;
			}
		}

		// With no matching end chunk the first one is used; with an empty endChunks array no end
		// chunk is created.
		if(newChunk == null && endChunks.Length > 0)
		{
			newChunk = (GameObject)Instantiate(endChunks[ 0 ], position, Quaternion.identity);
			newChunk.transform.position += new Vector3(0, heightOfChunk / 2, 0);
			newChunk.transform.parent = transform;
		}
	}

	/// <summary>
	/// Returns a random prefab from the exact matching group, otherwise from the General group,
	/// otherwise null.
	/// </summary>
	GameObject getRandomChunk(ChunkConditions[ ] chunkConditions)
	{
		ChunkConditions[ ] foundConditions = keyInDictionary(chunkConditions);
		if(foundConditions != null)
		{
			return chunks[ foundConditions ][ UnityEngine.Random.Range(0, chunks[ foundConditions ].Count) ];
		}
		else
		{
			foundConditions = keyInDictionary(new ChunkConditions[ ] { ChunkConditions.General });
			if(foundConditions != null)
			{
				return chunks[ foundConditions ][ UnityEngine.Random.Range(0, chunks[ foundConditions ].Count) ];
			}
		}

		return null;
	}

	/// <summary>
	/// Linear search over a copy of the keys, matching length and each element in order, so
	/// {Corner, General} and {General, Corner} are different keys; returns the stored key instance.
	/// </summary>
	ChunkConditions[ ] keyInDictionary(ChunkConditions[ ] keyToCheck)
	{
		ChunkConditions[ ][ ] consToLookThrough = new ChunkConditions[ chunks.Count ][ ];
		chunks.Keys.CopyTo(consToLookThrough, 0);

		bool foundKey = true;

		for(int key = 0; key < consToLookThrough.Length; key++)
		{
			foundKey = true;
			if(consToLookThrough[ key ].Length == keyToCheck.Length)
			{
				for(int con = 0; con < consToLookThrough[ key ].Length; con++)
				{
					if(consToLookThrough[ key ][ con ] != keyToCheck[ con ])
					{
						foundKey = false;
						break;
					}
				}

				if(foundKey)
				{
					return consToLookThrough[ key ];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// The same ordered, element-by-element comparison as keyInDictionary, applied to two arrays
	/// directly.
	/// </summary>
	bool checkConditionsMatch(ChunkConditions[ ] conditions1, ChunkConditions[ ] conditions2)
	{
		if(conditions1.Length == conditions2.Length)
		{
			for(int i = 0; i < conditions1.Length; i++)
			{
				if(conditions1[ i ] != conditions2[ i ])
				{
					return false;
				}
			}

			return true;
		}

		return false;
	}

	void Update()
	{
		// UpdateMiniGame runs every frame; nothing below runs until the game has started and the
		// start-delay timer's Tick returns true.
		UpdateMiniGame();

		if(!GameStarted)
		{
			return;
		}

		if(!AfterStartDelayTime.Tick())
		{
			return;
		}

		switch(CurrentGameState)
		{
			case LWHMiniGameState.Playing:
				updatePosition();
				break;

			case LWHMiniGameState.Resetting:
				// Snaps the level back to the world origin, then stays in Resetting until the
				// reset count equals the number of registered moving objects.
				MoveLevel = true;
				transform.position = new Vector3(0, 0, 0);

				if(NoOfMovingObjects == NoOfMovingObjectReset)
				{
					NoOfMovingObjectReset = 0;
					CurrentGameState = LWHMiniGameState.Playing;
				}
				break;
			case LWHMiniGameState.Won:
				MiniGame.CurrentState = MiniGame.State.end;
				break;
			case LWHMiniGameState.Lost:
				MiniGame.CurrentState = MiniGame.State.end;
				break;
			default:
				break;
		}

		// Copies the student's running score into the base class every frame that passes the gates
		// above.
		Score = CurrentScore;
	}

	void updatePosition()
	{
		// Both the car timer and the scrolling pause while MoveLevel is false, for example during
		// a yob chase.
		if(CurrentGameState == LWHMiniGameState.Playing && MoveLevel)
		{
			upwardsCarTimer += Time.deltaTime;
			if(upwardsCarTimer >= upwardsCarLimit)
			{
				upwardsCarTimer = 0;
				upwardsCarLimit = UnityEngine.Random.Range(upwardsCarRandomLimits.x, upwardsCarRandomLimits.y);
				// The car is spawned turned 180 degrees, so its own local downward scroll moves it
				// up the screen.
				GameObject newCar = (GameObject)Instantiate(upwardsCar, upwardsCarSpawnPoint, Quaternion.Euler(new Vector3(0, 0, 180)));
			}
			// Moving the manager carries every parented chunk and hazard down with it.
			transform.Translate(Vector3.down * Time.deltaTime * ChunkSpeed);
		}
	}

	void OnGUI()
	{
		OnBlackOutGUI();
	}
}
