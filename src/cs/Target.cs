/*
 * Turning point for guests: each Person that enters is marked as judged, gets the wrong marker if
 * it is a thug and the right marker if it is a friend, and is sent on to nextTarget.
 */
using UnityEngine;

//Sends Person back to another Target
public class Target : MonoBehaviour
{
	public Transform nextTarget;

	void Start ()
	{
	
	}
	
	void Update ()
	{
		
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.gameObject.layer == LayerMask.NameToLayer ("Person")) {
			Person person = collider.GetComponent<Person> ();
			person.hasBeenSentAway = true;

			if (!person.isFriend ()) {
				person.incorrectSprite.SetActive (true);
				person.incorrectSprite.transform.parent = null;
			} else {
				person.correctSprite.SetActive (true);
				person.correctSprite.transform.parent = null;
			}

			person.setTarget (nextTarget);
			// Because hasBeenSentAway is already set, updateMovement will not bend the path, so
			// the guest walks straight.
			person.setMaxOffset (0);
		}
	}
}
