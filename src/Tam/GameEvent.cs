using UnityEngine;

/// <summary>
/// One mini-game as the designers set it up in the inspector (on Events, the level cards and the buttons):
/// its name, scene, description, length, grad cap thresholds, notice board info and safety tip.
/// Also carries the scores of its latest run while a challenge is played.
/// </summary>
[System.Serializable]
public class GameEvent
{
	[SerializeField]
	private string eventName = string.Empty;
	[SerializeField]
	private string sceneToLoad = string.Empty;
	[SerializeField]
	[Multiline]
	private string eventDescription = string.Empty;
	[SerializeField]
	private float eventLength;
	[SerializeField]
	private float[] mortarBoardsPerScore = new float[0];
	[SerializeField]
	private DynamicGameInfoItem noticeBoardinfo = new DynamicGameInfoItem();
	[SerializeField]
	[Multiline]
	private string safetyTip = string.Empty;
	[SerializeField]
	private string safetyURL = string.Empty;
	[SerializeField]
	private float modifier = 1f;
	[SerializeField]
	private bool timeBound;
	[SerializeField]
	private TimeBounds timeBounds;

	/// <summary>The name shown to the player; also the key of the customisation item the game unlocks.</summary>
	public string EventName { get { return eventName; } set { eventName = value; } }
	/// <summary>The scene of the game; also the key of its achievement entry. Empty when there is no game.</summary>
	public string SceneToLoad { get { return sceneToLoad; } set { sceneToLoad = value; } }
	public string EventDescription { get { return eventDescription; } set { eventDescription = value; } }
	/// <summary>Length of a timed game in seconds, 0 when the game is not timed.</summary>
	public float EventLength { get { return eventLength; } set { eventLength = value; } }
	/// <summary>Score needed for each grad cap: index 0, then the thresholds of caps 1 to 5.</summary>
	public float[] MortarBoardsPerScore { get { return mortarBoardsPerScore; } set { mortarBoardsPerScore = value; } }
	public DynamicGameInfoItem NoticeBoardinfo { get { return noticeBoardinfo; } set { noticeBoardinfo = value; } }
	public string SafetyTip { get { return safetyTip; } set { safetyTip = value; } }
	public string SafetyURL { get { return safetyURL; } set { safetyURL = value; } }
	/// <summary>When set, the game may only be played inside TimeBounds.</summary>
	public bool TimeBound { get { return timeBound; } set { timeBound = value; } }
	public TimeBounds TimeBounds { get { return timeBounds; } set { timeBounds = value; } }

	/// <summary>Grad caps shown on the game's card (its best rating).</summary>
	public int GradCapScore { get; set; }
	/// <summary>Grad caps of the latest run inside a challenge.</summary>
	public int RecentCapScore { get; set; }
	/// <summary>Score of the latest run inside a challenge.</summary>
	public int RecentHighscore { get; set; }

	/// <summary>
	/// Whether the game can be played now: always, unless it is bound to a time window that the clock is outside of.
	/// </summary>
	public bool GetGameAllowed()
	{
		if(!timeBound)
		{
			return true;
		}

		return timeBounds.InBounds();
	}

	/// <summary>
	/// The game's difficulty modifier, 1 for normal difficulty.
	/// </summary>
	public float GetModifier()
	{
		return modifier;
	}
}
