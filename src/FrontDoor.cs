/*
 * Holds the door's open and closed visuals. Close stops the alarm flare pulsing, swaps the open
 * object for the closed one and sets isClosed, which Letters polls.
 */
using UnityEngine;
using System.Xml.Serialization;
using utils;

public class FrontDoor : MonoBehaviour {

	[SerializeField]
	private GameObject closedDoor;
	
	[SerializeField]
	private GameObject openDoor;

	[SerializeField]
	private AlarmFlare alarm;

	public bool isClosed { get; private set; }

	void Start () {

		isClosed = false;

	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void Close()
	{

		alarm.disableAlarm ();
		openDoor.SetActive (false);
		closedDoor.SetActive (true);

		isClosed = true;
	}
}
