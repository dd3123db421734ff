/*
 * Runs one visitor at the door: randomly decides whether the visitor is genuine, fills every
 * dialogue branch's response to match, and draws an IMGUI panel of questions, answers, an image,
 * invite/close buttons and a timer hand. Start must build the branches before the layout. OnMyGUI
 * draws nothing unless a host calls it during its own GUI pass. The values in usedBranches,
 * currentBranch and root decide which questions appear. A decision, or the timer running out, sets
 * MiniGame.CurrentState to end, after which only the summary is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class Caller : MonoBehaviour
{
    [SerializeField]
    private bool legitamate;

    [SerializeField]
    private string initialGreeting;

    [SerializeField]
    private Texture2D intitialImage;

    [SerializeField]
    public Texture2D callerPortrait;

    [SerializeField]
    private List<DialogueBranch> rootChoices;

    [SerializeField]
    private GUISkin knockSkin;

    private string visitorsDialogue;

    private Texture2D currentImage;

    private DialogueBranch currentBranch;

    /// <summary>
    /// Stays false until a button or the timeout calls makeDecision, so the timeout path runs at
    /// most once.
    /// </summary>
    private bool decisonMade;

    private Rect mainGUIRect;

    private Rect dialogueRect;

    private Rect optionsRect;

    private Rect letInRect;

    private Rect imageRect;

    private Rect countDownRect;

    private Rect countDownRectSlider;

    private Rect sliderOrigonal;

    private Rect letInButton;

    public Texture2D TimerBackground;

    public Texture2D TimerHand;

    private Rect timerBackgroundRect;

    private Rect timerHandRect;

    private Vector2 rotatePivotPoint;

    private List<DialogueBranch> allBranches;

    /// <summary>
    /// True while the root questions should be listed instead of the children of currentBranch.
    /// </summary>
    private bool root;

    /// <summary>
    /// Branches already asked. These are hidden from the list, satisfy prerequisites, and an empty
    /// list adds the warning to the summary.
    /// </summary>
    private List<DialogueBranch> usedBranches;

    public bool letIn
    {
        get;
        private set;
    }

    // Use this for initialization
    void Start ()
    {
        // Runs before the layout so that the greeting and branch responses exist before the first
        // GUI pass.
        initBranches();
        initGUIs();
    }

    private void initGUIs()
    {
        // Rects are in development-screen units. Example: for a 1000×600 dev screen, the main area
        // is 900×540 at (50,30). Dialogue is 540×108 at the top right. Options are 450×324 at
        // y=138 and the image is beside them at x=500. The invite/close row is 450×108 at y=462.
        float width = Utility.DevScreenSize.x * 0.9f;
        float height = Utility.DevScreenSize.y * 0.9f;
        mainGUIRect = new Rect(Utility.DevScreenSize.x / 2 - width / 2, Utility.DevScreenSize.y / 2 - height / 2, width, height);

        visitorsDialogue = initialGreeting;
        currentImage = intitialImage;
        dialogueRect = mainGUIRect;
        dialogueRect.width *= 0.6f;
        dialogueRect.x = (mainGUIRect.x + mainGUIRect.width) - dialogueRect.width;
        dialogueRect.height *= 0.2f;
        letInRect = mainGUIRect;
        letInRect.height = dialogueRect.height;
        letInRect.width *= 0.5f;
        optionsRect = mainGUIRect;
        optionsRect.height = mainGUIRect.height - dialogueRect.height - letInRect.height;
        optionsRect.width = letInRect.width;
        optionsRect.y += dialogueRect.height;
        letInRect.y = optionsRect.y + optionsRect.height;

        letInButton = letInRect;
        letInButton.width *= 0.5f;

        imageRect = optionsRect;
        imageRect.x += optionsRect.width;

        countDownRect = letInRect;
        countDownRect.x += countDownRect.width;

        countDownRectSlider = countDownRect;
        float padding = 10;
        countDownRectSlider.x = padding;
        countDownRectSlider.y = 0;
        countDownRectSlider.width -= 2 * padding;
        sliderOrigonal = countDownRectSlider;


        float timerDistToCorner = 10;
        timerBackgroundRect = new Rect(Utility.DevScreenSize.x - TimerBackground.width - timerDistToCorner,
            Utility.DevScreenSize.y - TimerBackground.height - timerDistToCorner,
            TimerBackground.width,
            TimerBackground.height);
        timerHandRect= new Rect(timerBackgroundRect.x + (timerBackgroundRect.width - TimerHand.width)/2,
            timerBackgroundRect.y + (timerBackgroundRect.height - TimerHand.height) / 2 - 13,
            TimerHand.width,
            TimerHand.height);

        // The rects are in dev units, so this point is scaled by the real-to-dev screen ratio into
        // actual screen pixels.
        rotatePivotPoint = new Vector2((timerHandRect.x + (timerHandRect.width / 2)) * (Screen.width / Utility.DevScreenSize.x), (timerHandRect.y + timerHandRect.height - 30) * (Screen.height / Utility.DevScreenSize.y));
    }

    private void initBranches()
    {
        root = true;
        allBranches = new List<DialogueBranch>();
        usedBranches = new List<DialogueBranch>();
        // Collects every reachable branch once, so responses can be assigned across the whole
        // tree.
        findAllChildBranches(allBranches, rootChoices);

        foreach (DialogueBranch branch in allBranches)
        {
            branch.SetLegitimatacy(true);
        }
        // Random.Range with ints excludes the maximum, so this is a 50/50 choice between 0 and 1.
        if(Random.Range(0,2) == 1)
        {
            legitamate = true;
        }
        else
        {
            legitamate = false;
            setFalseResponses(0.2f);
        }
    }

    private void setFalseResponses(float falseAmount)
    {
        // Example: 12 branches at 0.2 gives (int)2.4 = 2 false branches. For 3 branches the result
        // of 0 is clamped up to 1.
        int falseCount = (int)(allBranches.Count * falseAmount);
        falseCount = Mathf.Clamp(falseCount,1, allBranches.Count);
        int[] falseBranchIndexes = new int[falseCount];

        // Rejection sampling: a repeated index decrements i so the same slot is drawn again. The
        // indexes end up distinct, which terminates because falseCount never exceeds the count.
        for (int i = 0; i < falseBranchIndexes.Length; i++)
        {
            falseBranchIndexes[i] = Random.Range(0, allBranches.Count);
            for (int j = 0; j < i; j++)
            {
                if (falseBranchIndexes[j] == falseBranchIndexes[i])
                {
                    i--;
                    break;
                }
            }
        }

        for (int i = 0; i < falseBranchIndexes.Length; i++)
        {
            allBranches[falseBranchIndexes[i]].SetLegitimatacy(false);
        }
    }

    private void findAllChildBranches(List<DialogueBranch> allBranches, List<DialogueBranch> childBranches)
    {
        foreach (DialogueBranch branch in childBranches)
        {
            // The Contains check skips branches already collected, so shared children are added
            // once and reference loops stop.
            if(!allBranches.Contains(branch))
            {
                allBranches.Add(branch);
                findAllChildBranches(allBranches, branch.ChildBranches);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	    // A timed-out game that ended without a choice counts as inviting the visitor in.
	    if(decisonMade == false && MiniGame.CurrentState == MiniGame.State.end)
        {
            makeDecision(true);
        }
	}

    public void OnMyGUI()
    {
        Utility.SetGUIScalingMatrix();
        GUILayout.Label("Width = " + Screen.width + " height = " + Screen.height);
        GUI.skin = knockSkin;
        try
        {
            // Once the game has ended, only the win/lose summary is drawn.
            if (MiniGame.CurrentState == MiniGame.State.end)
            {
                GUILayout.BeginArea(mainGUIRect);
                winLooseScreen();
                GUILayout.EndArea();
                return;
            }
            else
            {
                countDownRectSlider.width = (sliderOrigonal.width * (TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() / 100));

                GUILayout.BeginArea(dialogueRect);
                GUILayout.Label(visitorsDialogue, "VisitorDialogue");
                GUILayout.EndArea();

                GUILayout.BeginArea(imageRect);
                if (currentImage != null)
                {
                    GUILayout.Label(currentImage);
                }
                GUILayout.EndArea();

                GUILayout.BeginArea(optionsRect);
                optionButtons();
                GUILayout.EndArea();

                GUILayout.BeginArea(letInRect);
                letInButtons();
                GUILayout.EndArea();

                GUI.DrawTexture(timerBackgroundRect, TimerBackground);
                // Example: at 25% the hand turns -90 degrees. This rotation changes GUI.matrix, so
                // the background drawn before it stays upright.
                GUIUtility.RotateAroundPivot(-360 * (TimedMiniGame.currentTimedGame.levelOverTimer.GetPercentage() / 100), rotatePivotPoint);
                GUI.DrawTexture(timerHandRect, TimerHand);
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
        }

        // Drops the scaling and rotation so later GUI drawing in the frame starts from the
        // identity.
        GUI.matrix = Matrix4x4.identity;

    }

    private void letInButtons()
    {
        GUILayout.BeginHorizontal();
        GUIStyle yesGUI = GUI.skin.GetStyle("YesButton");
        yesGUI.fixedWidth = letInRect.width * 0.4f;
        if (GUILayout.Button("Invite in", "YesButton"))
        {
            makeDecision(true);
        }

        GUIStyle noGUI = GUI.skin.GetStyle("NoButton");
        noGUI.fixedWidth = letInRect.width * 0.4f;
        // The close button's left margin takes the remaining 20% of the row. Example: in a
        // 450-wide row, both buttons are 180 wide and the margin is 90.
        noGUI.margin.left = (int)letInRect.width - (int)yesGUI.fixedWidth - (int)noGUI.fixedWidth;
        if (GUILayout.Button("Close door","NoButton"))
        {
            makeDecision(false);
        }
        GUILayout.EndHorizontal();
    }

    private void winLooseScreen()
    {
        string sumUp = string.Empty;

        if (letIn && legitamate)
        {
            sumUp += "The person you invited in turned out to be genuine. Good instincts!";
        }
        else if(letIn && legitamate == false)
        {
            sumUp += "You invited a burglar into your house! What have you done?!";
        }
        else if (letIn == false && legitamate == false)
        {
            sumUp += "They seemed shady enough. You closed the door in their face, and rightly so.";
        }
        else if (letIn == false && legitamate == true)
        {
            sumUp += "You kept a genuine person out and now your landlord is furious! What have you done?!";
        }
        GUILayout.Label(sumUp, "FinalMessage");

        // The extra line appears only if no question was asked before deciding.
        if(usedBranches.Count == 0)
        {
            GUILayout.Label("You should never make a decision without asking questions first!", "FinalMessage");
        }
    }

    private void optionButtons()
    {
        GUILayout.FlexibleSpace();
        // currentBranch is null before the first question. root is set again when a branch has no
        // askable children.
        if (currentBranch == null || root)
        {
            displayBranches(rootChoices);
        }
        else
        {
            displayBranches(currentBranch.ChildBranches);
        }
        GUILayout.FlexibleSpace();
    }

    private void fullPadEnd()
    {
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    private void fullPadBegin()
    {
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
    }

    private void makeDecision(bool letIn)
    {
        // The parameter shadows the property, hence the explicit this.
        this.letIn = letIn;
        decisonMade = true;
        if(MiniGame.CurrentState != MiniGame.State.end)
        {
            MiniGame.CurrentState = MiniGame.State.end;
        }
    }

    void displayBranches(List<DialogueBranch> choices)
    {
        int countNotUsed = 0;
        foreach (DialogueBranch db in choices)
        {
            if (!usedBranches.Contains(db))
            {
                // A branch with no prerequisites is always offered. Otherwise branchConditionsMet
                // decides.
                if(((db.ANDPrerequisiteBranches.Count == 0) && (db.ORPrerequisiteBranches.Count == 0)) || (branchConditionsMet(db)))
                {
                    countNotUsed++;
                    // Counting happens before the click check, so a branch that is clicked in this
                    // pass still counts as available.
                    if (GUILayout.Button(db.Question, "DialogueButton"))
                    {
                        root = false;
                        currentBranch = db;
                        visitorsDialogue = db.Response;
                        if (db.ImageResponse != null)
                        {
                            // Without an image response, the previous image stays on screen.
                            currentImage = db.ImageResponse;
                        }
                        usedBranches.Add(db);
                        // Stops listing after a click; the next GUI pass shows the clicked
                        // branch's children.
                        break;
                    }
                }

            }
        }
        // No askable branch remains here, so the next pass falls back to the root questions.
        if(countNotUsed == 0)
        {
            root = true;
        }
    }

    private bool branchConditionsMet(DialogueBranch db)
    {
        // AND starts true so that an empty AND list counts as met.
        bool ANDConditionMet = true;
        bool ORConditionMet = false;
        foreach (DialogueBranch prerequisite in db.ANDPrerequisiteBranches)
        {
            if(!usedBranches.Contains(prerequisite))
            {
                ANDConditionMet = false;
                break;
            }
        }

        foreach (DialogueBranch prerequisite in db.ORPrerequisiteBranches)
        {
            if (usedBranches.Contains(prerequisite))
            {
                ORConditionMet = true;
                break;
            }
        }
        // An empty OR list counts as met so that it does not block the combined check.
        if (db.ORPrerequisiteBranches.Count == 0)
        {
            ORConditionMet = true;
        }

        if(db.RequireBothCondition)
        {
            return ANDConditionMet && ORConditionMet;
        }
        else
        {
            // Without the both-conditions flag, only a non-empty list can satisfy the branch.
            // Example: with AND [A,B], OR [C] and only C used, this returns true; with the flag
            // set it would be false.
            return (ANDConditionMet && db.ANDPrerequisiteBranches.Count > 0) || (ORConditionMet && db.ORPrerequisiteBranches.Count > 0);
        }
    }

    private void RemoveBranchFromAll(DialogueBranch branchToBeRemoved)
    {
        foreach (DialogueBranch dialogueBranch in allBranches)
        {
            try
            {
                dialogueBranch.ChildBranches.Remove(branchToBeRemoved);
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
        try
        {
            rootChoices.Remove(branchToBeRemoved);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
}
