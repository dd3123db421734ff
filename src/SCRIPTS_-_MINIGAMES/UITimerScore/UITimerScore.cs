/*
 * Drives a minigame HUD with two parts: a score label that eases toward the minigame's score, and
 * a timer bar. The bar's width and colour follow the remaining percentage of the current timed
 * game's level timer. Awake caches the bar's transform, renderer, width and start scale, and fixes
 * the colour thresholds. While updateTimer is set, Update runs the colour check, then the optional
 * blend, then the resize. The colour check and the blend share barColorPointer, oldTimerColor and
 * transitionColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITimerScore : MonoBehaviour
{
	#region Variables    
	[SerializeField]
	private GUISkin guiSkin;
	[SerializeField]
	private TextMesh textRenderer;
	
	[SerializeField]
	private bool updateTimer = true;
	[SerializeField]
	private bool lockPosition = true;

	private Transform timerBarTransform;
	private SpriteRenderer timerBarSpriteRenderer;
	/// <summary>
	/// Thresholds run in descending percentage order, and the pointer stepping in
	/// updateTimerBarColor relies on that order.
	/// </summary>
	private KeyValuePair<int, Color>[] timerBarColors;
	private Color oldTimerColor;
	private Vector3 timerBarStartPosition;
	private bool transitionColor;
	private bool resetTimerBar;
	private int barColorPointer;
	private float currentScore;
	private float transitionTimer;
	private float transitionLimit = 2.0f;
	private string scoreText = "Score: ";
	private float timerBarSpriteWidth;
	private float timerBarStartXScale;
	#endregion
	
	#region Unity_Funcs
	void Awake()
	{
		Texture2D texture = transform.FindChild("Game_UI").GetComponent<SpriteRenderer>().sprite.texture;
		
		if(lockPosition == false)
		{
			// An unlocked HUD is pinned to the screen's left edge, below the top by the border
			// difference, with z zeroed onto the 2D plane.
			Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height - Utility.getBorderDifference(), 1));
			position.z = 0;
			transform.position = position;
			transform.position += new Vector3(0.5f * transform.parent.localScale.x , 1.0f * transform.parent.localScale.y, 0);
		}
		
		timerBarColors = new KeyValuePair<int, Color>[3];
		timerBarColors[0] = new KeyValuePair<int, Color>(66, Color.green);
		timerBarColors[1] = new KeyValuePair<int, Color>(33, Color.yellow);
		timerBarColors[2] = new KeyValuePair<int, Color>(0, Color.red);

		timerBarTransform = transform.FindChild("TimerBar");
		timerBarSpriteRenderer = timerBarTransform.GetComponentInChildren<SpriteRenderer>();
		timerBarSpriteRenderer.color = timerBarColors[barColorPointer].Value;
		timerBarStartPosition = timerBarTransform.localPosition;
		timerBarSpriteWidth = timerBarSpriteRenderer.sprite.bounds.size.x;
		timerBarStartXScale = timerBarTransform.localScale.x;
		
		textRenderer.renderer.sortingLayerName = "Timer";
		// One above the bar's order, so the score text draws over the bar.
		textRenderer.GetComponent<MeshRenderer>().sortingOrder = timerBarSpriteRenderer.sortingOrder + 1;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(MiniGame.miniGame)
		{
			float score = MiniGame.miniGame.Score;
			
			if(currentScore != score)
			{
				float deltaScore = score - currentScore;
				// Closes a fraction of the remaining gap each frame, so the shown score eases in.
				// At 60 fps, a jump from 0 to 100 shows about 8 after one frame.
				currentScore +=  deltaScore * Time.deltaTime * 5;
				
				textRenderer.text = scoreText + Mathf.Round(currentScore);
			}
		}
		
		if (updateTimer == true)
		{
			//Update Bar
			updateTimerBarColor();
			
			if (transitionColor == true)
				updateTransition();
			
			updateTimerBarSize();
		}
	}
	#endregion
	
	void updateTimerBarSize()
	{
		if (TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() >= 0)
		{
			// Width is the start scale times the remaining fraction, so at 40 percent a start
			// scale of 2 becomes 0.8.
			timerBarTransform.localScale = new Vector3(timerBarStartXScale * (TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() / 100), timerBarTransform.localScale.y, timerBarTransform.localScale.z);
			float position = (1 - TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() / 100) / 2;
		}
	}
	
	void updateTimerBarColor()
	{
		if (resetTimerBar == true) //Reset from negative rotation
		{
			if (TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() > timerBarColors[0].Key)
			{
				resetTimerBar = false;
				barColorPointer = 0;
				timerBarSpriteRenderer.color = timerBarColors[barColorPointer].Value;
			}
		}
		
		// Example: at 60 percent with the pointer at 0, the bar is set green, the pointer moves to
		// 1 and green becomes the blend origin, so updateTransition fades toward yellow.
		if (TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() <= timerBarColors[barColorPointer].Key)
		{
			transitionColor = true;
			timerBarSpriteRenderer.color = timerBarColors[barColorPointer].Value;
			
			barColorPointer++;
			
			if (barColorPointer >= timerBarColors.Length)
				barColorPointer = timerBarColors.Length - 1;
			
			oldTimerColor = timerBarColors[barColorPointer - 1].Value;
		}
		else if (barColorPointer > 0)
		{
			// Rising back above the previous band's threshold steps the pointer back, and the band
			// being left becomes the blend origin.
			if (TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() > timerBarColors[barColorPointer - 1].Key)
			{
				transitionColor = true;
				timerBarSpriteRenderer.color = timerBarColors[barColorPointer].Value;
				
				barColorPointer--;
				
				if (barColorPointer < 0)
					barColorPointer = 0;
				
				oldTimerColor = timerBarColors[barColorPointer + 1].Value;
			}
		}
	}
	
	void updateTransition()
	{
		transitionTimer += Time.deltaTime;
		
		Color changeColor = timerBarSpriteRenderer.color;
		// Each channel moves by the origin-to-target difference spread over transitionLimit
		// seconds. Green to yellow raises red by 0.5 per second.
		changeColor.r += (timerBarColors[barColorPointer].Value.r - oldTimerColor.r) * Time.deltaTime / transitionLimit;
		changeColor.g += (timerBarColors[barColorPointer].Value.g - oldTimerColor.g) * Time.deltaTime / transitionLimit;
		changeColor.b += (timerBarColors[barColorPointer].Value.b - oldTimerColor.b) * Time.deltaTime / transitionLimit;
		
		// After transitionLimit seconds the colour snaps to the exact target, absorbing any drift
		// from the per-frame steps.
		if (transitionTimer > transitionLimit)
		{
			transitionTimer = 0;
			changeColor = timerBarColors[barColorPointer].Value;
			transitionColor = false;
		}
		
		timerBarSpriteRenderer.color = changeColor;
	}
}
