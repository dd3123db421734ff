/*
 * Moves a menu object straight down from its spawn point to y = -18 and clears IsActive on
 * arrival; other scripts read IsActive to know the object is still travelling.
 */
using UnityEngine;

public class MenuFloater : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}

    public void Initialize(Vector2 spawnPosition)
    {
        // Random.Range(0, 0) returns 0, so every floater moves at BASE_SPEED, 6 units per second.
        speedModifier = Random.Range(0.0f, 0.0f);

        startPosition = spawnPosition;

        transform.position = startPosition;

        //Set Target
        targetPosition = startPosition;
        targetPosition.y = -18.0f;

        IsActive = true;
    }
    private float speedModifier;

    private Vector2 startPosition;
    private Vector2 targetPosition;

    private const float BASE_SPEED = 6.0f;

    public bool IsActive { get; private set; }

    void Update()
    {
        if(IsActive)
        {
            Vector2 newPosition = Vector2.MoveTowards(transform.position, targetPosition, (BASE_SPEED + speedModifier) * Time.deltaTime);

            transform.position = newPosition;

            // MoveTowards returns the target exactly once it is within one step, so this equality
            // test does end the fall.
            if(transform.position.y == targetPosition.y)
            {
                IsActive = false;
            }
        }
    }
}
