using UnityEngine;

public class SplitBubble : BubbleBase
{

#region Constants

	/// <summary>
	/// How long a split bubble ignores the swipe that split it. 
	/// </summary>
	private const float IMMUNE_TIME = 0.5f;

#endregion // Constants



#region Variables

	/// <summary>
	/// The velocity the bubble flies off with. 
	/// </summary>
	private Vector2 velocity;

	/// <summary>
	/// Time left before the bubble can be touched. 
	/// </summary>
	private float immuneTimer;

#endregion // Variables



#region MonoBehaviour

	private void Awake()
	{
		//Out of play until a bubble splits...
		gameObject.SetActive(false);
	}

	private void Update()
	{
		if(immuneTimer > 0)
		{
			immuneTimer -= Time.deltaTime;
		}
		else
		{
			IsImmune = false;
		}

		//Fly off under gravity...
		velocity += Physics2D.gravity * Time.deltaTime;
		transform.position += (Vector3)(velocity * Time.deltaTime);

		//Leave play once off screen...
		if(transform.position.y < 0)
		{
			gameObject.SetActive(false);
		}
	}

#endregion // MonoBehaviour



#region Helpers

	/// <summary>
	/// Sends the bubble flying from its position. 
	/// </summary>
	public void Initialize(Vector2 initialVelocity, bool positiveBubble)
	{
		velocity = initialVelocity;
		IsPositiveBubble = positiveBubble;
		IsImmune = true;
		immuneTimer = IMMUNE_TIME;
		gameObject.SetActive(true);
	}

	protected override void Split(Vector2 touchPosition)
	{
		//Hit, so leave play...
		gameObject.SetActive(false);
	}

#endregion // Helpers

}
