/*
 * Turns a 0–23 hour into a twelve-hour Hour value plus an am/pm flag, starting at 9. Any input
 * outside that range becomes noon.
 */
using UnityEngine;

	
public class TimeManager : MonoBehaviour {

	private TimeOfDay timeOfDay;
	private Hour hour;

	// Use this for initialization
	void Start () 
	{
		
		setTime(9);
	}
	void Update(){
	
	}

	public void setTime(int newHour){
		if(newHour > -1 && newHour < 24){
			if(newHour == 0){
				newHour = 12;
			}
			else if(newHour == 12){
				newHour = 24;
			}
			if(newHour > 12){
				newHour -= 12;
				timeOfDay = TimeOfDay.pm;
			}
			else{
				timeOfDay = TimeOfDay.am;
			}
		}
		else{
			Debug.LogError("Time out of bounds: " + newHour + ". Time set to noon");
			newHour = 12;
			timeOfDay = TimeOfDay.pm;
		}
		// The stored value is the twelve-hour number minus one: hour 0 is 12 am with value 11, and
		// hour 15 is 3 pm with value 2.
		hour = (Hour)newHour-1;
	}

	public void getTime(){
		
	}
}
