/*
 * Fills the events board with one card for each serialized EventCard from today's event choices
 * and the current day, and keeps the next exam day current every frame.
 */
using UnityEngine;

public class NoticeBoardEvents : MonoBehaviour {

	[SerializeField] private TextMesh currentDay;
	[SerializeField] private TextMesh nextExamDay;
	[SerializeField] private EventCard[] eventCards;
	[SerializeField] private TakeExamButton examButton;
	
	private int nextExamDayInt;

	// Use this for initialization
	void Start () {
		LoadEvents();

	}
	
	// Update is called once per frame
	void Update () {
		// Exams fall every seven days, so with 2 exams taken the next is day 21; the text is
		// reassigned only when it changes.
		nextExamDayInt = (TamControl.Events.ExamsTaken+1)*7;
		if(nextExamDay.text != nextExamDayInt.ToString())
		{
			nextExamDay.text =  nextExamDayInt.ToString();
		}
	}

	public void LoadEvents()
	{
		// Needs EventChoicesForToday to have at least as many entries as eventCards.
		for(int i = 0; i < eventCards.Length; i++)
		{
			eventCards[i].Setup(TamControl.Events.EventChoicesForToday[i]);
		}
		
		currentDay.text = TamControl.DateTime.Day.ToString();
		int numDaysRemaining = 7 - (TamControl.DateTime.Day%7);
		numDaysRemaining = numDaysRemaining == 7? 0: numDaysRemaining;
	}
}
