/*
 * A yob group that reacts when the student enters its trigger. It turns each child toward the
 * student, starts their chase animation, and freezes both level scrolling and student input. It
 * then closes in on the student's position and sets the game to Lost within one unit. A reset
 * stops the chase and restores the children's original rotations.
 */
using UnityEngine ;

public class LWHYobs : LWHMovingObstacle
{
	Vector2      chaseDistance ;
	Vector3      studentPosition ;
	Vector3[ ]   yobRotations;

	bool         chaseStudent ;
	float        movementSpeed = 2f ;

	void Start()
	{
		initializeObstacle() ;
		// Rotations are indexed in the order GetComponentsInChildren returns Animators, the same
		// order resetObject uses to restore them.
		yobRotations = new Vector3[transform.childCount];
		Animator[] children = GetComponentsInChildren<Animator>();
		for(int child = 0; child < transform.childCount; child++)
		{
			yobRotations[child] = children[child].transform.localEulerAngles;
		}
	}

	void Update()
	{
		updateObstacle(true);
		if(chaseStudent)
		{
			moveYobChildren() ;
		}
	}

	// Reset Yob Children
	protected override void resetObject()
	{
		base.resetObject() ;
		chaseStudent = false ;
		Animator[] children = GetComponentsInChildren<Animator>();
		for(int child = 0; child < children.Length; child++)
		{
			children[child].SetBool("ChaseStudent", false);
			children[child].transform.localEulerAngles = yobRotations[child];
		}
	}

	// Move Yob
	private void moveYobChildren()
	{
		// Each frame moves a dt * 2 fraction of the remaining gap, so the distance halves in about
		// 0.35 seconds whatever the frame rate.
		transform.position += (Vector3.up * (studentPosition.y - transform.position.y) * Time.deltaTime * movementSpeed) ;
		transform.position += (Vector3.right * (studentPosition.x - transform.position.x) * Time.deltaTime * movementSpeed) ;
		if((transform.position - studentPosition).magnitude < 1)
		{
			chaseStudent = false ;
			Debug.Log("Yobs Game Over");
			LWHManager.Instance.CurrentGameState = LWHMiniGameState.Lost ;
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.tag == "Student")
		{
			chaseStudent = true;

			// The target is the student's position at the moment of contact and is not updated
			// afterwards.
			studentPosition = collider.transform.position ;
			chaseDistance   = studentPosition - transform.position ;
			foreach(Transform child in transform)
			{
				child.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(studentPosition.y - child.transform.position.y, studentPosition.x - child.transform.position.x) * Mathf.Rad2Deg) ;
				 child.GetComponent<Animator>().SetBool("ChaseStudent", true);
			}

			// With MoveLevel false, the manager stops scrolling and stops spawning upward cars.
			LWHManager.Instance.MoveLevel = false ;
			collider.gameObject.GetComponent<LWHStudent>().CanMove = false ;
		}
	}
}
