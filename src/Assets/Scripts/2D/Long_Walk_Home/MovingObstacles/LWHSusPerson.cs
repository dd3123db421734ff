/*
 * A suspicious person that walks down the screen at speed.y and, while level with or above the
 * student, steps sideways toward the student's x until inside a narrow sight window. It moves only
 * while playing and on screen, and its own Translate is its only movement because speedMultiplier
 * stays 0.
 */
using UnityEngine ;

public class LWHSusPerson : LWHMovingObstacle
{
	LWHStudent             student ;
	Vector3                direction ;
	Vector2                speed = new Vector3(2, -1.5f) ;
	float                  widthOfPlayer;

	void Start()
	{
		GameObject studentGameObject = GameObject.FindGameObjectWithTag("Student");
		student        = studentGameObject.GetComponent<LWHStudent>() ;
		widthOfPlayer  = studentGameObject.GetComponent<BoxCollider2D>().size.x / 10;
		direction        = Vector3.zero ;
		direction.y      = speed.y ;
		base.initializeObstacle() ;
	}

	// Update is called once per frame
	void Update ()
	{
		updateObstacle(true);
		if(LWHManager.Instance.CurrentGameState == LWHMiniGameState.Playing && renderer.isVisible)
		{
			if(transform.position.y >= student.CurrentPosition.y)
			{
				direction.x = studentInSight() ? 0 : speed.x ;
				if(transform.position.x > student.CurrentPosition.x)
				{
					direction.x *= -1 ;
				}
			}
			else
			{
				direction.x = 0 ;
			}

			transform.Translate(direction * Time.deltaTime) ;
		}
	}

	bool studentInSight()
	{
		// The window's half-width is (w - 0.75w) / 2 = w / 8; with a collider width of 8,
		// widthOfPlayer is 0.8 and the window is about 0.1 either side of the student.
		if(transform.position.x < (student.CurrentPosition.x + (widthOfPlayer - widthOfPlayer * 0.75f) / 2))
		{
			if(transform.position.x >= (student.CurrentPosition.x - (widthOfPlayer - widthOfPlayer * 0.75f) / 2))
			{
				return true ;
			}
		}

		return false ;
	}
}
