/*
 * Tracks the current game day and picks the day's event choices from the maintenance and social
 * pools. It marks every seventh day as exam day and records exam results until the final one sends
 * the notice board to the Graduation scene. NewDay runs from Start and whenever the clock rolls
 * over a day. It refills EventChoicesForToday and, when a notice board is present, tells it to
 * reload its events. SitExam and MissExam both go through setNextExam, which only records a result
 * on an exam day. Awake must run before any NewDay, because it allocates the choices array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Events : MonoBehaviour 
{
	[SerializeField]
	private int numberOfEventsPerDay = 8;
	[SerializeField]
	private GameEvent[] maintenanceEvents;
	[SerializeField]
	private GameEvent[] socailEvents;
	[SerializeField]
	private GameEvent studyGame;
	[SerializeField]
	private GameEvent cookingGame;
	[SerializeField]
	private GameEvent sleepingGame;
	[SerializeField]
	private GameEvent happinessGame;
	[SerializeField]
	private int numberOfWeeks = 5;

	private bool examDay = false;
	
	private float[] examResults;
	private GameEvent[] eventChoicesForToday;

	public GameEvent[] MaintenanceEvents{get { return maintenanceEvents;}}
	public GameEvent[] SocailEvents{get { return socailEvents;}}
	public GameEvent StudyGame{get{return studyGame;}}
	public GameEvent CookingGame{get{return cookingGame;}}
	public GameEvent SleepingGame{get{return sleepingGame;}}
	public GameEvent HappinessGame{get{return happinessGame;}}
	public int NumberOfWeeks { get { return numberOfWeeks; } }

	public bool ExamDay{ get{return examDay;}  private set { examDay = value;}}
	public int ExamsTaken{ get; private set;}
	public GameEvent[] EventChoicesForToday { get { return eventChoicesForToday; } private set { eventChoicesForToday = value; } }

	private int day = 1;

	void Awake()
	{
		// The array length is fixed here from the inspector value; each NewDay overwrites its
		// slots.
		eventChoicesForToday = new GameEvent[numberOfEventsPerDay];
	}

	// Use this for initialization
	void Start () 
	{		
		// One result slot per week. setNextExam and GetAverageGrade depend on this array existing.
		examResults = new float[numberOfWeeks];
		NewDay(TamControl.DateTime.Day);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init()
	{
		// Restarts day 1 only for a character that has not been customised and whose clock is at
		// day 1, hour 0.
		if (PlayerPrefs.GetInt("CharacterCustomised", 0) == 0 && TamControl.DateTime.Day == 1 && TamControl.DateTime.Time.Hour == 0)
		{
			NewDay(1);
		}
	}

	public void NewDay(int day)
	{
		this.day = day;
		chooseRandomEvents(maintenanceEvents, socailEvents);
		// Days 7, 14, 21 and so on are exam days. Day 0 is excluded even though 0 % 7 is 0.
		if(day != 0 && day % 7 == 0)//every seventh day is exam day
		{
			examDay = true;
		}
		else
		{
			examDay = false;
		}

        // The null check lets NewDay run in scenes that have no notice board.
        if (NoticeBoardControl.Events != null)
        {
            Debug.Log("NEW DAY");
            NoticeBoardControl.Events.LoadEvents();
        }
	}

	public void SitExam()
	{
		// Sitting uses up the exam's length in game hours and records the current education stat
		// as the result.
		TamControl.DateTime.AddGameTime(ExamControl.TimeLengthOfExam);
		setNextExam(TamControl.Stats.Education);
	}

	public void MissExam()
	{
		setNextExam(0);
	}

	/// <summary>
	/// Repeats the exam-day test on the stored day. ExamsTaken is the next free index: with 5
	/// weeks, the fifth exam brings it to 5 and starts the fade to Graduation.
	/// </summary>
	private void setNextExam(float result)
	{
		if(day != 0 && day % 7 == 0)//every seventh day is exam day
		{
			examDay = false;
			examResults[ExamsTaken] = result;
			ExamsTaken ++;
			if(ExamsTaken >= examResults.Length)
			{
                NoticeBoardControl.Control.sceneToLoad = "Graduation";
                NoticeBoardControl.Control.StartFadeOut();
			}
		}
		else
		{
			UnityEngine.Debug.LogError("Attempting to sit an exam on a none exam day");
		}
	}

	/// <summary>
	/// Draws without replacement, so no event repeats within a day. The pool must hold at least
	/// numberOfEventsPerDay events, or indexing the emptied list throws.
	/// </summary>
	private void chooseRandomEvents(GameEvent[] eventArray)
	{
		List<GameEvent> allEvents = new List<GameEvent>();

		allEvents.AddRange(eventArray);

		for(int i = 0; i < numberOfEventsPerDay; i++)
		{
			int random = UnityEngine.Random.Range(0,allEvents.Count);
			eventChoicesForToday[i] = allEvents[random];
			allEvents.RemoveAt(random);
		}
	}

	/// <summary>
	/// Same draw over both pools joined, so one day can mix maintenance and social events.
	/// </summary>
	private void chooseRandomEvents(GameEvent[] eventArray1, GameEvent[] eventArray2)
	{
		List<GameEvent> allEvents = new List<GameEvent>();
		
		allEvents.AddRange(eventArray1);
		allEvents.AddRange(eventArray2);
		
		for(int i = 0; i < numberOfEventsPerDay; i++)
		{
			int random = UnityEngine.Random.Range(0,allEvents.Count);
			eventChoicesForToday[i] = allEvents[random];
			allEvents.RemoveAt(random);
		}
	}

	/// <summary>
	/// -1 means no exam has been taken yet.
	/// </summary>
	public float GetLastExamResult()
	{
		if(ExamsTaken > 0)
		{
			return examResults[ExamsTaken -1];
		}

		return -1;
	}

	/// <summary>
	/// The four single games are checked first, then the social events, then the maintenance
	/// events. The first match is returned; null if nothing matches.
	/// </summary>
	public GameEvent GetGameFromSceneName(string sceneName)
	{
		if(HappinessGame.SceneToLoad == sceneName)
			return happinessGame;
		
		if(CookingGame.SceneToLoad == sceneName)
			return cookingGame;
		
		if(SleepingGame.SceneToLoad == sceneName)
			return sleepingGame;
		
		if(StudyGame.SceneToLoad == sceneName)
			return studyGame;
		
		foreach(GameEvent g in socailEvents)
		{
			if(g.SceneToLoad == sceneName)
				return g;
		}
		
		foreach(GameEvent g in maintenanceEvents)
		{
			if(g.SceneToLoad == sceneName)
				return g;
		}
		
		return null;
	}

	/// <summary>
	/// Divides by the number of weeks, not exams taken, so unsat slots count as 0. For example, 80
	/// and 60 after two of five weeks average 28.
	/// </summary>
	public float GetAverageGrade()
	{
		float averageGrade = 0;
		for(int i = 0; i < examResults.Length; i++)
		{
			averageGrade += examResults[i];
		}

		return averageGrade/examResults.Length;
	}
}
