using UnityEngine;

/// <summary>
/// Holds a swipe direction and open and closed objects for subclasses. It adds no behaviour.
/// </summary>
public class SwipeObjective : GameObjective
{
	
	[SerializeField] protected Vector2 swipeVector;
	[SerializeField] protected GameObject open;
	[SerializeField] protected GameObject closed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
