using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Substitute for UnityEngine.TouchManager in 2d. At each frame, this class takes 
/// the mobile device Touches and passes them along to the ContactListener 2d version.
/// </summary>

public class TouchManager2D : MonoBehaviour {
	
	//A list to track all objects which are being touched
	//Keys are the objects touched, and values are the touches that touched them
	private Dictionary<GameObject, TouchInfo> touchList = new Dictionary<GameObject, TouchInfo>();
	/// <summary>
	/// Last frame's targets, used to detect objects that are no longer under any touch.
	/// </summary>
	private Dictionary<GameObject, TouchInfo> oldTouches;
	public bool useSpriteLayerBlocking = false;
	
	//Call touch processing methods on the Update cycle or the FixedUpdate cycle
	//Important for concerns about Unity update order
	//Should be true if scripts of concern are called on FixedUpdate, and false otherwise
	[SerializeField] private bool fixedUpdate = false;
	
	[SerializeField] private float minMouseDrag = 0.3f;
	private Vector3 lastMousePos;
	private bool mouseDownLastFrame = false;
	
	// Called every frame by Unity
	void Update () 
	{
		// Exactly one of Update or FixedUpdate processes touches, depending on the flag.
		// FixedUpdate may run zero or several times in a frame.
		if (!fixedUpdate) {
			updateTouches();
		}
	}
	
	void FixedUpdate () 
	{
		if (fixedUpdate) {
			updateTouches();
		}
	}
	
	//Pass touches to appropriate handler
	private void updateTouches()
	{
		// Copy before clearing, so last frame's targets survive the Clear below.
		oldTouches = new Dictionary<GameObject, TouchInfo>();
			foreach(GameObject temp in touchList.Keys)
			{
				oldTouches.Add(temp, touchList[temp]);
			}
		
		//Clear the list every time Update() is called
		touchList.Clear();
		
		
		//For our work, we only need to interact with 2d Physics Collision
		//If other scripts require coordinates of touch, it's available to them
		
		//Handle Mobile Touches
		if(Input.touchCount > 0)
		{
			// Each touch is handled on its own, and one touch can reach several objects.
			foreach(Touch temp in Input.touches)
			{
				TouchInfo info = new TouchInfo(temp.position, temp.deltaPosition, temp.phase);
				processTouchInfo(info);
			}
		}
				
		// An object touched last frame but not this one gets the ended messages with its phase
		// forced to Ended. Receivers see a release even when the finger slid off.
		foreach(GameObject temp in oldTouches.Keys)
		{
			if(!touchList.ContainsKey(temp))
			{
				// Any exception is swallowed, so the remaining stale objects are still processed.
				try {
					oldTouches[temp].SetPhase(TouchPhase.Ended);
	            	temp.SendMessage("OnTouchExit",oldTouches[temp], SendMessageOptions.DontRequireReceiver);
		        	temp.SendMessage("dragTouchEnded", oldTouches[temp], SendMessageOptions.DontRequireReceiver);
	            	temp.SendMessage("OnAnyEndedTouch",oldTouches[temp],SendMessageOptions.DontRequireReceiver);
				}catch(System.Exception)
				{
					
				}
			}
		}
	}
	
	/// <summary>
	/// Convert TouchInfo to Vector3, and detect for Collisions
	/// </summary>
	private void processTouchInfo(TouchInfo info)
	{
		//Send world position raycast
		
		Collider2D[] objects = Physics2D.OverlapPointAll(info.GetTouchToWorldPosition());
		
		// Without blocking, or with a single hit, every collider under the point gets the touch.
		// With zero hits, nothing is sent.
		if(!useSpriteLayerBlocking || objects.Length==1)
		{
			setTarget(info, objects);
		}
		else if(useSpriteLayerBlocking && objects.Length >1)
		{
			// Only colliders whose SpriteRenderer has the top sortingOrder remain.
			objects = get2DCollidersClosestToScreen(objects);
			setTarget(info, objects);
		}
	}
	
	//take the colliders, split them up, and send separate touchbased info to each GameObject touched
	private void setTarget(TouchInfo touch, Collider2D[] colliders)
	{
		foreach(Collider2D temp in colliders)
		{
			GameObject target = temp.transform.gameObject;
			
			//send messages to the objects
			sendMessages(touch, target);
		}
	}
	
	/// <summary>
	/// This is where SpriteLayerBlocking is done. This loops through the results of the physics raycast/boxCast and finds 
	/// all of the spriteRenderers that are attached to the gameObjects touched by a touch. All objects of the highest
	/// sortingOrder will have their returned. This enables spriteRenderers in the background to have buttons/interactables on top of them.
	/// </summary>
	/// <returns>
	/// The colliders which have a spriteRenderer with the highest sorting order against the others in the collider array.
	/// </returns>
	private Collider2D[] get2DCollidersClosestToScreen(Collider2D[] colliders)
	{
		// Ties are all returned. For example, orders 2, 5 and 5 return both colliders with 5.
		// Colliders without a SpriteRenderer, or with an order below -10000, are never returned,
		// so the touch can reach nothing.
		List<Collider2D> returnColliders = new List<Collider2D>();
		//Get all spriteRenderers in the collider array
		int highestSortingOrder = -10000;
		SpriteRenderer[] spriteRends = new SpriteRenderer[colliders.Length];
		
		for(int i=0; i<spriteRends.Length; ++i){
			spriteRends[i] = colliders[i].gameObject.GetComponent<SpriteRenderer>();
		}
		
		//Loop through the objects to find which of them has the highest sorting order
		for(int i=0;i<spriteRends.Length;++i){
			if(!((spriteRends[i]==null) || spriteRends[i]==null)){
				if(spriteRends[i].GetComponent<SpriteRenderer>().sortingOrder == highestSortingOrder){
					returnColliders.Add(colliders[i]);
				}else if(spriteRends[i].GetComponent<SpriteRenderer>().sortingOrder >
					highestSortingOrder)
				{
					// A higher order discards everything gathered so far.
					returnColliders.Clear();
					returnColliders.Add(colliders[i]);
					highestSortingOrder =
						spriteRends[i].GetComponent<SpriteRenderer>().sortingOrder;
				}
			}
		}
		
		return returnColliders.ToArray();
	}
	
	/// <summary>
	/// Send the proper gameplay interaction messages to the GameObject on touch
	/// This is the last part before returning to game code
	/// </summary>
	/// <param name='touch'>
	/// Touch information to send as the messages
	/// </param>
	/// <param name='target'>
	/// Target GameObject to receive the messages
	/// </param>
	private void sendMessages(TouchInfo touch, GameObject target)
	{
		try {

			// The key is the GameObject. A second touch on the same object in one frame throws
			// here and is only logged, but the messages below are still sent.
			touchList.Add(target, touch);

		}	catch(System.ArgumentException e)
			{
				Debug.Log("EXCEPTION CAUGHT: " + e);
			}
			
		// Began, Moved and Stationary also send OnAnyActiveTouch. Canceled and Ended send
		// OnAnyEndedTouch. Targets without a handler are ignored.
		switch(touch.Phase)
		{
			//When touchPhase = Began
			case TouchPhase.Began:
		    		target.SendMessage("OnTouchDown", touch,SendMessageOptions.DontRequireReceiver);
		    		target.SendMessage("DragTouchDown", touch, SendMessageOptions.DontRequireReceiver);
        			target.SendMessage("OnAnyActiveTouch", touch, SendMessageOptions.DontRequireReceiver);
					
		  	break;
		  	
		  	//When touchPhase = Cancelled
		  	case TouchPhase.Canceled:
		    	target.SendMessage("OnTouchCanceled",touch,SendMessageOptions.DontRequireReceiver);
		    	target.SendMessage("DragTouchExit", touch, SendMessageOptions.DontRequireReceiver);
        		target.SendMessage("OnAnyEndedTouch",touch,SendMessageOptions.DontRequireReceiver);
		    break;
		    
		    //When touchPhase = Ended
			case TouchPhase.Ended:
		    	target.SendMessage("OnTouchUp",touch,SendMessageOptions.DontRequireReceiver);
		    	target.SendMessage("dragTouchExit", touch, SendMessageOptions.DontRequireReceiver);
        		target.SendMessage("OnAnyEndedTouch",touch,SendMessageOptions.DontRequireReceiver);
		    break;
		    
		    //When touchPhase = Moved
			case TouchPhase.Moved:
		    	target.SendMessage("OnTouchMoved",touch,SendMessageOptions.DontRequireReceiver);
        		target.SendMessage("OnAnyActiveTouch",touch,SendMessageOptions.DontRequireReceiver);
		    	
		    break;
		    
		    //when touchPhase = Stationary
			case TouchPhase.Stationary:
		    	target.SendMessage("OnTouchStay",touch,SendMessageOptions.DontRequireReceiver);
				target.SendMessage("OnAnyActiveTouch",touch,SendMessageOptions.DontRequireReceiver);
		    break;
		    
		    //Other case
			default:
			break;
	  }
	}
}
