/*
 * Swipe objective that completes when, during the game state, a single touch step moves
 * horizontally by at least swipeVector.x. Completing shows the closed object, hides the open one
 * and disables the collider, so later swipes are ignored.
 */
using UnityEngine;
using System.Xml.Serialization;
using utils;

public class Gate : SwipeObjective {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTouchMoved(TouchInfo touch)
	{
		Debug.Log (touch.DeltaTouchPosition);
		if (complete == false) {
			if (touch.DeltaTouchPosition.x >= swipeVector.x && MiniGame.CurrentState == MiniGame.State.game) {
				setDefaultState ();
				hint.setToFound ();

			}
		}
	}

	public override void setDefaultState ()
	{
		closed.SetActive (true);
		open.SetActive (false);
		complete = true;
		GetComponent<BoxCollider2D> ().enabled = false;
	}
}
