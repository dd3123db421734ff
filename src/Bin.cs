/*
 * Draggable objective. Touch moves carry the bin and show a ghost of its sprite heading toward the
 * target, and a release before completion snaps the bin back to its start. When dragging succeeds,
 * setDefaultState puts the bin on the target, swaps in finishedSprite, disables its collider and
 * hides the ghost, after which Update returns early.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Bin : DragableObject, iGameObjective
{
	[SerializeField]
	private Sprite finishedSprite;
	
	private Vector3 startPosition;
	private SpriteRenderer renderer;

	[SerializeField]
	private ItemGhost ghost;
	// Use this for initialization
	void Start () {
		startPosition = transform.position;
		InitDragable ();

		renderer = GetComponent<SpriteRenderer>();

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (complete == true)
			return;
		// The drag is only checked once the bin has left its start position, that is, after the
		// first touch move.
		if (startPosition != transform.position) {
			// A true result from UpdateDragging is treated as the bin reaching its target, so it
			// completes and reports its hint found.
			if(UpdateDragging())
			{
				setDefaultState();
				hint.setToFound ();
			}
		}

	}
	
	public override void setDefaultState ()
	{
		transform.position = target.transform.position;
		SpriteRenderer r = GetComponent<SpriteRenderer>();
		r.sprite = finishedSprite;
		r.sortingOrder = 1;
		complete = true;
		
		GetComponent<BoxCollider2D>().enabled = false;

		ghost.hideSprite ();
	}
	
	void OnTouchMoved (TouchInfo touch)
	{

		move(touch);

		ghost.setSprite (renderer.sprite, transform, target.transform.position, false, 1.0f);
	}
	
	void OnAnyEndedTouch (TouchInfo touch)
	{
		if (complete == false) {
			transform.position = startPosition;
		}
	}
}
