/*
 * Keeps the in-game clock and day counter, stores them in PlayerPrefs, and draws a back button
 * whose action depends on the loaded scene. AddGameTime advances the hours and then calls
 * timeRollovers. timeRollovers normalises minutes and hours and calls TamControl.Events.NewDay
 * once for each day crossed. AddGameTime then sends updateStatistics to this GameObject.
 * LoadDateTime must run before AddGameTime or SaveDateTime, because it creates the GameTime they
 * read. DrawGUI uses GUI.Button, so it only works when called from an OnGUI pass.
 */
using UnityEngine;

public class DateTime : MonoBehaviour 
{
    [SerializeField]
	private float hourLength = 60;
	private float ticksPerHour;
	[SerializeField]
	private GUISkin GuiTimeSkin;
	private float flashTimer = 0;
	private float textAlpha = 1;
	private float flashLimit = 1;
	private bool flashing = false;
	
	private Timer tickTimer;
	
	private GameTime time;	
	private int day;
	public Rect TimeRect;
	private Rect BackRect;
	private bool isMoving = false;

	public bool guiOpen = false;
	private Rect sliderRect;
	private Texture2D sliderTexture;
	private float sliderValue;
	private float sliderHeight;
	private Matrix4x4 matrix;
	
	public GameTime Time{private set{time = value;} get{return time;}}
	public int Day {private set{day = value;} get{return day;}}
	public bool StatPause {get;set;}
	

	// Use this for initialization
	void Start () 
	{
		// Offsets come from the development screen height, so a height of 1080 gives (30.86, 54).
		Vector2 rectStart = new Vector2(Utility.DevScreenSize.y/35f, Utility.DevScreenSize.y/20f);
		tickTimer = new Timer(hourLength/ticksPerHour);
		TimeRect = new Rect(Screen.height/35,Screen.height/35,Screen.height/5,Screen.height/12);
		TimeRect = new Rect(rectStart.x, rectStart.y, Utility.DevScreenSize.y/5f, Utility.DevScreenSize.y/12f);
		// The rect sits 2 units from the top-right corner: x starts at width - 2, then the
		// 200-unit width is taken off. A 1920-wide screen gives x = 1718.
		BackRect = new Rect(Utility.DevScreenSize.x -2,2,200,200);
		BackRect.x -= BackRect.width;		   
		
		// GuiTimeSkin must be assigned in the inspector, since its box background sets the slider
		// size at twice the texture height.
		sliderTexture = GuiTimeSkin.box.normal.background;
		sliderHeight = sliderTexture.height * 2;
		// y equals the development screen height, so the slider starts just below the bottom edge.
		sliderRect = new Rect(0, Utility.DevScreenSize.y, Utility.DevScreenSize.x, sliderHeight);
		sliderValue = 1;
	}	

	
	/// <summary>
	/// Cycle: wait until flashTimer reaches flashLimit, then fade the text out at 3 alpha per
	/// second (about a third of a second), then fade back in, then reset and wait again.
	/// </summary>
	private void clockFlash()
	{
		if(flashTimer < flashLimit)
		{
			flashTimer += UnityEngine.Time.smoothDeltaTime;
			if(flashTimer >= flashLimit)
			{
				flashing = true;
			}
		}
		else if(flashing)
		{
			textAlpha -= UnityEngine.Time.smoothDeltaTime * 3;
			if(textAlpha <= 0)
			{
				flashing = false;
			}
		}
		else if(textAlpha <= 1)
		{
			textAlpha += UnityEngine.Time.smoothDeltaTime * 3;
		}
		else 
		{
			// Reached once alpha has risen past 1; clamps it and restarts the wait.
			textAlpha = 1;
			flashTimer = 0;
		}
	}
	
	/// <summary>
	/// Loops so that large overflows are handled: hour 7 plus 40 hours gives 47, which becomes 23
	/// with one day added; 130 minutes become 10 with two hours added.
	/// </summary>
	private void timeRollovers()
	{
		while(time.Minute >= 60)
		{
			time.Minute-=60;
			time.Hour ++;
		}
		while(time.Hour >= 24)
		{
			time.Hour -= 24;
			day ++;
			TamControl.Events.NewDay(day);
		}
	}

	/// <summary>
	/// LoadDateTime reads the same three keys.
	/// </summary>
	public void SaveDateTime()
	{
		PlayerPrefs.SetInt("Day", day);
		PlayerPrefs.SetInt("Hour", time.Hour);
		PlayerPrefs.SetInt("Min", time.Minute);
	}

	/// <summary>
	/// Replaces the current time with a new GameTime. Defaults to day 1 at 07:00 when nothing is
	/// saved.
	/// </summary>
	public void LoadDateTime()
	{
		time = new GameTime();
		day = PlayerPrefs.GetInt("Day", 1);
		time.Hour = PlayerPrefs.GetInt("Hour", 7);
		time.Minute = PlayerPrefs.GetInt("Min", 0);
	}
	
	public void AddGameTime(int hours)
	{
		time.Hour += hours;
		timeRollovers();
		// The hour count goes to every component on this GameObject that has an updateStatistics
		// method.
		gameObject.SendMessage("updateStatistics", (float)hours);
	}

	public void DrawGUI()
	{
		// Rects are in development-screen units under the scaling matrix. The matrix is reset
		// afterwards so other GUI code is not scaled.
		Utility.SetGUIScalingMatrix();
		GUI.skin = GuiTimeSkin;
		if(GUI.Button(BackRect, "", "BackButton"))
		{
			navigateBack();
		}
		Utility.ResetGUIScalingMatrix();
	}

	/// <summary>
	/// Only the NoticeBoard and TamRoom scenes react; in any other scene the button does nothing.
	/// TamRoom saves stats before fading to the menus.
	/// </summary>
	private void navigateBack()
	{
		string levelName = Application.loadedLevelName; 
		if(levelName == "NoticeBoard")
		{
			NoticeBoardControl.Control.Cancel();
		}
		else if(levelName == "TamRoom")
		{
			TamControl.Stats.SaveStats();
			TamPlayerRoom.Instance.FadeIntoGame("menus");
		}
	}
}
