/*
 * Objective for letters left out. While it is incomplete, Update watches the front door and swaps
 * to the closed-letters object once, when the door closes; the open flag keeps this from
 * repeating. Tapping during the game state hides both letter objects, completes the objective and
 * reports its hint found.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Letters : GameObjective, iGameObjective
{
	[SerializeField]
	private FrontDoor frontDoor;
	
	[SerializeField]
	private GameObject lettersOpen;
	[SerializeField]
	private GameObject lettersClosed;

	private bool open;

	// Use this for initialization
	void Start ()
	{
		open = true;

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (open && complete == false && frontDoor.isClosed == true) {
			lettersOpen.SetActive(false);
			lettersClosed.SetActive(true);
			open = false;
		}
	}
	
	public override void primeObjective ()
	{
	}
	
	public override void setDefaultState ()
	{
		lettersOpen.SetActive (false);
		lettersClosed.SetActive (false);
		complete = true;
	}

	void OnTouchDown (TouchInfo touch)
	{
		if (complete == false && MiniGame.CurrentState == MiniGame.State.game) {
			setDefaultState();
			hint.setToFound();
		}
	}

}
