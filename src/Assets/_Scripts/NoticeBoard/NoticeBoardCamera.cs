/*
 * Moves and zooms the notice-board camera between four corner views (safety top-left, stats
 * top-right, events bottom-left, game info bottom-right) and a zoomed-out centre view, selected by
 * travelState. Start scales the sizes to the screen aspect and takes the opening view from the
 * message manager, or the game-info view on a first run. UpdateCamra is sent by
 * NoticeBoardControl. It reads taps and swipes, turns them into a new state, and eases position
 * and orthographic size toward that state's target until close enough to switch to notMoving.
 */
using UnityEngine;

public class NoticeBoardCamera : MonoBehaviour {


	[SerializeField] private float orthoZoomSpeed = 0.5f;
	[SerializeField] private float swipeZoomSpeed = 1f;
	[SerializeField] private float minOrthoSize = 2.22f;
	[SerializeField] private float maxOrthoSize = 3.79f;
	[SerializeField] private float returnToMiddleSpeed = 1.75f;
	[SerializeField] private float zoomOrthoSize = 2.5f;
	[SerializeField] private float autoZoomSpeed = 1f;
	[SerializeField] private float autoMoveSpeed = 1f;
	[SerializeField] private float locationTolerance = 0.2f;
	[SerializeField] private SwipeArrowControl swipeArrowControl;
	[SerializeField] private Bounds bounds;

	[SerializeField] private GameObject border;

	private Timer doubleTap;
	private bool tapedOnce;

	private Vector3 targetLocation;
	
	/// <summary>
	/// notMoving waits for a tap; the four corner states zoom in on a corner of bounds; custom
	/// heads to targetLocation; backToNormal eases to the centre at full size.
	/// </summary>
	public enum TravelState
	{
		notMoving,
		safety,
		stats,
		events,
		gameInfo,
		custom,
		backToNormal
	};
	private bool zoomedIn;

	private NoticeBoardCamera.TravelState travelState;

	// Use this for initialization
	void Start () {

		setCameraSize();
		doubleTap = new Timer(0.25f);
		travelState = TravelState.notMoving;

		// The view stored by the message manager replaces the notMoving default.
		travelState = NoticeBoardMessageManager.Instance.CameraView;

		// On the first run, the tutorial flag is set and the camera heads to game info; on later
		// runs, opening in the stats view shows the end-of-game stats.
		if(TamControl.Stats.CompletedTutorial)
		{
			if(travelState == TravelState.stats)
			NoticeBoardControl.Control.ViewEndGameStats();
		}
		else
		{
			travelState = TravelState.gameInfo;
			TamControl.Stats.CompletedTutorial = true;

		}
	}

	/// <summary>
	/// Keeps the board's world width across aspect ratios by scaling against 16:9. At 4:3 (aspect
	/// 1.333) the factor is 1.7778 / 1.3333 ≈ 1.333, so maxOrthoSize 3.79 becomes about 5.05.
	/// </summary>
	void setCameraSize()
	{

		Camera tempCamera = GetComponent<Camera>();

		float screenCamAspect = tempCamera.aspect;

		float standardAspect = 1.7777778f;

		minOrthoSize *= (standardAspect/screenCamAspect);
		maxOrthoSize *= (standardAspect/screenCamAspect);
		zoomOrthoSize *= (standardAspect/screenCamAspect);

		Camera.main.orthographicSize = maxOrthoSize;

	}

	void UpdateCamra () {

		//put border in here(just to scale it)
		float borderScale = (1f/maxOrthoSize) * Camera.main.orthographicSize;

		// The border scales with zoom as current size over maxOrthoSize, so it is 1 when fully out
		// and about 0.66 at size 2.5 against 3.79.
		border.transform.localScale = new Vector3(borderScale, borderScale, 1f);



		// A press records the drag start, and a release sets swipeDirection, which the switch
		// below acts on in the same frame.
		if(Input.GetMouseButtonDown(0))
		{
			lastMousePosition = Input.mousePosition;
		}
		if(Input.GetMouseButtonUp(0))
		{
			calcSwipe();
		}


		// Each corner state moves to an adjacent corner when swipeDirection points toward it and
		// otherwise keeps easing to its own corner; for example, safety goes right to stats or
		// down to events.
		switch(travelState)
		{

		case TravelState.notMoving:
			if(Input.GetMouseButtonDown(0))
			{
				tapToMove();
			}

		break;
		case TravelState.safety:

			if(swipeDirection == Vector2.right){
				ViewStats();	
			}
			else if(swipeDirection == -Vector2.up){
				ViewEvents();
			}

			Vector3 safetyLocation = new Vector3(bounds.Left, bounds.Top, transform.position.z);


			lerpToPoint(safetyLocation,true);
			
			
			break;
		case TravelState.stats:

			if(swipeDirection == -Vector2.right){
				ViewSafety();	
			}
			else if(swipeDirection == -Vector2.up){
				ViewGameInfo();
			}



			Vector3 statsLocation = new Vector3(bounds.Right, bounds.Top, transform.position.z);

			lerpToPoint(statsLocation,true);
			
			break;
		case TravelState.events:
			
			if(swipeDirection == Vector2.right){
				ViewGameInfo();	
			}
			else if(swipeDirection == Vector2.up){
				ViewSafety();
			}
			

			Vector3 eventsLocation = new Vector3(bounds.Left, bounds.Bottom, transform.position.z);

			lerpToPoint(eventsLocation,true);
			break;
		case TravelState.gameInfo:

			if(swipeDirection == -Vector2.right){
				ViewEvents();	
			}
			else if(swipeDirection == Vector2.up){
				ViewStats();
			}

			Vector3 gameInfoLocation = new Vector3(bounds.Right, bounds.Bottom, transform.position.z);

			lerpToPoint(gameInfoLocation,true);
			break;
			
		case TravelState.custom:
			
			lerpToPoint(targetLocation, true);
			
			break;
		case TravelState.backToNormal:
			lerpToPoint(new Vector3(0f, 0f, transform.position.z),false);
			if(Input.GetMouseButtonDown(0))
			{
				tapToMove();
			}
			
			break;
		}
	}

	public NoticeBoardCamera.TravelState CameraTravelState
	{
		get
		{
			return travelState;
		}
	}

	/// <summary>
	/// Picks the view from the tap's quadrant around the world origin; a tap exactly on an axis
	/// changes nothing.
	/// </summary>
	void tapToMove()
	{
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		
		if(mousePos.x > 0 && mousePos.y > 0){
			ViewStats();
		}
		else if(mousePos.x < 0 && mousePos.y > 0){
			ViewSafety();
		}
		else if(mousePos.x > 0 && mousePos.y < 0){
			ViewGameInfo();
		}
		else if(mousePos.x < 0 && mousePos.y < 0){
			ViewEvents();
		}
	}


	Vector3 lastMousePosition;
	bool lastMouseFlag;	
	Vector2 swipeDirection;
	float lastSize;

	void calcSwipe()
	{
		// No swipes are read while idle or zooming out, since taps drive those states.
		if(travelState == TravelState.backToNormal || travelState == TravelState.notMoving)
		{
			
		}
		else
		{
			Vector2 travelDistance =  (Vector2)(Input.mousePosition-lastMousePosition);
			// Drags under roughly a tenth of the screen width are ignored; on a 1920-pixel-wide
			// screen the threshold is 192 pixels (36864 squared).
			if(travelDistance.sqrMagnitude < (Screen.width/10*Screen.width/10))
			{
				return;
			}
			
			// The entries hold the down, up, left and right drag lengths. The largest wins, with
			// ties going to the lower index, and swipeDirection points opposite the drag, as if
			// pulling the board. A drag of (-300, 120) gives [0, 120, 300, 0], so index 2 sets
			// Vector2.right.
			float[] subdirVal= new float[4];
			subdirVal[0] = travelDistance.y > 0 ? 0 : Mathf.Abs(travelDistance.y);
			subdirVal[1] = travelDistance.y > 0 ? travelDistance.y : 0;
			subdirVal[2] = travelDistance.x > 0 ? 0 : Mathf.Abs(travelDistance.x);
			subdirVal[3] = travelDistance.x > 0 ? travelDistance.x : 0;
			
			int biggestSubdir = -1;
			for(int i = 0; i < subdirVal.Length; i++)
			{
				if(biggestSubdir == -1)
					biggestSubdir = i;
				
				if(subdirVal[i] > subdirVal[biggestSubdir])
					biggestSubdir = i;
			}
			switch(biggestSubdir)
			{
			case 0:
				swipeDirection = Vector2.up;
				break;
			case 1:
				swipeDirection = -Vector2.up;
				break;
			case 2:
				swipeDirection = Vector2.right;
				break;
			case 3:
				swipeDirection = -Vector2.right;
				break;
			}
			
		}
	}


	/// <summary>
	/// Exponential easing: each frame covers a fraction, smoothDeltaTime × speed, of the remaining
	/// distance and of the remaining size gap.
	/// </summary>
	void lerpToPoint(Vector3 location, bool zoomingIn)
	{
		float targetSize = zoomOrthoSize;
		if(!zoomingIn)
		{
			targetSize = maxOrthoSize;
		}

		transform.position = Vector3.Lerp(transform.position, location, Time.smoothDeltaTime * autoMoveSpeed);
		
		camera.orthographicSize = Mathf.Lerp(camera.orthographicSize,targetSize,Time.smoothDeltaTime * autoZoomSpeed);
		
		checkDistance(location, targetSize);
	}
	
	/// <summary>
	/// Switching to notMoving ends the easing, and the next press then goes to tapToMove.
	/// </summary>
	void checkDistance(Vector3 finalPos, float targetOrthoSize)
	{
		if(Vector3.Distance(finalPos,transform.position) <= locationTolerance && camera.orthographicSize == targetOrthoSize)
		{
			travelState = TravelState.notMoving;
		}
	}

	/// <summary>
	/// Each View method clears swipeDirection so the swipe that caused the change is not applied
	/// again in the new state, then moves the arrows to the matching corner.
	/// </summary>
	public void ViewSafety()
	{
		travelState = TravelState.safety;
		swipeDirection = Vector2.zero;
		swipeArrowControl.TopLeft();
	}

	/// <summary>
	/// Same as ViewSafety but leaves the swipe arrows as they are.
	/// </summary>
	public void ViewSafetyWithoutArrows()
	{
		travelState = TravelState.safety;
		swipeDirection = Vector2.zero;
	}

	public void ViewStats()
	{
		travelState = TravelState.stats;
		swipeDirection = Vector2.zero;
		swipeArrowControl.TopRight();
	}

	public void ViewEvents()
	{
		travelState = TravelState.events;
		swipeDirection = Vector2.zero;
		swipeArrowControl.BottomLeft();

	}

	public void ViewGameInfo()
	{
		travelState = TravelState.gameInfo;
		swipeDirection = Vector2.zero;
		swipeArrowControl.BottomRight();
	}

	/// <summary>
	/// Zooms out toward the centre and hides every arrow.
	/// </summary>
	public void ViewAll()
	{
		travelState = TravelState.backToNormal;
		swipeDirection = Vector2.zero;
		swipeArrowControl.DeactivateAll();
	}

	public void StopDoubleTap()
	{
		tapedOnce = false;
	}
}
