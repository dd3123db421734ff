/*
 * Moves one party guest along an arc toward a target and lets a touch judge it. Start decides
 * whether the guest is a friend or a thug, shows a weapon or an accessory and picks a speed, and
 * PersonSpawner then calls setTarget. OnTriggerEnter2D claims a TouchObject and raises sentAway,
 * which FixedUpdate uses to call pickUpPerson once. A touched thug turns toward the touch object's
 * target straight away, while a touched friend stands unhappy for two seconds before updateAnswer
 * turns it the same way.
 */
using UnityEngine;

public class Person : MonoBehaviour
{
	
	/// <summary>
	/// False marks a thug; PersonKiller, PersonSpawner and Target read it through isFriend.
	/// </summary>
	private bool friend;
	private Animator people;
	/// <summary>
	/// Vector3.zero means there is no destination, and FixedUpdate then leaves the guest standing
	/// still.
	/// </summary>
	private Vector3 target;
	/// <summary>
	/// Divisor that sets how steep the arc is; setTarget keeps its size at 3 or more, but Target
	/// sets it to 0.
	/// </summary>
	private float maxOffset;
	private float currentOffset;
	private float spawnerOffset;
	private float distance;
	private float currentDistance;
	/// <summary>
	/// hasBeenSentAway marks a guest that has already been judged. sentAway is a one-step flag from
	/// OnTriggerEnter2D that every FixedUpdate clears.
	/// </summary>
	public bool hasBeenSentAway;
	public bool sentAway;

	private GameObject triggerObject;

	private TouchObject touchObject;
	private bool personActive;
	/// <summary>
	/// -1 means no finger is held. It is matched against the TouchObject's fingerID so that only
	/// the claiming finger can judge this guest.
	/// </summary>
	private int fingerID;

	[Range(0,8)]
	[SerializeField]
	private int personNumber;

	private SpriteRenderer weaponRenderer;
	[SerializeField]
	private GameObject[] weapons;
	[SerializeField]
	private GameObject[] accessories;

	/// <summary>
	/// The markers are unparented when shown, so they stay where they are while the guest walks on.
	/// </summary>
	[SerializeField]
	public GameObject correctSprite;
	[SerializeField]
	public GameObject incorrectSprite;
	/// <summary>
	/// Seconds left of the unhappy pause that pickUpPerson starts; 0 means there is no pause.
	/// </summary>
	private float answerTimer;

	private float speed;

	// Use this for initialization
	void Start ()
	{
		//Randomly mark a person as a friend
		int thugOdds = 2 + (int)(3 * TimedMiniGame.currentTimedGame.levelOverTimer.GetDecimalPercentage());
		// Random.Range(int, int) excludes its upper bound, so a thug comes one time in thugOdds.
		// With a timer fraction of 0 that is 1 in 2, and with 0.7 it is 2+2=4, so 1 in 4.
		if (Random.Range (0, thugOdds) == 0) {
			friend = false;
		} else {
			friend = true;
		}

		// A prefab with no weapons is always a thug, and it shows nothing because the weapon
		// branch below is skipped.
		if(weapons.Length == 0)
		{
			friend = false;
		}

		people = GetComponent<Animator> ();
		people.SetInteger("PersonNumber", personNumber);

		if (!friend) {
			int weaponIndex = Random.Range (0, weapons.Length);
			
			if(weapons.Length != 0)
			{
				weapons [weaponIndex].gameObject.SetActive (true);
				weaponRenderer = weapons[weaponIndex].gameObject.GetComponent<SpriteRenderer> ();
			}

		} else {
			// The range runs from -1 to Length-1, and -1 means no accessory. With 3 accessories,
			// one guest in four has none.
			int accessoryIndex = Random.Range(-1, accessories.Length);
			if(accessoryIndex != -1)
			{
				accessories[accessoryIndex].gameObject.SetActive(true);
				// The accessory reuses weaponRenderer, so it gets the same sorting and is hidden
				// in the same way during the pause.
				weaponRenderer = accessories[accessoryIndex].gameObject.GetComponent<SpriteRenderer>(); 
			}
		}

		sentAway = false;
		hasBeenSentAway = false;
		triggerObject = null;
		touchObject = null;
		personActive = false;
		fingerID = -1;

		spawnerOffset = this.transform.position.y;
		answerTimer = 0.0f;

		if(NoticeBoardMessageManager.Instance.PlayingChallenge)
		{
			speed = Random.Range(2.5f,4.5f);
		}
		else
		{
			speed = Random.Range(1.5f,3.0f);
		}

	}

	void Update ()
	{
		
		if (weaponRenderer != null) {
			// Lower on screen draws in front: y=2 gives order 800, while y=4 gives 600.
			weaponRenderer.sortingOrder = (int)((10 - transform.position.y) * 100);
		}
		renderer.sortingOrder = (int)((10 - transform.position.y) * 100);
		updateAnswer ();
	}

	void FixedUpdate ()
	{

		// A touch judges the guest only if it has not been judged already; otherwise the guest
		// walks whenever it has a target.
		if (sentAway && !hasBeenSentAway) {
			pickUpPerson (triggerObject.transform.position);
		} else if (target != Vector3.zero) {

			fingerID = -1;
			updateMovement ();
		}
		
		sentAway = false;
	}

	void updateAnswer ()
	{
		if (answerTimer > 0) {
			answerTimer -= Time.deltaTime;

		} 

		// The pause ends once the timer drops below zero, which brings back the item and the
		// normal animation.
		if (answerTimer < 0) {
			answerTimer = 0;
			people.SetBool("Unhappy", false);

			if (weaponRenderer != null) {
				weaponRenderer.gameObject.SetActive(true);
			}

			if(friend)
			{
				// Negating the x scale flips the sprite before the friend heads to the touch
				// object's target.
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				setTarget (triggerObject.GetComponent<TouchObject> ().target);
			}
		}

	}

	public void setToKiller ()
	{
		friend = false;
	}

	public void pickUpPerson (Vector3 mousePosition)
	{
		//Check for TouchObject lock
		if ((transform.position - mousePosition).magnitude > 10 || (triggerObject != null && triggerObject.transform.position.x <= -90)) {
			triggerObject = null;
			touchObject = null;
			sentAway = false;
			hasBeenSentAway = false;
			return;
		}

		// Only the finger that claimed the guest can judge it. hasBeenSentAway is set below in
		// every case that reaches here, so each guest is judged at most once.
		if (!hasBeenSentAway && fingerID == touchObject.fingerID) {
			answerTimer = 2.0f;

			if (weaponRenderer != null) {
				weaponRenderer.gameObject.SetActive (false);
			}

			//Determine whether the TouchObject is the correct target for this person
			if (friend) {
				PartyPeople.Instance.PlayFriendRejectSound();
				target = Vector3.zero;
				people.SetBool ("Unhappy", true);
				incorrectSprite.SetActive (true);
				incorrectSprite.transform.parent = null;
			} else 
			{
				PartyPeople.Instance.PlayThugRejectSound();
				correctSprite.SetActive (true);
				correctSprite.transform.parent = null;
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				setTarget (triggerObject.GetComponent<TouchObject> ().target);
			}
		}

		sentAway = false;
		hasBeenSentAway = true;
	}

	void updateMovement ()
	{
		// Both branches divide x² − target.x² by the size of maxOffset, so its sign has no effect.
		// The spawnerOffset term fades as currentDistance grows.
		currentDistance = distance - (target.x - transform.position.x);
		float currentOffsetBase;
		if (maxOffset > 0) {
			currentOffsetBase = (-(target.x * target.x) + transform.position.x * transform.position.x) / maxOffset;
		} else {
			currentOffsetBase = -((-(target.x * target.x) + transform.position.x * transform.position.x) / maxOffset);
		}
		currentOffset = currentOffsetBase + spawnerOffset * 5 * (1 - 1 / distance * currentDistance);

		transform.position = Vector3.MoveTowards (transform.position, target, Time.smoothDeltaTime * speed);

		transform.rotation = Quaternion.identity;

		//Determines the arc the person takes to the target
		if (!hasBeenSentAway && currentOffset != float.PositiveInfinity && ! float.IsNaN(currentOffset)) {
			transform.position = new Vector3 (transform.position.x, currentOffset / 5, transform.position.z);
		}
	}

	public void setTarget (Transform target)
	{
		this.target = target.position;
		distance = (transform.position - this.target).magnitude;
		// The integer overload gives -15 to 14. The values 0 to 2 become 3 and -2 to -1 become -3,
		// so the arc is never too steep.
		maxOffset = Random.Range (-15, 15);
		if (maxOffset < 3 && maxOffset >= 0) {
			maxOffset = 3;
		}
		if (maxOffset > -3 && maxOffset < 0) {
			maxOffset = -3;
		}
		spawnerOffset = transform.position.y;
		
	}

	public void setMaxOffset (float value)
	{
		maxOffset = value;
	}

	public bool isFriend ()
	{
		return friend;
	}

	public bool isActive ()
	{
		return personActive;
	}

	void OnTriggerEnter2D (Collider2D collider2D)
	{
		if(collider2D.gameObject.layer == LayerMask.NameToLayer("TouchObject"))
		{
			triggerObject = collider2D.gameObject;

			//Check if another person is already receiving click from TouchObject
			if(touchObject == null)
			{
				touchObject = triggerObject.GetComponent<TouchObject>();
				
				int layerMask = 1 << LayerMask.NameToLayer("Person");
				Collider2D[] col = Physics2D.OverlapPointAll(triggerObject.transform.position, layerMask);	
				float sortingOrderCompare = GetComponent<SpriteRenderer>().sortingOrder;
				// Among the guests under the touch point, only the front-most one (the highest
				// sortingOrder) may claim it.
				Collider2D compare = gameObject.collider2D;
				
				foreach(BoxCollider2D c in col)
				{
					SpriteRenderer test = c.GetComponent<SpriteRenderer>();
					if(test.sortingOrder > sortingOrderCompare)
					{
						sortingOrderCompare = test.sortingOrder;
						compare = c;
					}
				}
				sortingOrderCompare = -10000;
				if(compare.gameObject != gameObject)
				{
					triggerObject = null;
					touchObject = null;
					return;
				}
				
				// A touch object already held by another guest is not shared.
				if(touchObject.isBusy())
				{
					triggerObject = null;
					touchObject = null;
					return;
				}
				
				touchObject.setToBusy();
				if(fingerID == -1)
				{
					fingerID = touchObject.fingerID;
				}
			}
			// personActive stays true from here on, so PersonSpawner will throw this guest out if
			// it walks back into the spawner.
			if(!personActive)
			{
				personActive = true;
			}

			sentAway = true;
		}
	}

}
