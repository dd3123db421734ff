using UnityEngine;

public class BubbleBase : MonoBehaviour 
{
#region Variables

	/// <summary>
	/// How much the bubble is worth when popped. 
	/// </summary>
	[SerializeField]
	private int scoreValue;

	/// <summary>
	/// Is this bubble positive or negative?
	/// </summary>
	[SerializeField]
	private bool isPositiveBubble;

	/// <summary>
	/// First touch to split the bubbles with, has to register a second touch to work. 
	/// </summary>
	private bool firstTouch;

	/// <summary>
	/// Position of the first touch the player makes on the bubble once set to true. 
	/// </summary>
	protected Vector2 firstTouchPosition;

#endregion // Variables



#region MonoBehaviour
	/// <summary>
	/// Use this for initialization. 
	/// </summary>
	private void Start ()
	{

	}

	/// <summary>
	/// Update is called once per MonoBehaviour update.. 
	/// </summary>
	private void Update ()
	{

	}

#endregion // MonoBehaviour



#region Accessors

	public int ScoreValue
	{
		get { return scoreValue; }
	}

	public bool IsPositiveBubble
	{
		get { return isPositiveBubble; }
		// Only subclasses can change polarity; the pool hands out bubbles by matching this value.
		protected set { isPositiveBubble = value; }
	}

	/// <summary>
	/// Is this bubble immune to touch input. 
	/// </summary>
	public bool IsImmune
	{
		get;
		protected set;
	}

#endregion // Accessors



#region Helpers

	/// <summary>
	/// Checks whether or not this bubble has been touched. 
	/// </summary>
	/// <param name="touchPosition">The position of the player's touch on the bubble. </param>
	/// <returns>True of the bubble has been touched. </returns>
	public bool CheckTouch(Vector2 previousPosition, Vector2 touchPosition)
	{
		// Immune bubbles ignore touches without disturbing a pending first touch.
		if(IsImmune)
		{
			return false;
		}

		float movementTolerance = 0;

		if(Vector2.Distance(previousPosition, touchPosition) < movementTolerance)
		{
			return false;	
		}

		// A split takes two touches. The first only records its position and returns false; the
		// second splits from that position, returns true, and the cycle starts over.
		if(firstTouch == false)
		{
			firstTouchPosition = touchPosition;
			firstTouch = true;
		}
		else
		{
			firstTouch = false;
			Split(touchPosition);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Splits the specified touchPosition. 
	/// </summary>
	/// <param name="touchPosition">Touch position.</param>
	protected virtual void Split(Vector2 touchPosition) { }

#endregion

}
