/*
 * Counts a timer up from a random start between -10 and -1 seconds, so instances reach
 * timeBetweenSpawns at staggered times; then hasSpawned is set and the timer stops, since nothing
 * here clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Arm : MonoBehaviour
{
    [SerializeField]
    private float moveSpeed;

    [SerializeField]
    private float timeBetweenSpawns;

    private bool hasSpawned;
    private float spawnTimer;

    private List<Transform> targets;
    private int targetIndex;
	// Use this for initialization
	void Start ()
    {
        spawnTimer = Random.Range(-10f, -1f);
        hasSpawned = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!hasSpawned)
        {
            spawnTimer += Time.deltaTime;
        }

        if (spawnTimer >= timeBetweenSpawns)
        {
            hasSpawned = true;
            spawnTimer = 0f;
        }
	}
}
