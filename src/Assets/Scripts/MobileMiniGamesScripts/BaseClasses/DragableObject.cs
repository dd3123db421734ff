using UnityEngine;

/// <summary>
/// An objective the player finishes by dragging the item onto its target.
/// </summary>
public class DragableObject : GameObjective
{
	[SerializeField]
	protected Transform target;

	protected bool beingDragged;

	protected void InitDragable()
	{
		beingDragged = false;
	}

	// True while the item is being dragged over its target
	protected bool UpdateDragging()
	{
		return beingDragged && collider2D.OverlapPoint(target.position);
	}

	// Moves the item under the touch
	protected void move(TouchInfo touch)
	{
		Vector3 p = touch.GetTouchToWorldPosition();
		transform.position = new Vector3(p.x, p.y, transform.position.z);
		beingDragged = true;
	}

	void DragTouchDown(TouchInfo touch)
	{
		beingDragged = true;
	}

	void DragTouchExit(TouchInfo touch)
	{
		beingDragged = false;
	}

	void dragTouchExit(TouchInfo touch)
	{
		beingDragged = false;
	}

	void dragTouchEnded(TouchInfo touch)
	{
		beingDragged = false;
	}
}
