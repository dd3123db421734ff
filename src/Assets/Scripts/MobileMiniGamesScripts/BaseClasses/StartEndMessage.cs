/*
 * Shows the start and end banners of a minigame. MiniGame calls OnStart when play begins and
 * OnFinish on game over. In the start state the banner fades in and drifts up until a 1 s timer
 * completes, then fades out while still drifting and settles into the idle normal state. The
 * finish state fades in and keeps drifting. Sprites depend on challenge mode, the queued game
 * index, TimeUp and the eightBit flag.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class StartEndMessage : MonoBehaviour 
{
	private const float TIME_TO_FADE_IN = 1;
	private const float TIME_TO_FADE_OUT = 1.5f;
	
	private const float START_STAY_TIME = 1.0f;

	private const float UP_SPEED = 0.2f;


	private enum MessageState
	{
		start,
		startFadeOut,
		normal,
		finish
	}
	
	[SerializeField] private bool eightBit;
	[SerializeField] public bool TimeUp;
	[SerializeField] private GameMessageSprites messageSprites;
	private Color color;
	private SpriteRenderer spriteRenderer;

	/// <summary>
	/// Total upward drift during the start phases. OnFinish moves the banner back down by this
	/// amount.
	/// </summary>
	private float upAmount;

	private Timer startStayTimer;
	
	private	MessageState state;

	private Vector3 startPosCache;
	
	// Use this for initialization
	void Start () 
	{
		state = MessageState.normal;

		spriteRenderer = GetComponent<SpriteRenderer>();
		startStayTimer = new Timer(START_STAY_TIME);

		// Cached so that each OnStart puts the banner back at its original position.
		startPosCache = transform.position;

		color = spriteRenderer.color;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch( state )
		{
		case MessageState.start:
		{
			if( color.a < 1 )
			{
				// These constants act as rates. Alpha rises by 1 per second, so a fade-in from 0
				// takes about 1 s, and falls by 1.5 per second, about 0.67 s.
				color.a += Time.deltaTime * TIME_TO_FADE_IN;
			}

			if( this.startStayTimer.Tick(false) )
			{
				state = MessageState.startFadeOut;
			}

			transform.Translate( 0, UP_SPEED * Time.deltaTime, 0 );
			this.upAmount += UP_SPEED * Time.deltaTime;
			break;

		}
		case MessageState.startFadeOut:
		{
			if( color.a > 0 )
			{
				color.a -= Time.deltaTime * TIME_TO_FADE_OUT;
			}
			else
			{
				this.state = MessageState.normal;
			}
			
			transform.Translate( 0, UP_SPEED * Time.deltaTime, 0 );
			this.upAmount += UP_SPEED * Time.deltaTime;
			break;
			
		}
		case MessageState.normal:
		{
						
			break;
		}
		case MessageState.finish:
		{
			if( color.a < 1 )
			{
				color.a += Time.deltaTime * TIME_TO_FADE_IN;
			}

			transform.Translate( 0, UP_SPEED * Time.deltaTime, 0 );
			break;
		}
		}

		spriteRenderer.color = color;
	}

	public void OnStart()
	{
		if( !NoticeBoardMessageManager.Instance.PlayingChallenge )
		{
			spriteRenderer.sprite = eightBit ? messageSprites.Start8Bit : messageSprites.Start;
		}
		else 
		{
			// Challenge games 0, 1 and 2 show Start, NextGame and LastGame. Any other index keeps
			// the current sprite.
			switch( NoticeBoardMessageManager.Instance.queuedGameIndex )
			{
			case 0:
				spriteRenderer.sprite = eightBit ? messageSprites.Start8Bit : messageSprites.Start;
				break;
			case 1:
				spriteRenderer.sprite = messageSprites.NextGame;
				break;
			case 2:
				spriteRenderer.sprite = eightBit ? messageSprites.LastGame8Bit : messageSprites.LastGame;
				break;
			}
		}

		color.a = 0;
		state = MessageState.start;
		transform.position = startPosCache;
		upAmount = 0;
	}
	
	public void OnFinish()
	{
		
		if( !NoticeBoardMessageManager.Instance.PlayingChallenge )
		{
			endTimeUp();
		}
		else 
		{
			// The third challenge game always ends with ChallengeComplete, whatever TimeUp is set
			// to.
			if( NoticeBoardMessageManager.Instance.queuedGameIndex == 2 )
			{
				spriteRenderer.sprite = messageSprites.ChallengeComplete;
			}
			else if( TimeUp )
			{
				spriteRenderer.sprite = messageSprites.TimeUp;
			}
			else
			{
				spriteRenderer.sprite = eightBit ? messageSprites.GameOver8Bit : messageSprites.GameOver;
			}
		}
		
		color.a = 0;
		state = MessageState.finish;
		// Undoes the start drift so the end banner rises from near the original spot.
		transform.Translate( 0, -upAmount, 0 );
	}

	/// <summary>
	/// Outside challenges, the inspector TimeUp flag picks the time-up sprite; otherwise the
	/// game-over sprite is used, in its 8Bit form when eightBit is set.
	/// </summary>
	private void endTimeUp()
	{
		if( !NoticeBoardMessageManager.Instance.PlayingChallenge )
		{
			if( TimeUp )
			{
				spriteRenderer.sprite = messageSprites.TimeUp;
			}
			else
			{
				spriteRenderer.sprite = eightBit ? messageSprites.GameOver8Bit : messageSprites.GameOver;
			}
		}
	}
}
