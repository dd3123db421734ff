/*
 * Moves and scales a sprite toward a target while optionally fading its alpha to one of two preset
 * levels, or fully in or out. Setting TargetPosition or TargetScale records the current transform
 * as the start. So the caller sets targets, optionally calls StartFade, then calls UpdateItem each
 * step until Finish snaps everything into place. Start must have run first, because the fade code
 * reads the SpriteRenderer it caches.
 */
using UnityEngine;

public class MovingCustomisationItem : MonoBehaviour 
{
	public const float LOW_ALPHA = .25f;
	public const float HIGH_ALPHA = .66f;

	private Vector3 targetPosition;
	private Vector3 targetScale;
	private Vector3 startPosition;
	private Vector3 startScale;

	private SpriteRenderer spriteRenderer;

	public MovingItemFadeState itemFadeState;
	private bool fadeIn = false;
	private float fadeAmount = 0;

	public Vector3 TargetPosition
	{
		set
		{
			this.targetPosition = value;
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
			this.targetScale = value;
			startScale = transform.localScale;
		}

		get
		{
			return targetScale;
		}
	}

	/// <summary>
	/// fadeAmount is the total alpha change still to go. For example, going from 0.25 to HIGH_ALPHA
	/// gives 0.41, and at time 0.5 per step the fade takes two steps. For FinishFade, fadeIn picks
	/// 1 or 0 as the target.
	/// </summary>
	public void StartFade(MovingItemFadeState itemFadeState, bool fadeIn)
	{
		this.itemFadeState = itemFadeState;
		this.fadeIn = fadeIn;
		fadeAmount = 0;
		switch(itemFadeState)
		{
		case(MovingItemFadeState.FadeHigh):	fadeAmount = HIGH_ALPHA - spriteRenderer.color.a;	break;
		case(MovingItemFadeState.FadeLow):	fadeAmount = LOW_ALPHA - spriteRenderer.color.a;	break;
		case(MovingItemFadeState.FinishFade):
			fadeAmount = (fadeIn)? 1: 0;
			fadeAmount -= spriteRenderer.color.a;
			break;
		}
	}

	/// <summary>
	/// Each call moves by (target - start) * distanceMultiplier * time. The end is detected on x
	/// alone. A move whose start and target share the same x is not ended here, so Finish must be
	/// called for it.
	/// </summary>
	public void UpdateItem(float time, float distanceMultiplier)
	{
		bool greater = (targetPosition.x > startPosition.x)? true: false;
		transform.position += (targetPosition - startPosition) * distanceMultiplier * time;
		transform.localScale += (targetScale - startScale) * distanceMultiplier * time;
		if(itemFadeState != MovingItemFadeState.DontFade)
		{
			updateFade(time);
		}
		
		if(greater)
		{
			if(transform.position.x > targetPosition.x)
			{
				Finish();
			}
		}
		
		if(!greater)
		{
			if(transform.position.x < targetPosition.x)
			{
				Finish();
			}
		}
	}

	public void Finish()
	{
		transform.position = targetPosition;
		transform.localScale = targetScale;
		
		Color tempColor = spriteRenderer.color;
		// Sets the exact end alpha for the fade in progress; with DontFade the alpha is left as it
		// is.
		switch(itemFadeState)
		{							
		case(MovingItemFadeState.FinishFade):	
			tempColor.a = (fadeIn)? 1: 0;
			break;
		case(MovingItemFadeState.FadeHigh):
			tempColor.a = HIGH_ALPHA;
			break;
		case(MovingItemFadeState.FadeLow):
			tempColor.a = LOW_ALPHA;
			break;
		}
		spriteRenderer.color = tempColor;
		itemFadeState = MovingItemFadeState.DontFade;		
	}

	void Start () 
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		itemFadeState = MovingItemFadeState.DontFade;
	}

	/// <summary>
	/// Ends the fade when the alpha reaches the preset level from the direction given by fadeIn, or
	/// leaves the 0 to 1 range. FinishFade is only ended by the range clamp.
	/// </summary>
	private void updateFade(float time)
	{
		Color tempColor = spriteRenderer.color;
		float amount = fadeAmount * time;
		tempColor.a += amount;
		
		bool finished = false;
		
		switch(itemFadeState)
		{							
		case(MovingItemFadeState.FadeHigh):
			if(fadeIn && tempColor.a >= HIGH_ALPHA || 
				!fadeIn && tempColor.a <= HIGH_ALPHA)
			{
				tempColor.a = HIGH_ALPHA;
				finished = true;
			}
			break;
		case(MovingItemFadeState.FadeLow):
			if(fadeIn && tempColor.a >= LOW_ALPHA || 
				!fadeIn && tempColor.a <= LOW_ALPHA)
			{
				tempColor.a = LOW_ALPHA;
				finished = true;
			}
			break;
		}

		if(tempColor.a >= 1)
		{
			tempColor.a = 1;
			finished = true;
		}
		else if(tempColor.a <= 0)
		{
			tempColor.a = 0;
			finished = true;
		}

		if(finished)
		{
			itemFadeState = MovingItemFadeState.DontFade;
		}
		
		spriteRenderer.color = tempColor;
	}
}
