/*
 * Timed door-keeping minigame where people are let in or thrown out. The static Instance receives
 * the outcome calls, each of which adjusts Score and the friend or thug tallies; the entry calls
 * also spawn a sound object. FixedUpdate moves TouchObject markers to the mouse in the editor or
 * to the current touches on a device. In the end state, Update rebuilds the star rating text each
 * frame and finishes the minigame once the friend and thug tallies together equal totalPeople.
 */
using UnityEngine;
using System.Xml.Serialization;
using utils;

public class PartyPeople : TimedMiniGame {



    [SerializeField]
    private TouchObject[] touchPositions;
    private int totalThugs;
    private int thugsLetIn;
    private int thugsThrownOut;
    private int totalFriends;
    private int friendsThrownOut;
    private int friendsLetIn;
    public int totalPeople;
    [SerializeField]
    private int lossLimit;
    string endText;

    [SerializeField]
    private GameObject friendRejected;
    [SerializeField]
    private GameObject thugRejected;
    [SerializeField]
    private GameObject friendEntered;
    [SerializeField]
    private GameObject thugEntered;

    private GameObject createdFriendRejected;
    private GameObject createdThugRejected;
    private GameObject createdFriendEntered;
    private GameObject createdThugEntered;
    
    public static PartyPeople Instance { get; set; }
	// Use this for initialization
	void Start () {
		
		base.InitMinigame ();

		// When useAudioDifferently is set, the minigame's own audio replaces the background music
		// and every track fades in.
		if (useAudioDifferently) {
						backgroundMusic = minigameAudio;
						for (int i = 0; i < backgroundMusic.Length; i++) {
				
								backgroundMusic [i].FadeMusicIn ();
						}
				}




        thugsLetIn = 0;
        thugsThrownOut = 0;
        totalThugs = 0;

        friendsLetIn = 0;
        friendsThrownOut = 0;
        totalFriends = 0;

        totalPeople = 0;

        // Outcome callers reach the game through Instance, and the most recently started
        // PartyPeople replaces any earlier one.
        Instance = this;
	}
	

	// Update is called once per frame
	void Update () {

		base.UpdateMiniGame ();


		// Nothing below runs until the base class reports that the game has started.
		if (GameStarted == false)
			return;
		switch (MiniGame.CurrentState) {
		case MiniGame.State.titleCard:
			break;
		case MiniGame.State.game:


        
			break;
		case MiniGame.State.end:

            // The score is recomputed every frame in the end state, so the text reflects outcomes
            // that arrive before everyone is counted.
            determineScore();
            // Finishing waits until every person has been counted as a friend or a thug.
            if(totalThugs + totalFriends == totalPeople)
            {
                finishMiniGame();
            }

                break;
        }
	}



    void FixedUpdate()
    {
		if (Application.isEditor == true) 
		{
            if (Input.GetMouseButton(0))
            {
                // In the editor only the first marker is used: it follows the mouse while the left
                // button is held and is otherwise parked at (-100,-100).
                touchPositions[0].gameObject.transform.position = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
            }
            else
            {
                touchPositions[0].gameObject.transform.position = new Vector2(-100, -100);
            }

        }
        else
        {

            // On a device every marker is parked first, then the first touches, up to the number
            // of markers, are mapped to world space; extra touches are ignored.
            foreach (TouchObject t in touchPositions)
                t.transform.position = new Vector2(-100, -100);

            int n = -1;
            foreach (Touch t in Input.touches)
            {
                n++;
                if (n >= touchPositions.Length)
                    break;
				touchPositions[n].transform.position = new Vector2(Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y)).x, Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y)).y);

                // Records which finger this marker follows during this step.
                touchPositions[n].fingerID = t.fingerId;
            }
        }
    }


    public void letInFriend()
    {
        friendsLetIn++;
        Score++;
        addFriend();


        // A new sound object is only spawned while no earlier one exists; once that object is
        // destroyed, the next entry spawns another.
        if (createdFriendEntered == null)
        {
            createdFriendEntered = (GameObject)Instantiate(friendEntered);
        }
    }


    public void letInThug()
    {
        thugsLetIn++;
        Score -= 1;
        addThug();

        if (createdThugEntered == null)
        {
            createdThugEntered = (GameObject)Instantiate(thugEntered);
        }
    }



    public void throwOutFriend()
    {
        friendsThrownOut++;
        Score -= 1;
        addFriend();
    }


    public void PlayFriendRejectSound()
    {
        if (createdFriendRejected == null)
        {
            createdFriendRejected = (GameObject)Instantiate(friendRejected);
        }
    }

    public void throwOutThug()
    {
        thugsThrownOut++;
        Score++;
        addThug();
    }


    public void PlayThugRejectSound()
    {
        if (createdThugRejected == null)
        {
            createdThugRejected = (GameObject)Instantiate(thugRejected);
        }
    }

    public void addFriend()
    {
        totalFriends++;
    }

    public void addThug()
    {
        totalThugs++;
    }

    /// <summary>
    /// The percentage is 100 minus 100/lossLimit for each mistake, where a mistake is a thug let in
    /// or a friend thrown out. With lossLimit 10 and 3 mistakes, f = 70, which gives the 3-star
    /// text. Each later test overwrites the text, so the lowest band that f falls below wins.
    /// </summary>
    void determineScore()
    {
        float f = 100 - (100.0f / lossLimit) * (thugsLetIn + friendsThrownOut);
        string s = string.Empty;

        if(f >= 100)
        {
            f = 100;
            s = "You got 5 stars, Congracias Perfecto! ";
        }

        if(f < 100)
        {
            s = "You got 4 stars, Almost perfect! ";
        }

        if(f < 80)
        {
            s = "You got 3 stars, Nice try Mate! ";
        }

        if(f < 60)
        {
            s = "You got 2 stars, Not very good. At all. ";
        }

        if(f < 40)
        {
            s = "You got 1 star, That's pretty terrible. ";
        }

        if(f < 20)
        {
            s = "You got 0 stars, Why did you even bother... ";
        }

        // The clamp comes after the text is chosen, so a negative value still reads 0 stars and
        // prints 0 percent.
        if (f <= 0)
        {
            f = 0;
        }

        endText = s + "You scored " + f + " percent!";
    }

    protected override void OnGUI()
    {
        base.OnGUI();
        float w = Utility.DevScreenSize.x - 40;
		float h = Utility.DevScreenSize.y * 0.28f - 40;
		Rect endGUIRect = new Rect(20, Utility.DevScreenSize.y - h - 20, w, h);
        switch (MiniGame.CurrentState)
        {

            case MiniGame.State.game:
                break;
            case MiniGame.State.end:
                
				
				GUILayout.Label(endText);
                
                break;
        }

    }
}
