/*
 * Picks one exam text per week and saves the choice to PlayerPrefs. It shows the text for the
 * current exam count and enables the play button only on an exam day inside the exam's time
 * window. Awake builds the week list, and Start then publishes the exam length through a static
 * property.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExamControl : MonoBehaviour {

	#region member variables
	[SerializeField]
	private TimeBounds timeOfExam;
	[SerializeField]
	private TextMesh examText;
	[SerializeField]
	private GameObject playButtonGO;

	[SerializeField]
	[Multiline]
	private string[] examStrings;

	[SerializeField]
	private int timeLengthOfExam = 2;
	#endregion

	#region properties
	public TimeBounds TimeOfExam
	{
		get{ return timeOfExam;}
		set{timeOfExam = value;}
	}

	public static int TimeLengthOfExam {get; private set;}

	public string[] ExamStrings
	{
		get{return examStrings;}
		set{examStrings = value;}
	}

	#endregion
	
	private List<string> examStringsUsed;

	

	public bool InBounds()
	{
		return timeOfExam.InBounds();
	}

	void Start()
	{
		TimeLengthOfExam = timeLengthOfExam;
	}


	void Awake()
	{
		loadExamStringData();
	}


	private void loadExamStringData()
	{
		examStringsUsed = new List<string>();
		string prefs = "EXAMSTRINGSET";

		if(PlayerPrefs.HasKey(prefs))
		{
			// Rebuilds the list from the per-week indexes that the else branch saved on an earlier
			// run.
			for(int i = 0; i < TamControl.Events.NumberOfWeeks ; ++i)
			{
				int stringIndex = PlayerPrefs.GetInt("examString"+i.ToString());
				examStringsUsed.Add(examStrings[stringIndex]);
			}
		}

		else{

			List<int> unusedIndexs = new List<int>();

			for(int i = 0; i < examStrings.Length ; ++i)
			{
				unusedIndexs.Add(i);
			}

			// Draws without replacement so that each week gets a distinct string, which needs at
			// least NumberOfWeeks entries in examStrings.
			while(examStringsUsed.Count < TamControl.Events.NumberOfWeeks){

				int randExamIndex = Random.Range(0,unusedIndexs.Count);

				int indexVal = unusedIndexs[randExamIndex];

				examStringsUsed.Add(examStrings[indexVal]);
				unusedIndexs.RemoveAt(randExamIndex);
			}

			// All Strings are in Preferences
			PlayerPrefs.SetInt(prefs, 1);

			for(int i = 0; i < TamControl.Events.NumberOfWeeks ; ++i)
			{
				// IndexOf saves the first matching position, so duplicate strings reload as their
				// first occurrence.
				PlayerPrefs.SetInt("examString"+i.ToString(), System.Array.IndexOf(examStrings, examStringsUsed[i]));
			}

		}
	}
	
	void Update()
	{
		if(!TamControl.Events.ExamDay || !InBounds()){
			playButtonGO.SetActive(false);
		}
		else{
			playButtonGO.SetActive(true);
		}

		// The text refreshes only outside a blackout and when it has changed. ExamsTaken indexes
		// the week list, so it must stay below NumberOfWeeks.
		if(NoticeBoardControl.Control.CurrentFadeState != Scene.FadeState.blackOut && 
		   examText.text != examStringsUsed[TamControl.Events.ExamsTaken])
		{
			examText.text = examStringsUsed[TamControl.Events.ExamsTaken];
		}
	}


}
