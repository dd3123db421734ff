/*
 * Walks the robber from the start marker to the finish marker, growing from startSize to
 * finishSize and rocking side to side as it goes. On the first moving frame it also spawns the
 * approach sound object. IsMoving turns false on arrival, and from then on the tilt is held at
 * zero.
 */
using UnityEngine;

public class Robber : MonoBehaviour
{

	public bool IsMoving{get; private set;}
	
	[SerializeField]
	private float startSize;
	[SerializeField]
	private float finishSize;
	[SerializeField]
	private GameObject startObject, finishObject;

	private Vector2 startPosition, finishPosition;
	private float distance;

	private bool jigLeft;
	private float rotation;

	[SerializeField]
	private GameObject enemyAproachingSE;
	private AudioSource AS;
	private GameObject enemyApproaching;

	// Use this for initialization
	void Start ()
	{
		
		startPosition = startObject.transform.position;
		finishPosition = finishObject.transform.position;
		
		distance = (startPosition - finishPosition).magnitude;
		
		IsMoving = true;

		jigLeft = true;

		rotation = 0;
	}

	private bool approaching = true;
	// Update is called once per frame
	void Update ()
	{
		if(IsMoving) //play aproaching sound effect for robber so player know who they are deciding on
		{
			if (approaching)
			{
				enemyApproaching = (GameObject)Instantiate(enemyAproachingSE);
				AS = enemyApproaching.GetComponent<AudioSource>();
				approaching = false;
			}
			gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position, finishPosition, Time.deltaTime * .75f);
			
			if((Vector2)gameObject.transform.position == finishPosition)
			{
				gameObject.transform.localScale = new Vector3(finishSize, finishSize, finishSize); //Reached target postion
				IsMoving = false;
				rotation = 0f;
			}
			// Scale follows the fraction of the path still to cover. With startSize 1, finishSize
			// 3 and half the distance left, s = 3 - 2 * 0.5 = 2; at the finish s equals
			// finishSize.
			float s = finishSize - (finishSize - startSize) * (1 / distance * ((Vector2)gameObject.transform.position - finishPosition).magnitude);
			gameObject.transform.localScale = new Vector3(s, s, s);
			
			if(jigLeft)
			{
				rotation -= Time.deltaTime * 40f;
			}
			else
			{
				rotation += Time.deltaTime * 40f;
			}
			//jig roberer on the spot a little

			if(rotation >= 5f && !jigLeft || rotation <= -5f && jigLeft)
			{
				// Rocks between -5 and +5 degrees at 40 degrees per second.
				jigLeft = !jigLeft;
			}
			gameObject.transform.eulerAngles = new Vector3(0f, 0f, rotation);
		}
		else
		{
			// Once stopped, the tilt is cleared every frame.
			gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		}
	}
}
