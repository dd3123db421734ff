/*
 * Moves the student sideways across the scrolling road using device tilt, keeps it between the
 * manager's bounds, and scores while it stays on either pavement strip. While the student is off
 * the pavement, a warning texture fades in and out. The student drifts constantly along
 * stumbleDirection, which eases toward newStumbleDirection. Hitting a bound reverses the drift
 * target and holds the student there until the player tilts away. Touching a car or a suspicious
 * person sets the manager to Lost, and a reset re-enables movement and clears the score.
 */
using UnityEngine;

public enum CollisionState
{
	NoCollision,
	CollisionOnLeft,
	CollisionOnRight
}

//Controls the student on the road
public class LWHStudent : LWHMovingObstacle
{
	[SerializeField] GUISkin guiSkin;
	[SerializeField] Texture2D pavementTexture;
	/// <summary>
	/// Lower end of the warning's alpha pulse; messageFinishAlpha is the upper end.
	/// </summary>
	[SerializeField] float messageStartingAlpha;
	[SerializeField] float messageFinishAlpha;

	Color messageFadeColor = Color.white;
	Transform transformComponent;
	BoxCollider2D colliderComponent;
	Animator animator;

	CollisionState currentCollisionState;
	FadeStates messageFadeState;

	public Vector3 CurrentPosition { get; private set; }

	float leftPavementXPosition;
	/// <summary>
	/// The right strip starts one tile width left of RightBound, e.g. 16 - 2 = 14, and both strips
	/// are WidthOfTile wide.
	/// </summary>
	float rightPavementXPosition;

	float stumbleSpeed        = 3.0f;
	/// <summary>
	/// Seconds for one fade leg, so at 0.25 a full in-and-out pulse lasts half a second.
	/// </summary>
	float messageFadeLimit    = 0.25f;

	Rect pavementGUIRect;

	Vector3 stumbleDirection;
	Vector3 newStumbleDirection;

	// Wait for Tap
	public bool CanMove { get; set; }

	bool walkingOnPavement;

	float scoreTimer;
	float scoreLimit;
	float scoreModifier = 1;
	void Start()
	{
		transformComponent   = GetComponent<Transform>();
		colliderComponent    = GetComponent<BoxCollider2D>();
		animator             = GetComponent<Animator>();

		stumbleDirection     = new Vector3(1, 0, 0);
		newStumbleDirection  = stumbleDirection;
		CanMove              = true;

		leftPavementXPosition      = LWHManager.Instance.LeftBound;
		rightPavementXPosition     = LWHManager.Instance.RightBound - LWHManager.Instance.WidthOfTile;

		// Draws the warning at 70% of the texture size, centred in development screen space; a 400
		// by 200 texture becomes 280 by 140.
		pavementGUIRect    = new Rect(0, 0, pavementTexture.width * 0.7f, pavementTexture.height * 0.7f);
		pavementGUIRect.x  = (Utility.DevScreenSize.x - pavementGUIRect.width) / 2;
		pavementGUIRect.y  = (Utility.DevScreenSize.y - pavementGUIRect.height) / 2;

		GetComponent<LoadCustomStudent>().LoadStudentSprites("Top Down/Walking");
		GetComponent<LoadCustomStudent>().LoadStudentAnimations("Top Down/Controllers", string.Empty, 0);
		base.initializeObstacle();
	}

	void Update()
	{
		if(!MiniGame.miniGame.GameStarted)
		{
			return;
		}

		// During the start delay the pavement flag is forced true so the warning stays hidden.
		if(LWHManager.Instance.AfterStartDelayTime.GetTicker() > 0)
		{
			walkingOnPavement = true;
			return;
		}

		if(LWHManager.Instance.CurrentGameState == LWHMiniGameState.Playing && CanMove)
		{
			//Updating Player Stumble
			updateTiltPosition();

			// Clamps to the bounds and records which side was hit, which updateTiltPosition uses
			// to bounce the drift.
			if(transformComponent.position.x < LWHManager.Instance.LeftBound)
			{
				transformComponent.position = new Vector3(LWHManager.Instance.LeftBound, transformComponent.position.y, 0);
				currentCollisionState = CollisionState.CollisionOnLeft;
			}
			else if(transformComponent.position.x > LWHManager.Instance.RightBound)
			{
				transformComponent.position = new Vector3(LWHManager.Instance.RightBound, transformComponent.position.y, 0);
				currentCollisionState = CollisionState.CollisionOnRight;
			}

			updatePavementScore();

			CurrentPosition = transformComponent.position;
		}

		// speedMultiplier is never set here and stays 0, so the base class does not scroll the
		// student; the call drives the reset handshake and the audio spawned on becoming visible.
		updateObstacle(true);
	}

	/// <summary>
	/// scoreModifier scales scoreTimer, so at 2.0 a point comes every 0.125 seconds of pavement
	/// time instead of every 0.25.
	/// </summary>
	public void SetStumbleSpeed(float speed, float scoreModifier)
	{
		stumbleSpeed = speed;
		this.scoreModifier = scoreModifier;
	}

	void updateTiltPosition()
	{
		if(currentCollisionState == CollisionState.CollisionOnLeft)
		{
			// After a left-bound hit the drift target points right, and the method returns without
			// moving while the tilt still points left.
			newStumbleDirection.x = 1;

			//If Collision was on left, this is true if Student is going left
			if(Input.acceleration.x < 0) return;

			currentCollisionState = CollisionState.NoCollision;
		}
		else if(currentCollisionState == CollisionState.CollisionOnRight)
		{
			newStumbleDirection.x = -1;

			//If Collision was on right, this is true if Student is going right
			if(Input.acceleration.x > 0) return;

			currentCollisionState = CollisionState.NoCollision;
		}

		if(stumbleDirection != newStumbleDirection)
		{
			// Eases the drift by 2 units per second, so at 60 fps it steps about 0.033 per frame
			// and swings from -1 to 1 in roughly one second.
			float transitionSpeed = 2 * Time.deltaTime / 1;
			stumbleDirection.x += (stumbleDirection.x < newStumbleDirection.x ? transitionSpeed : -transitionSpeed);
		}

		//Continue Stumbling
		transformComponent.Translate(stumbleDirection * stumbleSpeed * Time.deltaTime);
		float sensitivity = 10;
		// Tilt steers only when it is strong enough, e.g. stumbleSpeed 3 needs |x| above 0.05;
		// steering moves the student at x * 10 units per second and points the drift target toward
		// the tilt.
		if(Mathf.Abs(Input.acceleration.x * sensitivity * 6) > stumbleSpeed)//Adjusting Direction
		{
			transformComponent.Translate(Vector3.right * Input.acceleration.x * Time.deltaTime * sensitivity);
			newStumbleDirection.x = (Input.acceleration.x < 0 ? -1 : 1);
		}
	}

	protected override void resetObject()
	{
		base.resetObject();
		CanMove = true;
		LWHManager.Instance.CurrentScore = 0;
	}

	/// <summary>
	/// The left strip needs the student's x and x plus collider width inside it; the right strip
	/// needs x minus collider width at or past its start and x within its end.
	/// </summary>
	void updatePavementScore()
	{
		scoreTimer += Time.deltaTime * scoreModifier;
		//Add Score On Pavement
		if((transformComponent.position.x >= leftPavementXPosition &&
		    transformComponent.position.x + colliderComponent.size.x <= (leftPavementXPosition + LWHManager.Instance.WidthOfTile)) ||
		   ((transformComponent.position.x - colliderComponent.size.x >= rightPavementXPosition) &&
		    (transformComponent.position.x <= (rightPavementXPosition + LWHManager.Instance.WidthOfTile))))
		{
			// Stepping back onto the pavement hides the warning and restarts its fade from the
			// bottom.
			if(messageFadeState != FadeStates.NotFading)
			{
				messageFadeColor.a = 0;
				messageFadeState   = FadeStates.NotFading;
			}
			scoreLimit = 0.25f;
			if(scoreTimer >= scoreLimit)
			{
				scoreTimer = 0;
				LWHManager.Instance.CurrentScore += 1;
				walkingOnPavement = true;
			}
		}
		else//Fade Message In And Out That You Aren't On The Pavement
		{
			walkingOnPavement = false;
			if(messageFadeState == FadeStates.NotFading)
			{
				messageFadeColor.a = messageStartingAlpha;
				messageFadeState   = FadeStates.FadingIn;
			}

			// Per-frame alpha step, e.g. 0.2 to 1.0 over 0.25 seconds gives 3.2 per second; it
			// bounces between the two limits.
			float alphaSpeed = (messageFinishAlpha - messageStartingAlpha) * Time.deltaTime / messageFadeLimit;
			alphaSpeed *= (messageFadeState == FadeStates.FadingIn ? 1 : -1);

			messageFadeColor.a += alphaSpeed;

			if(messageFadeColor.a >= messageFinishAlpha)
			{
				messageFadeColor.a = messageFinishAlpha;
				messageFadeState = FadeStates.FadingOut;
			}
			else if(messageFadeColor.a <= messageStartingAlpha)
			{
				messageFadeColor.a = messageStartingAlpha;
				messageFadeState = FadeStates.FadingIn;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collidedWith)
	{
		switch(collidedWith.tag)
		{
			case "Car":
				triggerEnterCar();
				break;

			case "SusPerson":
				triggerEnterSusPerson();
				break;

			default:
				break;
		}
	}

	void triggerEnterCar()
	{
		Debug.Log("Car Game Over");
		LWHManager.Instance.CurrentGameState = LWHMiniGameState.Lost;
	}

	void triggerEnterSusPerson()
	{
		Debug.Log("Suspicious Person Game Over");
		LWHManager.Instance.CurrentGameState = LWHMiniGameState.Lost;
	}

	void OnGUI()
	{
		// The warning shows only while started, movable, playing and off the pavement; the scaling
		// matrix is restored afterwards.
		Utility.SetGUIScalingMatrix();
		if(!walkingOnPavement && MiniGame.miniGame.GameStarted && CanMove  && LWHManager.Instance.CurrentGameState == LWHMiniGameState.Playing)
		{
			GUI.color = messageFadeColor;
			GUI.DrawTexture(pavementGUIRect, pavementTexture);
			GUI.color = Color.white;
		}
		Utility.ResetGUIScalingMatrix();
	}
}
