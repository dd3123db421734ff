using UnityEngine;

public class Bubble : BubbleBase
{

#region Constants

	/// <summary>
	/// The max amount of bubbles that can be spawned on a split touch. 
	/// </summary>
	private const int MAX_SPLIT_BUBBLES = 2;

	/// <summary>
	/// The base rate of movement the bubble travels at. 
	/// </summary>
	private const float BASE_MOVE_SPEED = 8.5f;

	/// <summary>
	/// The maximum height the peak of the bubble curve achieves. 
	/// </summary>
	private const float MAX_HEIGHT = 5.5f;

	/// <summary>
	/// The minimum height the peak of the bubble curve achieves. 
	/// </summary>
	private const float MIN_HEIGHT = 3.5f;

#endregion // Constants



#region Variables

	/// <summary>
	/// Reference to the CloudNinja MiniGame. 
	/// </summary>
	private CloudNinja cloudNinjaGame;

	/// <summary>
	/// List of bubbles spawned from a split touch. 
	/// </summary>
	private SplitBubble[] splitBubbles;

	/// <summary>
	/// The start position on the screen. 
	/// </summary>
	private Vector2 startPosition;

	/// <summary>
	/// The Target position on the screen. 
	/// </summary>
	private Vector2 targetPosition;

	/// <summary>
	/// Previous position of the Bubble in the previous update. 
	/// </summary>
	private Vector2 previousPosition;

	/// <summary>
	/// The current height of the curve.
	/// </summary>
	private float curveHeight;

#endregion // Variables



#region MonoBehaviour

	/// <summary>
	/// Pooled bubbles are created inactive, so this runs only when a bubble is first activated, and
	/// splitBubbles stays null until then.
	/// </summary>
	private void Start()
	{
		//We're going to grab all necessary info on start...
		cloudNinjaGame = FindObjectOfType<CloudNinja>();

		splitBubbles = new SplitBubble[MAX_SPLIT_BUBBLES];
		GameObject temp = null;

		for(int i = 0; i < MAX_SPLIT_BUBBLES; i ++)
		{
			//Need to instance the prefab, which is not ideal but a one off...
			temp = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/CloudNinja/Bubbles/SplitBubble"));
			splitBubbles[i] = temp.GetComponent<SplitBubble>();
			// Split bubbles copy the sprite this bubble has at Start; later changes must go
			// through SetSprite.
			splitBubbles[i].GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
			splitBubbles[i].gameObject.AddComponent<PolygonCollider2D>();
		}
	}

#endregion // MonoBehaviour



#region Helpers

	/// <summary>
	/// Initializes the Bubble's target and bubble info. 
	/// </summary>
	public void Initialize()
	{
		//Store our start position....
		startPosition = transform.position;

		//Initialize our target position...
		if(transform.position.x >= 0)
		{
			//Left hand side...
			targetPosition.x = Random.Range(-7f, -2f);
		}
		else
		{
			//Right hand side...
			targetPosition.x = Random.Range(2f, 7f);
		}

		//Initialize curve height...
		curveHeight = Random.Range(MIN_HEIGHT, MAX_HEIGHT);
	}

	private void Update()
	{
		// Recorded before moving so SpawnBubbles can read this frame's movement as position minus
		// previousPosition.
		previousPosition = transform.position;

		//Each update we need to move this bubble closer to it's target position...
		Vector2 target = Vector2.MoveTowards(transform.position, targetPosition, BASE_MOVE_SPEED * Time.deltaTime);

		//Now we need to calculate our wave formula and set the curve height...
		float totalDif = targetPosition.x - startPosition.x;
		float currentDif = transform.position.x - startPosition.x;
		
		// A start at x >= 0 targets x in -7..-2, and one below 0 targets 2..7, so totalDif is
		// never smaller than 2 in size and never zero. Percentage runs from 0 at the start to 1 at
		// the target.
		float percentage = currentDif / totalDif;

		// This is half a sine wave: y is 0 at both ends and curveHeight midway. For start x 4 and
		// target x -5, at x -0.5 the percentage is 0.5 and y equals curveHeight.
		target.y = Mathf.Sin(percentage * Mathf.PI) * curveHeight;

		transform.position = target;

		//Now we check if we've hit our target, we're counting neagtive values too as they were moving in a curve...
		if(Mathf.Abs(transform.position.x - targetPosition.x) < 0.2f)
		{
			// Only negative bubbles that reach the far side cost a life; positive ones just
			// disappear.
			if(IsPositiveBubble == false)
			{
				cloudNinjaGame.ReduceLife();
			}
			this.gameObject.SetActive(false);
		}
	}

	protected override void Split(Vector2 touchPosition)
	{
		Vector2 dir = touchPosition - firstTouchPosition;
		dir.Normalize();

		float dist = Mathf.Abs(Vector2.Distance(touchPosition, firstTouchPosition));

		// The split point is the midpoint of the two touches; if they coincide, it is the first
		// touch.
		Vector2 start = firstTouchPosition + (dir *(dist / 2));

		SpawnBubbles(start);
	}

	/// <summary>
	/// Requires Start to have run, since splitBubbles is only created there.
	/// </summary>
	public void SetSprite(Sprite sprite)
	{
		GetComponent<SpriteRenderer>().sprite = sprite;
		for(int i = 0; i < MAX_SPLIT_BUBBLES; i ++)
		{
			splitBubbles[i].GetComponent<SpriteRenderer>().sprite = sprite;
		}
	}

	private void SpawnBubbles(Vector2 splitPosition)
	{
		//First calculate the units we can actually spawn based on the size of the bubbles we are going to spawn...
		Vector2 initialVelocity = new Vector2();

		//Initial X Position of first bubble...
		initialVelocity.x = -0.2f;

		//Now calculate a vector for each bubble, spacing out the x uniformly...
		for (int i = 0; i < MAX_SPLIT_BUBBLES; i ++)
		{
			//First we need to calculate the maximum split we can go too, which is the maximum spawn allowed...
			if(i == 1)
			{
				// The x offsets come out as -0.2 for the first bubble and 1.0 for the second,
				// after the +1 at the end of the first pass.
				initialVelocity.x += 0.2f;
			}

			//Now we refactor the position of each bubble to our orginal position of touch...
			Vector2 pos = splitPosition;
			pos.x += initialVelocity.x;

			Vector2 dir = new Vector2(transform.position.x, transform.position.y) - previousPosition;

			// Upward speed is the last frame's vertical movement times 80, kept between 0 and 10;
			// for example, 0.05 units gives 4.
			initialVelocity.y = Mathf.Abs(dir.y) * 80;
			initialVelocity.y = Mathf.Clamp(initialVelocity.y, 0, 10);

			//Now we initialize the bubble...
			splitBubbles[i].transform.position = pos;
			// The same vector supplies the x offset just applied and the value handed on, so the
			// two bubbles differ in x.
			splitBubbles[i].Initialize(initialVelocity, IsPositiveBubble);

			initialVelocity.x += 1;
		}

		//Now we need to disable this bubble...
		gameObject.SetActive(false);
	}

#endregion // Helpers

}
