/*
 * Press-and-release key that ends the minigame. While it is held, it shows the pressed visual.
 * Releasing it in any state other than end switches the global state to end and closes the door.
 * Leaving or cancelling the touch only restores the unpressed visual.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Key : MonoBehaviour {

	[SerializeField]
	private FrontDoor door;

	[SerializeField]
	private GameObject press;
	[SerializeField]
	private GameObject unPress;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTouchStay (TouchInfo touch)
	{
		if (MiniGame.CurrentState != MiniGame.State.end) {
						keyDown (true);
				}
	}



	void keyDown(bool down)
	{
		// Objects are only toggled when their state differs, so repeated OnTouchStay frames cause
		// no redundant SetActive calls.
		if (press.activeSelf != down)
			press.SetActive (down);
		if (unPress.activeSelf == down)
			unPress.SetActive (!down);
	}

	void OnTouchUp (TouchInfo touch)
	{
		if (MiniGame.CurrentState != MiniGame.State.end) {
						MiniGame.CurrentState = MiniGame.State.end;
						door.Close ();
				}
		keyDown (false);
	}
	
	void OnTouchExit (TouchInfo touch)
	{
		keyDown (false);
	}

	void OnTouchCanceled (TouchInfo touch)
	{
		keyDown (false);
	}
}
