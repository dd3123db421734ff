using UnityEngine;
using System.Xml.Serialization;

public class OutroScene4 : IntroBaseScene
{
	// Use this for initialization
	void Start ()
	{
		// Unity calls this class's Start and Update, so each forwards to the base.
		base.Start ();

	}
	
	// Update is called once per frame
	void Update ()
	{
		base.Update ();
	}
	
	
}
