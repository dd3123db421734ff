/*
 * Tappable alarm objective. primeObjective marks it incomplete. The first touch-down during the
 * game state turns the child AlarmFlare to its set colour, plays the alarmSet clip at the main
 * camera, marks the alarm complete and reports its hint found. setDefaultState marks it complete,
 * so an unused alarm ignores touches.
 */
using UnityEngine;
using System.Xml.Serialization;
using utils;

public class Alarm : GameObjective, iGameObjective
{
	[SerializeField]
	private AudioClip alarmSet;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public override void primeObjective ()
	{
		complete = false;
	}
	
	public override void setDefaultState ()
	{
		complete = true;
	}

	void OnMouseOver ()
	{
	}
	
	void OnTouchDown (TouchInfo touch)
	{
		if (complete == false && MiniGame.CurrentState == MiniGame.State.game) {
				
			AlarmFlare f = GetComponentInChildren<AlarmFlare> ();
			f.currentColor = f.alarmSetColor;
			AudioSource.PlayClipAtPoint (alarmSet, Camera.main.gameObject.transform.position, 50);
			complete = true;
			hint.setToFound ();
		}
	}
	
	void OnTouchUp (TouchInfo touch)
	{
	}
}
