/*
 * The same linear move-and-scale as MovingCustomisationItem, without fading. Setting
 * TargetPosition and TargetScale captures the current transform as the start. The caller then
 * calls UpdateSizeAndPosition each step, and FinishMove snaps to the targets once x passes the
 * target x.
 */
using UnityEngine;

public class RotatingItem : MonoBehaviour 
{
	private Vector3 targetPosition;
	private Vector3 targetScale;
	private Vector3 startPosition;
	private Vector3 startScale;

	public Vector3 TargetPosition 
	{ 
		set
		{
			targetPosition = value;
			startPosition = transform.position;
		}

		get
		{
			return targetPosition;
		}
	}
	
	public Vector3 TargetScale
	{
		set
		{
			targetScale = value;
			startScale = transform.localScale;
		}

		get
		{
			return targetScale;
		}
	}

	/// <summary>
	/// With distanceMultiplier 2 and time 0.1, each call covers a fifth of the distance, so it
	/// takes about five calls.
	/// </summary>
	public void UpdateSizeAndPosition(float time, float distanceMultiplier)
	{
		bool greater = (targetPosition.x > startPosition.x)? true: false;
		transform.position += (targetPosition - startPosition) * distanceMultiplier * time;
		transform.localScale += (targetScale - startScale) * distanceMultiplier * time;

		if(greater)
		{
			if(transform.position.x > targetPosition.x)
			{
				FinishMove();
			}
		}

		if(!greater)
		{
			if(transform.position.x < targetPosition.x)
			{
				FinishMove();
			}
		}
	}

	public void FinishMove()
	{
		transform.position = targetPosition;
		transform.localScale = targetScale;
	}
}
