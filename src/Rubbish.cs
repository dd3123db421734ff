/*
 * Draggable rubbish objective. Touches drag it unless disposal has started, while a ghost shows
 * its sprite heading toward the target. When UpdateDragging reports success, it plays a one-second
 * disposal animation, sliding toward the target while spinning and shrinking. After that it
 * reports its hint found and deactivates through setDefaultState.
 */
using UnityEngine;

public class Rubbish : DragableObject, iGameObjective
{
	private bool destroyAnimationFlag = false;
	private float destroyTime = 1.0f;
	private SpriteRenderer renderer;

	[SerializeField]
	private ItemGhost ghost;
	// Use this for initialization
	void Start ()
	{
		InitDragable ();
		destroyAnimationFlag = false;
		renderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

		
		if (destroyAnimationFlag == false) {

			if(UpdateDragging())
			{
				ghost.hideSprite ();
				destroyAnimationFlag = true;
			}
		
		} else {
			ghost.hideSprite();

			// destroyTime starts at 1 and is only ever decremented, so the animation runs once for
			// each object.
			destroyTime -= Time.deltaTime;

			// Deactivating the object stops Update, so the completion calls happen once.
			if(destroyTime < 0)
			{
				hint.setToFound ();
				setDefaultState();
			}

			// A Lerp factor of deltaTime*4 closes about that fraction of the remaining gap each
			// frame, roughly 6.7% at 60 fps, which makes the slide ease in toward the target.
			transform.position = Vector3.Lerp(transform.position, target.transform.position, Time.deltaTime * 4);
			transform.Rotate(Vector3.forward, Time.deltaTime * 100);
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 2);
		}
	}
	
	public override void primeObjective ()
	{

	}
	
	public override void setDefaultState ()
	{
		this.gameObject.SetActive(false);
		complete = true;

		ghost.hideSprite ();
	}

	void OnTouchMoved(TouchInfo touch)
	{
		tryMove(touch);

		ghost.setSprite (renderer.sprite, transform, target.transform.position, false, 1.0f);
		
	}

	void OnTouchStay (TouchInfo touch)
	{
		tryMove (touch);
		ghost.setSprite (renderer.sprite, transform, target.transform.position, false, 1.0f);
	}
	
	/// <summary>
	/// These handlers take no TouchInfo and only clear the drag flag inherited from DragableObject.
	/// </summary>
	void OnTouchUp ()
	{
		beingDragged = false;
	}

	void OnTouchExit ()
	{
		beingDragged = false;
	}

	void OnTouchCanceled ()
	{
		beingDragged = false;
	}

	/// <summary>
	/// Blocks movement once the disposal animation has started.
	/// </summary>
	void tryMove (TouchInfo touch)
	{
		if (destroyAnimationFlag == false) {
			move (touch);
		
		}
	}
}
