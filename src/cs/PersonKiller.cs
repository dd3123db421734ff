using UnityEngine;

//If the killer is triggered, end the game
public class PersonKiller : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// A person reaching this trigger counts as let in, as a thug or as a friend, and is destroyed.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.layer == LayerMask.NameToLayer ("Person")) {
			if(!collider.GetComponent<Person>().isFriend())
			{
				PartyPeople.Instance.letInThug();
			}else
			{
				PartyPeople.Instance.letInFriend();
			}
			
			Destroy(collider.gameObject);
		}
	}
}
