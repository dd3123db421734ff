/*
 * Drives a menu character that hops between falling MenuFloater objects taken from a
 * FloaterSpawner. While idle, it searches every 1.5 seconds for the nearest active floater above
 * it. When it finds one, it applies an upward force sized by the distance and slides horizontally
 * to that floater's x, while physics handles the vertical arc. It uses the Sheep layer while
 * rising, goes back to Default once falling, and deactivates itself below y = -16.
 */
using UnityEngine;

public class MenuNinja : MonoBehaviour 
{
    [SerializeField]
    private FloaterSpawner spawner;

	// Use this for initialization
	void Start () 
    {
        ninjaState = NinjaStates.Idle;

        // Starts hidden; Initialize shows it again at a spawn point.
        gameObject.SetActive(false);
	}

    public void Initialize(Vector2 spawnPosition, MenuFloater menuFloater)
    {
        transform.position = spawnPosition;

        currentFloater = menuFloater;
        searchTimer = SEARCH_TIME;

        gameObject.SetActive(true);
        gameObject.layer = LayerMask.NameToLayer("Default");
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (transform.position.y < -16.0f)
        {
            gameObject.SetActive(false);
        }

        if (ninjaState == NinjaStates.Idle)
        {
            if (searchTimer > 0)
            {
                searchTimer -= Time.deltaTime;
            }
            else
            {
                // Searches only below y = 8.5; above that the timer stays expired, and a search is
                // tried on each frame once the character drops.
                if (transform.position.y < 8.5f)
                {
                    FindNearestBlock();
                    searchTimer = SEARCH_TIME;
                }
            }
        }
        else if (ninjaState == NinjaStates.Jumping)
        {
            Vector2 newPosition = Vector2.MoveTowards(transform.position, new Vector2(targetBlockX, transform.position.y), MOVE_SPEED * Time.deltaTime);
            transform.position = newPosition;

            // Reaching the target x ends the jump and returns to Idle, even if the body is still
            // rising.
            if (transform.position.x == targetBlockX)
            {
                ninjaState = NinjaStates.Idle;
            }

            if (this.rigidbody2D.velocity.y < 0.0f)
            {
                gameObject.layer = LayerMask.NameToLayer("Default");
            }
        }
	}

    private void FindNearestBlock()
    {
        MenuFloater[] floaterArray = spawner.Floaters;

        int result = -1;
        float nearest = 100;
        float score = 0.0f;

        for (int i = 0; i < floaterArray.Length; i++)
        {
            float xDiff = Mathf.Abs(transform.position.x - floaterArray[i].transform.position.x);
            float yDiff = Mathf.Abs(transform.position.y - floaterArray[i].transform.position.y);

            score = xDiff + yDiff;

            // A candidate must be active, within 10 vertically and 17 horizontally, not the
            // current floater, above the ninja, and must beat the best summed distance so far,
            // which starts at 100.
            if (floaterArray[i].IsActive && yDiff < 10.0f && xDiff < 17.0f && floaterArray[i] != currentFloater && score < nearest)
            {
                if (floaterArray[i].transform.position.y > transform.position.y)
                {
                    nearest = score;
                    result = i;
                }
            }
        }

        if (result != -1)
        {
            // The force scales with the summed distance: a floater 3 across and 4 up scores 7 and
            // gets a push of 420.
            jumpForce = nearest * 60.0f;

            JumpToBlock();

            targetBlockX = floaterArray[result].transform.position.x;
            currentFloater = floaterArray[result];
        }
    }

    private void JumpToBlock()
    {
        ninjaState = NinjaStates.Jumping;

        this.rigidbody2D.AddForce(Vector2.up * jumpForce);

        gameObject.layer = LayerMask.NameToLayer("Sheep");
    }

    private MenuFloater currentFloater;

    //Target
    private float targetBlockX;
    private float jumpForce;

    private const float SEARCH_TIME = 1.5f;
    private const float MOVE_SPEED = 6.0f;

    private NinjaStates ninjaState;

    private float searchTimer;

    private enum NinjaStates
    {
        Idle,
        Jumping
    }
}
