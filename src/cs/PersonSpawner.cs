/*
 * Spawns guest prefabs at its own position while the mini-game is in its game state, sends each to
 * the shared target, and destroys claimed guests that come back into it. The gap between spawns
 * moves from minSpawnInterval toward maxSpawnInterval as the level timer runs, with up to 10%
 * jitter.
 */
using UnityEngine;

//Spawns a person and sends him to the Target
public class PersonSpawner : MonoBehaviour
{
	[SerializeField]
	private GameObject[] people;
	[SerializeField]
	private Transform target;

	private float spawnTimer;
	private float spawnInterval;

	public float maxSpawnInterval;
	public float minSpawnInterval;

	private bool killerSpawned;
	
	[SerializeField]
	private float challengeMultiplier = 0.75f;

	// Use this for initialization
	void Start ()
	{
		
		spawnTimer = 0;
		// The first spawn comes after a whole 0 to 4 seconds, because the int overload excludes 5.
		spawnInterval = Random.Range (0, 5);
		if(NoticeBoardMessageManager.Instance.PlayingChallenge)
		{
			minSpawnInterval *= challengeMultiplier;
			maxSpawnInterval *= challengeMultiplier;
		}
	}

	void Update ()
	{
		if(!MiniGame.miniGame.GameStarted)
		{
			return;
		}
		//Update spawn timer to determine when to spawn the next person
		if (MiniGame.CurrentState == MiniGame.State.game) {
			spawnTimer += Time.deltaTime;		
		
			// Pressing Return also forces a spawn and restarts the timer.
			if (Input.GetKeyDown (KeyCode.Return) || spawnTimer > spawnInterval) {
				spawnPerson ();
				updateSpawnTimer ();
			}
		}
	}

	void spawnPerson ()
	{
		//Creates a person and setsthe target
		GameObject newPerson;
		GameObject personGameObject;
		int type = Random.Range (0, 50);
		
		// One spawn in 50, at most once per spawner, uses the last prefab as the killer. The other
		// branch draws only from the earlier prefabs.
		if (type == 0 && !killerSpawned) {
			newPerson = people [people.Length - 1];
			personGameObject = (GameObject)Instantiate (newPerson, transform.position, Quaternion.identity);
			personGameObject.GetComponent<Person> ().setToKiller ();
			killerSpawned = true;
		} else {
			newPerson = people [Random.Range (0, people.Length - 1)];
			personGameObject = (GameObject)Instantiate (newPerson, transform.position, Quaternion.identity);
		}
		personGameObject.GetComponent<Person> ().setTarget (target);
		PartyPeople.Instance.totalPeople++;
	}

	void updateSpawnTimer ()
	{
		spawnTimer = 0;
		float currentStatus = TimedMiniGame.currentTimedGame.levelOverTimer.GetDecimalPercentage();
		// Example: with min 2, max 6 and status 0.5 the gap is 4, then jittered to between 3.6 and
		// 4.4.
		float newSpawnInterval = minSpawnInterval + (maxSpawnInterval - minSpawnInterval) * currentStatus;
		newSpawnInterval += Random.Range(-newSpawnInterval * 0.1f, newSpawnInterval * 0.1f);
		spawnInterval = newSpawnInterval;
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.gameObject.layer == LayerMask.NameToLayer ("Person")) {
			// Only guests that a touch has claimed are counted as thrown out.
			if(collider.GetComponent<Person>().isActive())
			{
				if(collider.GetComponent<Person>().isFriend())
				{
					PartyPeople.Instance.throwOutFriend();
				}else
				{
						PartyPeople.Instance.throwOutThug();
				}
				
				Destroy(collider.gameObject);
			}
		}
	}
}
