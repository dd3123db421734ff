/*
 * Ping-pongs an object's z rotation and/or 2D position between configured endpoints, each driven
 * by its own repeating Timer. Start snaps to the start values. Update interpolates from origin to
 * target, and when a timer reports completion it swaps origin and target so the next cycle runs
 * back. The two motions are independent, each enabled by its own flag.
 */
using UnityEngine;

public class TutorialWidget : MonoBehaviour
{
	#region Variables

	[SerializeField]
	private bool useRotation;

	[SerializeField]
	private float startRotation;
	[SerializeField]
	private float endRotation;

	[SerializeField]
	private float rotationCycleTime;

	private float originRotation;
	private float targetRotation;
	private Timer rotationTimer;



	[SerializeField]
	private bool useTranslation;

	[SerializeField]
	private Vector2 startPosition;
	[SerializeField]
	private Vector2 endPosition;

	[SerializeField]
	private float translationTime;

	private Vector2 originPosition;
	private Vector2 targetPosition;
	private Timer positionTimer;

	#endregion

	// Use this for initialization
	void Start()
	{
		if (useRotation)
		{
			SetupRotation();
		}

		if (useTranslation)
		{
			SetupPosition();
		}
	}

	void SetupRotation()
	{
		Vector3 startRotate = Vector3.zero;
		startRotate.z = startRotation;

		transform.eulerAngles = startRotate;

		originRotation = startRotation;
		targetRotation = endRotation;
		rotationTimer = new Timer(rotationCycleTime);	
	}

	void SetupPosition()
	{
		transform.position = startPosition;

		originPosition = startPosition;
		targetPosition = endPosition;
		positionTimer = new Timer(translationTime);
	}

	// Update is called once per frame
	void Update()
	{
		if (useRotation)
		{
			UpdateRotation();
		}

		if (useTranslation)
		{
			UpdateTranslation();
		}
	}

	void UpdateRotation()
	{
		if (rotationTimer.Tick(true))
		{
			// Direction comes from which endpoint is the current target, and the completion frame
			// applies no interpolation.
			if (targetRotation == endRotation)
			{
				originRotation = endRotation;
				targetRotation = startRotation;
			}
			else
			{
				originRotation = startRotation;
				targetRotation = endRotation;
			}
		}
		else
		{
			// Progress is one minus the timer's decimal percentage. LerpAngle takes the shorter
			// way round, so 350 to 10 passes through 0.
			float rotationPercentage = 1.0f - rotationTimer.GetDecimalPercentage();
			
			float newRotation = Mathf.LerpAngle(originRotation, targetRotation, rotationPercentage);
			transform.eulerAngles = new Vector3(0, 0, newRotation);
		}
	}

	void UpdateTranslation()
	{
		if (positionTimer.Tick(true))
		{
			if (targetPosition == endPosition)
			{
				originPosition = endPosition;
				targetPosition = startPosition;
			}
			else
			{
				originPosition = startPosition;
				targetPosition = endPosition;
			}
		}
		else
		{
			// Uses the same progress as rotation, so halfway through the object sits at the
			// midpoint of the two positions.
			Vector2 newPosition = Vector2.Lerp(originPosition, targetPosition, 1.0f - positionTimer.GetDecimalPercentage());
			transform.position = newPosition;
		}
	}
}
