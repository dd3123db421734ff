using UnityEngine;

public class AudioCloudNinja : MonoBehaviour {

	float soundTimer; //timer for background cloud ninja theme
	[SerializeField]
	float soundTimerLimit = 11;

	[SerializeField]
	private GameObject audio; //gameobject for sound effect

	// Use this for initialization
	void Start () {
		// Starting at the limit plays the sound on the first frame, then again every
		// soundTimerLimit seconds.
		soundTimer = soundTimerLimit;
	}
	
	// Update is called once per frame
	void Update () {
	
		soundTimer += Time.smoothDeltaTime; //timer for background sound effect
		if (soundTimer >= soundTimerLimit) //if timer is greater than the song sound
		{
			soundTimer = 0; //restart countdown
			Instantiate (audio); //play sound
		}
	}
}
