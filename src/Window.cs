/*
 * Sliding window objective. Priming records the closed position and lifts the window by a random
 * amount between a third of maxOpenPositionY and all of it. During the game state, vertical touch
 * drags move the window, scaled by slideSpeed and frame time. Reaching the recorded position snaps
 * it shut and completes it, and rising past the maximum is capped.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using utils;

public class Window : GameObjective {
	
	[SerializeField]
	private float maxOpenPositionY;
	[SerializeField]
	private float slideSpeed;
	private float openAmount;

	private Vector3 cachePos;
	
	// Use this for initialization
	void Start () {}
	
	public override void primeObjective ()
	{
		cachePos = transform.position;
		complete = false;
		// For example, maxOpenPositionY 3 gives an opening between 1 and 3 units.
		openAmount = UnityEngine.Random.Range (maxOpenPositionY / 3, maxOpenPositionY);
		transform.Translate (Vector3.up * openAmount);
	}
	
	public override void setDefaultState ()
	{
		complete = true;
		GetComponent<BoxCollider2D> ().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTouchMoved (TouchInfo touch)
	{
		if (complete == false && MiniGame.CurrentState == MiniGame.State.game) {

			float y = touch.DeltaTouchPosition.y;

			// The raw drag is bounded before scaling: downward by the initial opening, upward by
			// the maximum.
			y = Mathf.Clamp(y, -openAmount, maxOpenPositionY);

			// With y 2, slideSpeed 5 and a 60 fps frame, the window moves 2*5/60, about 0.17
			// units.
			y *= Time.deltaTime * slideSpeed;
		
			transform.Translate(0, y, 0);

			// Any drag that reaches or passes the closed position snaps exactly back to it and
			// completes once, because complete then blocks further moves.
			if(transform.position.y <= cachePos.y)
			{
				transform.position = cachePos;
				setDefaultState();
				hint.setToFound();
				Debug.Log (name + " compeleted");


			}else if( transform.position.y >= cachePos.y + maxOpenPositionY)
			{
				// The window is held at its highest allowed position, the recorded position plus
				// maxOpenPositionY.
				transform.position = new Vector3(transform.position.x, cachePos.y + maxOpenPositionY, transform.position.z );
				
			}
		}
	}

	void OnTouchDown(TouchInfo touch)
	{}
	void OnTouchUp (TouchInfo touch)
	{}
}
