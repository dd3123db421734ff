/*
 * Singleton manager for this walk-home minigame, built on TimedMiniGame. Start builds the whole
 * level as children of this transform: chunks of tiles with crossings and random hazards, ending
 * in the student's house. Update then slides that level left each frame while ScrollLevel is set.
 * CurrentPlayerState is a shared list that tiles, muggers and prompts read and change, and the
 * game ends on the frame it contains Dead. The other scripts also call back into the public
 * methods here to spawn muggers, switch audio and add score.
 */
using UnityEngine;
using System.Collections.Generic;

public class SWHManager : TimedMiniGame {

    public const float NORMAL_SCROLL_SPEED = 3f;

    /// <summary>
    /// Set in Awake, which Unity runs before any Start, so other scripts' Start and Update can
    /// reach the manager.
    /// </summary>
    private static SWHManager instance;
    public static SWHManager Instance
    {
        get
        {
            return instance;
        }
    }

    public GUISkin SWHGUISkin;

    #region Serialized Variables
    [SerializeField]
    private SWHStudent studentScript;

    [SerializeField]
    private GameObject muggerGO, shortcutMuggerGO;

    [SerializeField]
    private Sprite[] normalTiles;

    [SerializeField]
    private GameObject[] muggerTiles, shortcutTiles, studentHouseTiles;

    [SerializeField]
    private GameObject crossingTiles;

    [SerializeField]
    private float widthOfTile;

    [SerializeField]
    private int noOfTiles, noOfChunks;
    [SerializeField]
    private int tilesInCrossing;

	#endregion

	#region Public Fields
	/// <summary>
	/// The list may hold duplicates because callers use Add directly. RemoveState removes every
	/// copy.
	/// </summary>
	public List<SWHPlayerStates> CurrentPlayerState = new List<SWHPlayerStates> ();

	public bool ScrollLevel = true;

    public float ScrollSpeed = NORMAL_SCROLL_SPEED;

    /// <summary>
    /// Screen-space square in the top-right corner of the development screen size, set in Start.
    /// </summary>
    public Rect HeadphoneRect { get; private set; }
    #endregion

    #region Private Fields
    private Transform transformComponent;

    /// <summary>
    /// SWHHazards names minus one, used as an exclusive bound, so each chunk is a crossing with
    /// probability one in this value.
    /// </summary>
    private int noOfHazardTypes;

    private float normalScrollSpeed;

    /// <summary>
    /// Starts with 0 and 1, so the first two random hazards are one mugger tile and one shortcut
    /// tile, in random order.
    /// </summary>
    private List<int> hazardsToSpawn = new List<int>();

    #endregion

    /// <summary>
    /// Places the mugger half its collider width beyond the screen's left edge, at the student's
    /// height. A forced attack also destroys the first child of the level whose name contains
    /// "Flash".
    /// </summary>
    public void SpawnMugger (bool attackRegardlessOfState) {
        Vector3 muggerPosition, screenToWorldMugger = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        muggerPosition = new Vector3(screenToWorldMugger.x - muggerGO.GetComponent<BoxCollider2D>().size.x / 2, studentScript.transform.position.y, 0);
        
        GameObject muggerInstance = (GameObject)Instantiate(muggerGO, muggerPosition, Quaternion.identity);
        muggerInstance.GetComponent<SWHMugger>().AttackRegardlessOfState = attackRegardlessOfState;

        if (attackRegardlessOfState) {
            foreach (Transform childTransform in transform) {
                if (childTransform.name.Contains("Flash")) {
                    Destroy(childTransform.gameObject);
                    break;
                }
            }
        }
    }

    public void SpawnShortcutMugger () {
        Vector3 muggerPosition = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x - shortcutMuggerGO.GetComponent<BoxCollider2D>().size.x / 2, studentScript.transform.position.y, 0);

        GameObject muggerInstance = (GameObject)Instantiate(shortcutMuggerGO, muggerPosition, Quaternion.identity);
    }

    /// <summary>
    /// Ringing adds BeingRung, sets the phone's decline level, and sends a mugger that chases while
    /// that state lasts.
    /// </summary>
    public void ActivatePhone (int difficultyLevel) {
        CurrentPlayerState.Add(SWHPlayerStates.BeingRung);
        studentScript.GetComponent<SWHPhone>().DeclineLevel = difficultyLevel;
        SpawnMugger(false);
    }

    /// <summary>
    /// Hands control to the student's shortcut state and freezes scrolling.
    /// </summary>
    public void ActivateShortcut () {
        studentScript.CurrentStudentState = SWHStudentStates.TakingShortcut;

        ScrollLevel = false;
    }

    public void ActivateAlleyMugger () {
        CurrentPlayerState.Add(SWHPlayerStates.FailedAlley);
        SpawnMugger(true);
    }

    /// <summary>
    /// Loops until no copy is left, because List.Remove removes only the first match.
    /// </summary>
    public void RemoveState (SWHPlayerStates playerState) {

        while (CurrentPlayerState.Contains(playerState))
            CurrentPlayerState.Remove(playerState);

    }

    public void RemoveHeadphones () {
        StartCoroutine(studentScript.RemoveHeadphones());
    }

    /// <summary>
    /// Both tracks play all the time. This moves the current volume onto track 1 when headphones
    /// come off, or back onto track 0, and mutes the other.
    /// </summary>
    public void SwitchBackgroundAudio (bool removingHeadphones) {

        if (useAudioDifferently) {

            if (removingHeadphones) {
                backgroundMusic[1].SetVolume(backgroundMusic[0].GetVolume());
                backgroundMusic[0].SetVolume(0);
            } else {
                backgroundMusic[0].SetVolume(backgroundMusic[1].GetVolume());
                backgroundMusic[1].SetVolume(0);
            }

        }

    }

    public void IncreaseHeadphoneScore () {
        Score += 10;
    }
    public void IncreaseShortcutScore () {
        Score += 10;
    }
    public void IncreasePhoneScore () {
        Score += 10;
    }

    /// <summary>
    /// Scales the base speed, which may have been raised for difficulty, not the current
    /// ScrollSpeed.
    /// </summary>
    public void ResetScrollSpeed (float multiplier = 1f) {
        ScrollSpeed = normalScrollSpeed * multiplier;
    }

    public void ReachedStudentHouse () {
        Score += 10;

        CurrentState = State.end;
    }

    void Awake () {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        
        normalScrollSpeed = NORMAL_SCROLL_SPEED;

        transformComponent = GetComponent<Transform>();

        // With three enum names, the bound is 2, so half of the chunks become crossings.
        noOfHazardTypes = System.Enum.GetNames(typeof(SWHHazards)).Length - 1;

        int offset = 10;
        int size = 265;

        HeadphoneRect = new Rect(Utility.DevScreenSize.x - size - offset, offset, size, size);


        createLevel();


        InitMinigame();
        // Read after InitMinigame, so a base speed changed by then, such as the 6 in
        // modifyDifficulty, takes effect.
        ScrollSpeed = normalScrollSpeed;

        // Track 1 starts muted, so SwitchBackgroundAudio can cross over by volume alone.
        if (useAudioDifferently) {
            backgroundMusic = minigameAudio;
            backgroundMusic[0].PlayMusic();
            backgroundMusic[1].SetVolume(0);
            backgroundMusic[1].PlayMusic();
        }
    }

    protected override void modifyDifficulty () {
        normalScrollSpeed = 6;
        Debug.Log("Normal:" + normalScrollSpeed);
    }
    
    private void createLevel () {
        Vector3 spawnPosition = transformComponent.position;

        // The first tile sits a quarter tile right of the screen's left edge. Rounding each x to
        // 0.1 stops float error from building up between adjacent tiles.
        spawnPosition.x = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x + widthOfTile / 4;
        spawnPosition.x = Mathf.Round(spawnPosition.x * 10) / 10;

        GameObject instance;
        bool hasSpawnedHazard = false;

        hazardsToSpawn.Add(0);
        hazardsToSpawn.Add(1);

        for (int i = 0; i < noOfChunks; i++) {

            bool hazard = Random.Range(0, noOfHazardTypes) == 0 ? true : false;
            if (!hasSpawnedHazard) {
                hasSpawnedHazard = hazard;
            }

            // If no earlier chunk rolled a crossing, the last chunk is forced to be one, so every
            // level has at least one.
            if (i == noOfChunks - 1 && !hasSpawnedHazard) {
                hasSpawnedHazard = true;
                hazard = true;
            }


            // The exclusive upper bound gives indices 0 to noOfTiles-2. The first chunk uses at
            // least 2, so its hazard is not at the very start. Its mugger index is noOfTiles,
            // which j never reaches, so the first chunk has no extra hazard tile.
            int hazardTile = (i == 0) ? Random.Range(2, noOfTiles - 1) : Random.Range(0, noOfTiles - 1);
            int randomMuggerTile = (i == 0) ? noOfTiles : Random.Range(0, noOfTiles - 1);

            // Re-rolls so the hazard and the extra hazard never share a slot.
            while (hazardTile == randomMuggerTile) {
                randomMuggerTile = Random.Range(0, noOfTiles - 1);
            }

            bool randomMuggerTileBeforeHazard = Random.Range(0, 2) == 0 ? true : false;
            if (i == 0)
                randomMuggerTileBeforeHazard = false;

            // Picks the slot of the tile marked RandomMugger, either between 1 and hazardTile-1 or
            // between hazardTile+1 and noOfTiles-2. The first chunk always places it after the
            // hazard.
            int middleOfHazardTile = randomMuggerTileBeforeHazard ? Random.Range(1, hazardTile) : Random.Range(hazardTile + 1, noOfTiles - 1);

            for (int j = 0; j < noOfTiles; j++) {
                if (j == hazardTile) {
                    if (hazard) {

                        // The loop skips the crossing's slots, so a marker that falls inside the
                        // crossing span is placed here at the crossing's first slot.
                        if (middleOfHazardTile >= j && middleOfHazardTile <= j + tilesInCrossing) {
                            int index = Random.Range(0, normalTiles.Length);

                            instance = new GameObject(normalTiles[index].name, typeof(SpriteRenderer), typeof(SWHTile));
                            instance.GetComponent<SpriteRenderer>().sprite = normalTiles[index];
                            instance.GetComponent<SpriteRenderer>().sortingOrder = -100;
                            instance.transform.position = spawnPosition;
                            instance.transform.parent = transformComponent;
                            instance.GetComponent<SWHTile>().TileHazard = SWHHazards.RandomMugger;
                        }

                        // x moves tilesInCrossing widths in total: one here, tilesInCrossing-2
                        // next, and one at the loop end. j jumps to hazardTile+tilesInCrossing+1.
                        spawnPosition.x += widthOfTile;
                        spawnPosition.x = Mathf.Round(spawnPosition.x * 10) / 10;

                        instance = (GameObject)Instantiate(crossingTiles, spawnPosition, Quaternion.identity);
                        spawnPosition.x += widthOfTile * (tilesInCrossing - 2);

                        j += tilesInCrossing;
                    } else {
                        // A chunk without a crossing gets a random hazard at its hazard slot. The
                        // chunk number plus one is passed as the phone difficulty.
                        instance = createRandomHazard(spawnPosition, 1 + i);
                    }
                } else if (j == randomMuggerTile) {
                    instance = createRandomHazard(spawnPosition, 1 + i);
				} else {
					int index = Random.Range(0, normalTiles.Length);

					instance = new GameObject(normalTiles[index].name, typeof(SpriteRenderer));
					instance.GetComponent<SpriteRenderer>().sprite = normalTiles[index];
					instance.transform.position = spawnPosition;

                    if (j == middleOfHazardTile) {
                        instance.AddComponent<SWHTile>();
                        instance.GetComponent<SWHTile>().TileHazard = SWHHazards.RandomMugger;
                    }
                }

                instance.transform.parent = transformComponent;

                spawnPosition.x += widthOfTile;
                spawnPosition.x = Mathf.Round(spawnPosition.x * 10) / 10;

            }
        }

        //Student house
        for (int i = 0; i < studentHouseTiles.Length; i++) {
            instance = (GameObject)Instantiate(studentHouseTiles[i], spawnPosition, Quaternion.identity);
            instance.transform.parent = transformComponent;

            spawnPosition.x += widthOfTile;
            spawnPosition.x = Mathf.Round(spawnPosition.x * 10) / 10;
        }
    }

    /// <summary>
    /// Draws from the seeded pool without replacement until it is empty, then picks 0 or 1 at
    /// random.
    /// </summary>
    private GameObject createRandomHazard (Vector3 spawnPosition, int phoneDifficultyLevel) {
        int randomHazard;

        if (hazardsToSpawn.Count > 0) {
            int hazardListIndex = Random.Range(0, hazardsToSpawn.Count);
            randomHazard = hazardsToSpawn[hazardListIndex];

            hazardsToSpawn.RemoveAt(hazardListIndex);
            Debug.Log("Random Hazard No: " + randomHazard);
        } else {
            Debug.Log("Chuck");
            randomHazard = Random.Range(0, 2);
        }

        GameObject instance = null;
        switch (randomHazard) {
            case 0:
                instance = (GameObject)Instantiate(muggerTiles[Random.Range(0, muggerTiles.Length)], spawnPosition, Quaternion.identity);
                break;

            case 1:
                instance = (GameObject)Instantiate(shortcutTiles[Random.Range(0, shortcutTiles.Length)], spawnPosition, Quaternion.identity);
                break;
            case 2:
                int index = Random.Range(0, normalTiles.Length);

                instance = new GameObject(normalTiles[index].name, typeof(SpriteRenderer), typeof(SWHTile));
                instance.GetComponent<SpriteRenderer>().sprite = normalTiles[index];
                instance.transform.position = spawnPosition;

                break;

        }

        return instance;
    }

    // Update is called once per frame
    void Update () {
        UpdateMiniGame();

        // Dead ends the game; otherwise the level slides left at ScrollSpeed while scrolling is
        // enabled.
        if (CurrentPlayerState.Contains(SWHPlayerStates.Dead)) {
            CurrentState = State.end;
        } else if (ScrollLevel) {
            transformComponent.Translate(Vector3.left * Time.deltaTime * ScrollSpeed);
        }
    }
}
