/*
 * Hosts the knocking mini-game. At start it picks a random caller, instantiates a copy and hands
 * it the timer textures. Each GUI pass layers the background, the caller's portrait and the door
 * across the screen, then delegates to the caller's own GUI except on the title card. At game
 * over, the portrait is hidden and the door shows open or closed according to the caller's
 * decision. A static instance lets Finish end the game from anywhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnockKnock : TimedMiniGame
{
    [SerializeField]
    private List<Caller> callers;

    private Caller caller;

    private Rect BGRect;

    [SerializeField]
    private Texture2D normalBG;

    [SerializeField]
    private Texture2D closedBG;

    [SerializeField]
    private Texture2D letInBG;

    private Texture2D currentBackground;

    private Texture2D currentDoorTex;

    private GUISkin skinCache;

	[SerializeField]
	private Texture2D timerBackground;

	[SerializeField]
	private Texture2D timerHand;

    private bool flag = true;

    private static KnockKnock thisInstance;

    // Use this for initialization
    void Start ()
    {
        thisInstance = this;
        InitMinigame();
        // The int overload excludes the maximum, so any index from 0 to Count-1 can be chosen.
        int ranIndex = Random.Range(0, callers.Count);
        caller = callers[ranIndex];
        BGRect = new Rect(0, 0, Screen.width, Screen.height);
        currentBackground = normalBG;
        currentDoorTex = letInBG;
        // A copy is made so that decisions and texture assignments change only the copy. The
        // copy's Start runs after this method, so the textures below are set before its layout
        // reads their sizes.
        GameObject newCaller = (GameObject)Instantiate(caller.gameObject);
        caller = newCaller.GetComponent<Caller>();
		caller.TimerBackground = timerBackground;
		caller.TimerHand = timerHand;
	}

    public static void Finish()
    {
        if(thisInstance)
        {
            thisInstance.finishMiniGame();
        }
        else
        {
            Debug.LogError("Error around start, private singleton instance not set");
        }
    }

    // Update is called once per frame
    void Update ()
    {
        UpdateMiniGame();
    }

    protected override void OnGUI()
    {
        base.OnGUI();
        if (currentBackground != null)
        {
            GUI.DrawTexture(BGRect, currentBackground);
            if (caller.callerPortrait != null)
            {
                GUI.DrawTexture(BGRect, caller.callerPortrait);
            }
            GUI.DrawTexture(BGRect, currentDoorTex);
        }
        // The dialogue panel stays hidden while the title card is shown.
        if (MiniGame.CurrentState != MiniGame.State.titleCard)
        {
            caller.OnMyGUI();
        }

    }

    protected override void OnGameOver()
    {
        base.OnGameOver();
        // Clearing the portrait removes the visitor from the layered drawing, leaving only the
        // background and the door.
        caller.callerPortrait = null;
        if (caller.letIn == true)
        {
            currentDoorTex = letInBG;
        }
        else
        {
            currentDoorTex = closedBG;
        }
    }
}
