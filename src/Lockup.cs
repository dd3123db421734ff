/*
 * Timed minigame that chooses which objectives appear and rates the outcome. Awake takes every
 * objective flagged AlwaysInScene, then adds random ones without repeats. Each chosen objective
 * receives the next Hint, set up with its sprite and collider, and is primed, while all leftovers
 * are put into their finished default state. At game over the door closes, each completed
 * objective lowers a robbery chance from 100 in equal steps, and the score becomes the number
 * completed.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using utils;

public class Lockup : TimedMiniGame
{
    [SerializeField]
    private List<GameObjective> allPosibleObjectives;
    private List<GameObjective> objectivesInScene;
    [SerializeField]
    private int numberOfObjectives;
    [SerializeField]
    private GUISkin GuiSkin;
    int numberOfCompleteObjectives;
    float theifChangePercentagePerObjective;
	float theifChance;

	bool robbed;
	
    Rect endGUIRect;
	

	[SerializeField]
	private Hint[] hints;
	int hintCount;

	[SerializeField]
	private FrontDoor door;
    // Use this for initialization

    void Start()
    {
	
        base.InitMinigame();
		hintCount = 0;
    }

    void Awake()
    {
        objectivesInScene = new List<GameObjective>();

        // Removing an item while iterating is balanced by i--, so the element that shifts into
        // index i is not skipped.
        for (int i = 0; i < allPosibleObjectives.Count; i++)
        {
            GameObjective g = allPosibleObjectives[i].GetComponent<GameObjective>();
            if (g.AlwaysInScene)
            {
				Sprite s;
				// The hint sprite comes from the objective's own renderer or, if it has none, from
				// a child renderer. The hints array needs one entry for every objective placed in
				// the scene.
				if(g.gameObject.GetComponent<SpriteRenderer>() != null)
				{
					s = g.gameObject.GetComponent<SpriteRenderer>().sprite;
				}
				else
				{
					s = g.gameObject.GetComponentInChildren<SpriteRenderer>().sprite;
				}
				hints[hintCount].setUpHint(s);
				hints[hintCount].itemCols = new BoxCollider2D[1];

				hints[hintCount].itemCols[0] = g.gameObject.GetComponent<BoxCollider2D>();

                objectivesInScene.Add(allPosibleObjectives[i]);

                g.hint = hints[hintCount];
				g.primeObjective();

                allPosibleObjectives.RemoveAt(i);
                i--;
				hintCount++;

            }
        }

        // The cap uses what remains after the always-present objectives, but the loop compares it
        // with the total in the scene. For example, with 2 always present, 3 left and
        // numberOfObjectives 10, the cap becomes 3, so only one random objective is added.
        if (numberOfObjectives > allPosibleObjectives.Count)
        {
            numberOfObjectives = allPosibleObjectives.Count;
        }

        while (objectivesInScene.Count < numberOfObjectives)
        {
            int n = UnityEngine.Random.Range(0, allPosibleObjectives.Count);

            GameObjective g = allPosibleObjectives[n].GetComponent<GameObjective>();
			Sprite s;
			if(g.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				 s = g.gameObject.GetComponent<SpriteRenderer>().sprite;
			}
			else
			{
				 s = g.gameObject.GetComponentInChildren<SpriteRenderer>().sprite;
			}
			hints[hintCount].setUpHint(s);
			hints[hintCount].itemCols = new BoxCollider2D[1];
			hints[hintCount].itemCols[0] = g.gameObject.GetComponent<BoxCollider2D>();
            objectivesInScene.Add(allPosibleObjectives[n]);
            allPosibleObjectives[n].GetComponent<GameObjective>().hint = hints[hintCount];
            allPosibleObjectives[n].GetComponent<GameObjective>().primeObjective();

            allPosibleObjectives.RemoveAt(n);
			hintCount++;
        }

        foreach (GameObjective g in allPosibleObjectives)
        {
            GameObjective ga = g.GetComponent<GameObjective>();

            ga.setDefaultState();
        }

        // This is the share each completed objective removes. With 4 objectives it is 25, so
        // completing 3 leaves a chance of 25.
        theifChangePercentagePerObjective = 100f / objectivesInScene.Count;

		theifChance = 100;

		float w = Screen.width * 0.8f;
		float h = Screen.height * 0.8f;
		// Centred rectangle covering 80% of the screen's width and height.
		endGUIRect = new Rect(Screen.width / 2 - w/2, Screen.height / 2 - h /2, w, h);

		

    }


	// Update is called once per frame
	void Update () {
		UpdateMiniGame ();

	}

	protected override void OnGameOver ()
	{
		base.OnGameOver ();

		door.Close ();

		foreach (GameObjective o in objectivesInScene) {
			if(o.Complete)
			{
				theifChance -= theifChangePercentagePerObjective; 
				numberOfCompleteObjectives +=1;
			}
		}
		Score = numberOfCompleteObjectives;


		// An integer Range excludes its maximum, so the roll is 0 to 100. A chance of 25 robs on
		// 26 of the 101 outcomes, and a chance of 100 always robs.
		if (UnityEngine.Random.Range (0, 101) <= theifChance) {
			robbed = true;
		} else {
			robbed = false;
		}



	}
    protected override void OnGUI()
    {
		base.OnGUI();
		GUI.skin = GuiSkin;

    }
}
