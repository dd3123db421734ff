using UnityEngine;

/// <summary>
/// Timed mini game.
/// 
/// Mini game that will have a start point, objective and end level condition(timed)
/// </summary>
public class TimedMiniGame : MiniGame 
{
	[SerializeField] protected float timeForLevel;
	[SerializeField] protected string sceneToLoadOnClose = "TamRoom";
	
	public Timer levelOverTimer{ get; protected set;}
	public static TimedMiniGame currentTimedGame{ get; private set;}

	/// <summary>
	/// The level length comes from the current game, or 60 s without one. It is set before the base
	/// setup runs.
	/// </summary>
	protected override void InitMinigame ()
	{
		GameEvent game = NoticeBoardMessageManager.Instance.Game;

		if( game != null )
		{
			timeForLevel = game.EventLength;
		}
		else
		{
			timeForLevel = 60;
		}

		levelOverTimer = new Timer(timeForLevel);

		currentTimedGame = this;
		base.InitMinigame();
	}

	protected override void resetGame ()
	{	
		base.resetGame();

		// A new Timer restarts the full level time.
		levelOverTimer = new Timer(timeForLevel);
		currentTimedGame = this;
	}
	
	protected override void UpdateMiniGame()
	{
		base.UpdateMiniGame();

		//if the level has EXPIRED and hasn't entered state end yet.
		if(CurrentState == State.game && GameStarted && levelOverTimer.Tick(false))
		{
			CurrentState = State.end;
		}
	}

	
	public virtual void OnAnObjectiveComplete<T>()
	{
		
	}
	
	public virtual void OnAnObjectiveComplete()
	{
		
	}
	
	public virtual void OnAnObjectiveFailed()
	{
		
	}
	
	public virtual void OnAnObjectiveFailed<T>()
	{
		
	}
}
