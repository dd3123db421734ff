/*
 * Drives one grabbing hand in the minigame. After a wait, the hand moves its parent arm to a new
 * lane, then walks through the targets list and back to targets[0], where it rests until the next
 * cycle. While heading anywhere but targets[0], it shows a grabbing sprite and can take the phone,
 * which ends the game through EyesOnThePrize. Once the minigame state is end, the hand heads to
 * targets[0] and destroys its arm there.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyHand : MonoBehaviour
{
    [SerializeField]
    private float moveSpeed;

    private float timeBetweenSpawns;

    [SerializeField]
    private float minTimeBetweenSpawns;

    [SerializeField]
    private float maxTimeBetweenSpawns;

    private bool hasSpawned;
    private float spawnTimer;

    [SerializeField]
    private List<Transform> targets;

    private Transform target;

    private bool isGrabbing;

    private int targetIndex;

    private EnemyArm arm;

    private SpriteRenderer renderer;
    [SerializeField]
    private Sprite[] closedSprites;

    [SerializeField]
    private Sprite[] grabbingSprites;

    private int spriteIndex;

    [SerializeField]
    private GameObject grabAudio;

    private GameObject grabInstance = null;

    private bool audioPlayed;

	// Use this for initialization
	void Start ()
    {
        spawnTimer = 0f;
        hasSpawned = false;
        // Index 0 is the rest point; each cycle starts by heading for index 1.
        targetIndex = 1;
        target = targets[targetIndex];
        timeBetweenSpawns = maxTimeBetweenSpawns;
        arm = transform.parent.GetComponent<EnemyArm>();
        renderer = GetComponentInChildren<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update ()
    {
        if (!MiniGame.miniGame.GameStarted)
        {
            return;
        }

        // Update the timer
        if (!hasSpawned)
        {
            spawnTimer += Time.deltaTime;
        }

        // Spawn in the hand locations
        if (spawnTimer >= timeBetweenSpawns)
        {
            hasSpawned = true;
            spawnTimer = 0f;
            randomiseTexture();

            arm.randomisePosition();
        }

        // Forcing target 0 every frame after the game ends pulls the hand back, whatever leg it
        // was on.
        if (MiniGame.CurrentState == MiniGame.State.end)
        {
            target = targets[0];
            targetIndex = 0;
        }

        if (hasSpawned)
        {
            // Move towards the location
            float moveAmount = moveSpeed;
     
            // Heading for any target other than the rest point counts as grabbing, which
            // OnTriggerStay2D needs before it takes the phone.
            if (targetIndex != 0)
            {
                isGrabbing = true;
                renderer.sprite = grabbingSprites[spriteIndex];
            }
            else
            {
                isGrabbing = false;
                renderer.sprite = closedSprites[spriteIndex];
            }

            // Play audio
            if (targetIndex != 1)
            {
                // The first leg, toward index 1, runs at moveSpeed. Every later leg, including the
                // return, runs 15 times faster and spawns the grab sound at most once per cycle.
                // audioPlayed is cleared when the next cycle heads for index 1.
                moveAmount *= 15f;
                
                if (grabInstance == null && !audioPlayed)
                {
                    grabInstance = (GameObject)Instantiate(grabAudio);

                    audioPlayed = true;
                }
            }
            else
            {
                if (audioPlayed)
                {
                    audioPlayed = false;
                }
            }

            transform.position = Vector2.MoveTowards(transform.position, target.position, Time.deltaTime * moveAmount);

            // Check if at location
            if (transform.position == target.position)
            {
                // Arriving at rest ends the cycle and resets the wait to maxTimeBetweenSpawns;
                // arriving anywhere else advances to the next target, wrapping to 0 after the
                // last.
                if (targetIndex == 0)
                {
                    hasSpawned = false;
                    isGrabbing = false;
                    targetIndex = 1;
                    target = targets[targetIndex];
                    timeBetweenSpawns = maxTimeBetweenSpawns;

                    if (MiniGame.CurrentState == MiniGame.State.end)
                        Destroy(transform.parent.gameObject);
                }
                else
                {
                    targetIndex++;
                    if (targetIndex >= targets.Count)
                    {
                        targetIndex = 0;
                    }
                    target = targets[targetIndex];
                }
            }
        }	    
	}

    private void randomiseTexture()
    {
        // The index is drawn from closedSprites' length but is also used for grabbingSprites, so
        // grabbingSprites needs at least as many entries.
        spriteIndex = Random.Range(0, closedSprites.Length);
        renderer.sprite = grabbingSprites[spriteIndex];
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Phone") && isGrabbing)
        {
            Debug.Log("Nasme: " + col.name);
            Destroy(col.gameObject);
            EyesOnThePrize.Instance.FinishGame();
        }
    }
}
