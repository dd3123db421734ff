/*
 * Runs the timed cooking mini-game: a SpawnControl drops ingredients into a bowl, the player taps
 * ingredients to select them, and after a short pause a selection that completes a meal is cleared
 * for score and extra time. Two coroutines started in Start sample the bowl every 0.2 seconds:
 * CheckBowlContents refreshes bowlObjects with a circle overlap and pauses spawning when the top
 * is jammed, and HighlightIngredients makes completable meals glow. Selection and the GUI read
 * that shared bowlObjects sample, so bowl membership can lag by up to one sample. Both loops end
 * for good once the state leaves game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(SpawnControl))]
public class CookingGame : TimedMiniGame 
{
    private const int MAX_INGREDIENT_COUNT = 4;
    private const int MAX_SCORE_PROMPT = 4;
    private const int INGREDIENT_COLUMNS = 2;
    private const float INGREDIENT_ICON_SIZE = 140;
    private const float INGREDIENT_ICON_SPACING = 10;
    private const int MAX_TOUCHES = 2;
    private const float BOWL_OVERFLOW_TIME = 5;
    /// <summary>
    /// Seconds between bowl samples in CheckBowlContents.
    /// </summary>
    private const float MEAL_CHECK_TIME = 0.2f;
    /// <summary>
    /// Pause after the last tap before CheckSelection judges the selection.
    /// </summary>
    private const float SELECTION_CHECK_TIME = 1.2f;
    /// <summary>
    /// Fraction of screen width: a drag at least this far from the food pushes it, and a release
    /// closer than this to the touch-down point counts as a tap.
    /// </summary>
    private const float TOUCH_RELEASE_DIST = 0.12f;
    /// <summary>
    /// Time bonus per meal ingredient, as a fraction of the current timer length.
    /// </summary>
    private const float TIMER_REWARD_PERCENT = 0.02f;
    private const int MAX_SMOKE_PARTICLES = 8;

    /// <summary>
    /// Gates both the play branch and the one-time end handling in Update; cleared once the end
    /// state is first seen.
    /// </summary>
    private bool firstTimer = true;
    //Time at end of game in seconds
	[SerializeField]
	private float timeAfterFoodHasDroppedTillEndOfLevel = 5f;

    /// <summary>
    /// Screen-pixel rectangle, sized in Start, reused to draw the marker over each selected
    /// ingredient.
    /// </summary>
    private Rect ingredientSelectedRect;

    /// <summary>
    /// Smoke effects spawned for completed meals, watched in Update until they are destroyed.
    /// </summary>
    private List<GameObject> listSmokeSFXs = new List<GameObject>();
    private SpawnControl spawnControl;
    [SerializeField]
    private GUISkin skin = null;
    [SerializeField]
    private MouseSpring[] mouseSprings = null;
    private CircleGizmo circleCaster = null;
    [SerializeField]
    private ParticleSystem[] smokeParticles;
    [SerializeField]
    private Texture2D scoreComboTexture = null;
    [SerializeField]
    private Texture2D mealBackgroundTexture = null;
    [SerializeField]
    private Texture2D ingredientSelectedTexture = null;
    [SerializeField]
    private Texture2D bowlFullTexture = null;
    /// <summary> Used to get the textures of the ingredients for the GUI. </summary>
    private Dictionary<string, Texture2D> ingredientTextures = null;
    /// <summary> Used to get the score texture by the name of the meal. </summary>
    private Dictionary<string, Texture2D> scoreTextures = null;
    private ScorePrompt[] scorePrompts = null;
    /// <summary> The colliders the game-plate circle is colliding with. </summary>
    private Collider2D[] bowlObjects = null;
    private List<GameObject> selectedIngredients = null;
    private List<int> possibleMeals = null;
    private Meal[] cookingMeals = null;
    /// <summary> Used to display at the end of the game. </summary>
    private int mealCompletedCount;
    /// <summary> The index of the current meal in 'cookingMeals' array. </summary>
    private int mealIndex;
    /// <summary> The food object we are currently touching in the bowl. </summary>
    private Food[] hitFoods;
    /// <summary>
    /// Screen position where each touch slot went down, compared against the release position in
    /// InputUp.
    /// </summary>
    private Vector2[] touchDownPositions;
    /// <summary>
    /// Counts down the selection pause; CheckSelection acts only once it reaches zero.
    /// </summary>
    private float touchSelectionTimer;
    /// <summary>
    /// Amount taken off the timer length per second of play; 0.5 normally, 1 after
    /// modifyDifficulty.
    /// </summary>
    private float timerReduction = 0;
    /// <summary> Used to check whether the cook should be able to spawn in more food. </summary>
    private float overflowTimer;

    [SerializeField]
    private GameObject selectSFX = null;
    [SerializeField]
    private GameObject smokeSFX = null;
    [SerializeField]
    private GameObject comboSFX = null;
    private void Start()
    {
        timerReduction = 0.5f;
        InitMinigame();
        touchDownPositions = new Vector2[MAX_TOUCHES];
        hitFoods = new Food[MAX_TOUCHES];
        spawnControl = GetComponent<SpawnControl>();
        circleCaster = FindObjectOfType<CircleGizmo>();
        spawnControl.Initialise();

        // Smoke particle pool initialization
        smokeParticles = new ParticleSystem[MAX_SMOKE_PARTICLES];
        GameObject sfx = null;
        // Replaces any serialized array with eight fresh instances on the Player sorting layer;
        // PlaySmokeParticle reuses whichever is stopped.
        for (int i = 0; i < MAX_SMOKE_PARTICLES; ++i)
        {
            // Instantiate particle system
            sfx = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/Cooking/SmokeParticle"));
            smokeParticles[i] = sfx.GetComponent<ParticleSystem>();
            smokeParticles[i].renderer.sortingLayerName = "Player";
        }
        // Score prompt pool initialization
        scorePrompts = new ScorePrompt[MAX_SCORE_PROMPT];
        for (int i = 0; i < MAX_SCORE_PROMPT; ++i)
        {
            scorePrompts[i] = ScriptableObject.CreateInstance<ScorePrompt>();
        }
        // Meal scriptable object initialization
        cookingMeals = Resources.LoadAll<Meal>("Prefabs/Cooking/Meals");

        possibleMeals = new List<int>();

        // Meals are already loaded here, which LoadGUITextures needs to build the score texture
        // table.
        LoadGUITextures();

        ingredientSelectedRect.x = 0;
        ingredientSelectedRect.y = 0;
        // Scales the 120-unit marker from development resolution to the real screen, e.g. 60
        // pixels wide on a screen half the development width.
        ingredientSelectedRect.width = 120 * (Screen.width / Utility.DevScreenSize.x);
        ingredientSelectedRect.height = 120 * (Screen.height / Utility.DevScreenSize.y);

        selectedIngredients = new List<GameObject>(20);

        // Started last so pools, meals and textures exist; if the state is already game, each runs
        // its first loop pass immediately, up to its first wait, so CheckBowlContents fills
        // bowlObjects before HighlightIngredients reads it.
        StartCoroutine(CheckBowlContents());
        StartCoroutine(HighlightIngredients());
    }

    protected override void modifyDifficulty()
    {
        // Doubles the rate at which the timer length shrinks.
        timerReduction = 1f;
        levelOverTimer.Reset();
    }

    private void Update()
    {
        UpdateMiniGame();
        #region Update Loop
        if (CurrentState == State.game && firstTimer == true && GameStarted) 
        {
            // The timer length shrinks by timerReduction per second but stops shrinking once it is
            // 5 or less.
            if (levelOverTimer.TimerLength > 5) 
            {
                levelOverTimer.TimerLength -= (timerReduction * Time.deltaTime);
            }

            //When the timer reaches to a condition
            if (levelOverTimer.GetTicker() < 0.1f)
            {
                // When GetTicker drops below 0.1 the selection pause is cut, so a pending
                // selection is judged at once.
                touchSelectionTimer = 0;
            }

            // Touches update the selection before CheckSelection judges it in the same frame.
            spawnControl.UpdateSpawnLogic();
            UpdateSelection();
            CheckSelection();

            for (int i = 0; i < MAX_SCORE_PROMPT; ++i)
            {
                scorePrompts[i].Update();
            }
        }
        else if (CurrentState == State.end && firstTimer == true) 
        {
            // Runs once: with firstTimer cleared, neither branch runs again.
            firstTimer = false;
            timeForLevel = timeAfterFoodHasDroppedTillEndOfLevel;
            resetGame();
        }

        //Checks when the SFX has disappeared (when game is reset)
        for (int i = 0; i < listSmokeSFXs.Count; i++) 
        {
            // Destroyed Unity objects compare equal to null; each one found spawns a combo effect,
            // and the index steps back after RemoveAt so no entry is skipped.
            if (listSmokeSFXs[i] == null) 
            {
                Instantiate(comboSFX);
                listSmokeSFXs.RemoveAt(i);
                i--;
            }
        }
        #endregion
    }

    private IEnumerator CheckBowlContents()
    {
        while (CurrentState == State.game)
        {
            // Samples every collider inside the bowl circle, not only foods; this array is the
            // shared bowl state read elsewhere.
            bowlObjects = Physics2D.OverlapCircleAll(circleCaster.transform.position, circleCaster.Radius);
            spawnControl.UpdateSpawner(bowlObjects);
            bool allowSpawning = true;

            int overflowCount = 0;
            // With more than six objects in the bowl, two or more nearly still ones (speed under
            // 0.2) at y 4 or higher stop spawning; e.g. seven objects with two resting at y 4.5
            // pause the spawner until one of them falls or moves.
            if (bowlObjects.Length > 6)
            {

                for (int i = 0; i < bowlObjects.Length; ++i)
                {
                    // Check if it's above the yellow line
                    if (bowlObjects[i].transform.position.y >= 4)
                    {
                        if (bowlObjects[i].rigidbody2D.velocity.magnitude < 0.2f)
                        {
                            ++overflowCount;
                        }
                    }
                }
            }
            if (overflowCount >= 2)
            {
                allowSpawning = false;
            }

            // Toggle spawning only when its state has to change
            if (spawnControl.SpawningActive != allowSpawning)
            {
                // ToggleSpawning flips the spawner's state; re-enabling also clears overflowTimer.
                spawnControl.ToggleSpawning();
                if (allowSpawning)
                {
                    overflowTimer = 0;
                }
            }

            yield return new WaitForSeconds(MEAL_CHECK_TIME);
        }
    }

    private IEnumerator HighlightIngredients()
    {
        float glowTime = 0f;
        while (CurrentState == State.game)
        {

            Food food = null;
            // Meals are checked one at a time in array order, each completable meal glowing its
            // ingredients in its own color and then holding the loop for 75 percent of the glow,
            // 0.75 s with the 1-second glow, before the next meal.
            for (int i = 0; i < cookingMeals.Length; ++i)
            {
                if (cookingMeals[i].CanBeCompleted(bowlObjects))
                {
                    for (int j = 0; j < bowlObjects.Length; ++j)
                    {
                        if (cookingMeals[i].IsPartOfMeal(bowlObjects[j].name))
                        {
                            food = bowlObjects[j].GetComponent<Food>();
                            food.Glow(cookingMeals[i].MealColor);
                            glowTime = food.GlowDuration;
                        }
                    }
                    yield return new WaitForSeconds(glowTime - (glowTime * 0.25f));
                }
                else
                {
                    // A meal that cannot be completed costs a 0.1-second wait.
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
    }

    protected override void OnGameOver()
    {
        base.OnGameOver();
    }

    private void UpdateSelection()
    {
        if (touchSelectionTimer > 0)
        {
            touchSelectionTimer -= Time.deltaTime;
        }

        // Update existing selection
        for (int i = 0; i < selectedIngredients.Count; ++i)
        {
            // Selections drop out when their food leaves the latest bowl sample; the index steps
            // back after RemoveAt.
            if (InBowlArea(selectedIngredients[i]) == false)
            {
                selectedIngredients[i].GetComponent<Food>().SetSelected(false);
                selectedIngredients.RemoveAt(i);
                --i;
            }
        }

        // Update input to check selected ingredients
        UpdateSelectionMobile();
    }

    /// <summary>
    /// Mouse variant of the touch handling, mapping the left button to touch slot 0.
    /// </summary>
    private void UpdateSelectionEditor()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Instantiate(selectSFX);
            InputDown(Input.mousePosition, 0);
        }
        else if (Input.GetMouseButton(0) && hitFoods[0] != null)
        {
            InputStay(Input.mousePosition, 0);
        }
        else if (Input.GetMouseButtonUp(0) && hitFoods[0] != null)
        {
            InputUp(Input.mousePosition, 0);
        }
    }

    private void UpdateSelectionMobile()
    {
        Touch[] touches = Input.touches;
        // Only the first two touches are handled, each using its own slot in hitFoods and
        // touchDownPositions; stationary and cancelled phases are ignored.
        for (int i = 0; i < touches.Length; ++i)
        {
            if (i >= MAX_TOUCHES)
            {
                break;
            }

            if (touches[i].phase == TouchPhase.Began)
            {
                Instantiate(selectSFX);
                InputDown(touches[i].position, i);
            }
            else if (touches[i].phase == TouchPhase.Moved && hitFoods[i] != null)
            {
                InputStay(touches[i].position, i);
            }
            else if (touches[i].phase == TouchPhase.Ended && hitFoods[i] != null)
            {
                InputUp(touches[i].position, i);
            }
        }
    }

    private void InputDown(Vector2 inputPosition, int inputIndex)
    {
        touchDownPositions[inputIndex] = inputPosition;
        // A zero-direction raycast reports the collider under the point; only a hit with a Food
        // component fills the slot.
        Vector2 positionOnScreen = Camera.main.ScreenToWorldPoint(touchDownPositions[inputIndex]);
        RaycastHit2D hit2D = Physics2D.Raycast(positionOnScreen, Vector2.zero);
        if (hit2D.collider != null)
        {
            Food food = hit2D.collider.GetComponent<Food>();
            if (food != null)
            {
                hitFoods[inputIndex] = food;
            }
        }
    }

    private void InputStay(Vector2 inputPosition, int inputIndex)
    {
        Vector2 foodScreenPosition = Camera.main.WorldToScreenPoint(hitFoods[inputIndex].transform.position);
        float distanceToFood = Vector2.Distance(foodScreenPosition, inputPosition);
        float foodMoveDistance = TOUCH_RELEASE_DIST * Screen.width;
        // Example on a 1000-pixel-wide screen: the threshold is 120 pixels, and a finger 300
        // pixels from the food gives an impulse of 1.5 toward the finger.
        if (distanceToFood >= foodMoveDistance)
        {
            Vector2 forceDirection = inputPosition - foodScreenPosition;
            forceDirection.Normalize();
            forceDirection *= (distanceToFood / 200f);
            // Grab cancels the food's idle timeout before the push.
            hitFoods[inputIndex].Grab();
            hitFoods[inputIndex].rigidbody2D.AddForce(forceDirection, ForceMode2D.Impulse);
        }
    }

    private void InputUp(Vector2 inputPosition, int inputIndex)
    {
        float distance = Vector2.Distance(touchDownPositions[inputIndex], inputPosition);
        float touchCheckDistance = TOUCH_RELEASE_DIST * Screen.width;
        // A release within 12 percent of screen width of the touch-down point counts as a tap; the
        // slot is cleared either way.
        if (distance < touchCheckDistance)
        {
            SelectIngredient(hitFoods[inputIndex]);
        }
        hitFoods[inputIndex] = null;
    }

    private void SelectIngredient(Food food)
    {
        // Tapping a selected food deselects it; an unselected one is added only if it is in the
        // latest bowl sample.
        GameObject selectedObject = food.gameObject;
        
        // Remove from selection
        if (selectedIngredients.Contains(selectedObject))
        {
            food.SetSelected(false);
            selectedIngredients.Remove(selectedObject);
        }
        // Add to selection
        else if(InBowlArea(food.gameObject))
        {
            food.SetSelected(true);
            selectedIngredients.Add(selectedObject);
        }

        // Every tap restarts the pause and recomputes the meals the selection could still make.
        touchSelectionTimer = SELECTION_CHECK_TIME;
        UpdatePossibleMeals();
    }

    private void CheckSelection()
    {
        if (touchSelectionTimer > 0)
        {
            return;
        }

        // A single ingredient never completes a meal here; the first meal in array order whose
        // IsMealComplete holds is cooked.
        if (selectedIngredients.Count > 1)
        {
            for (int i = 0; i < cookingMeals.Length; ++i)
            {
                if (cookingMeals[i].IsMealComplete(selectedIngredients))
                {
                    listSmokeSFXs.Add((GameObject)Instantiate(smokeSFX));
                    CompleteMeal(i);
                    return;
                }
            }
            // A selection with no completed meal and no possible meal left is dropped; one that
            // could still grow is kept.
            if (possibleMeals.Count == 0)
            {
                ClearAllSelected();
            }
        }
    }

    private void UpdatePossibleMeals()
    {
        possibleMeals.Clear();

        if (selectedIngredients.Count == 0)
        {
            return;
        }

        // A meal index qualifies only when every selected ingredient's name IsPartOfMeal for it;
        // e.g. selecting A and B excludes a meal of A and C, since B fails.
        bool matchAll;
        for (int i = 0; i < cookingMeals.Length; ++i)
        {
            matchAll = false;
            if (cookingMeals[i].IsPartOfMeal(selectedIngredients[0].name))
            {
                if (selectedIngredients.Count == 1)
                {
                    matchAll = true;
                }
                else
                {
                    for (int j = 1; j < selectedIngredients.Count; ++j)
                    {
                        if (cookingMeals[i].IsPartOfMeal(selectedIngredients[j].name))
                        {
                            matchAll = true;
                        }
                        else
                        {
                            matchAll = false;
                            break;
                        }
                    }
                }
            }

            if (matchAll)
            {
                possibleMeals.Add(i);
            }
        }
    }

    private void LoadGUITextures()
    {
        // Ingredient icons are keyed by prefab name, and Dictionary.Add throws if two prefabs
        // share a name; each prefab needs a SpriteRenderer.
        GameObject[] ingredientPrefabs = Resources.LoadAll<GameObject>("Prefabs/Cooking/Ingredients");
        ingredientTextures = new Dictionary<string, Texture2D>(ingredientPrefabs.Length);
        SpriteRenderer spriteRenderer = null;
        for (int i = 0; i < ingredientPrefabs.Length; ++i)
        {
            spriteRenderer = ingredientPrefabs[i].GetComponent<SpriteRenderer>();
            ingredientTextures.Add(ingredientPrefabs[i].name, spriteRenderer.sprite.texture);
        }

        scoreTextures = new Dictionary<string, Texture2D>();
        for (int i = 0; i < cookingMeals.Length; ++i)
        {
            // Meals sharing a display name share the first such meal's score texture.
            if (!scoreTextures.ContainsKey(cookingMeals[i].DisplayName))
            {
                scoreTextures.Add(cookingMeals[i].DisplayName, cookingMeals[i].ScoreTexture);
            }
        }
    }

    private void CompleteMeal(int mealIndex)
    {
        possibleMeals.Clear();
        // Reward player
        // Formula for score: (finalscoreReward * percentOfMealComplete)
        float finalscoreReward = cookingMeals[mealIndex].ScoreReward;
        // E.g. reward 100 with 3 selected of a 4-ingredient meal scores 75; the int cast truncates
        // fractions.
        float percentOfMealComplete = selectedIngredients.Count / (float)cookingMeals[mealIndex].IngredientCount;
        // Bonus time is 2 percent of the timer length per ingredient, at least 2, otherwise
        // rounded: length 60 with 4 ingredients gives 4.8, rounded to 5; length 30 with 3 gives
        // 1.8, raised to 2.
        float timerExtenderAmount = levelOverTimer.TimerLength * (TIMER_REWARD_PERCENT * cookingMeals[mealIndex].IngredientCount);
        if (timerExtenderAmount < 2)
        {
            timerExtenderAmount = 2;
        }
        else
        {
            timerExtenderAmount = Mathf.Round(timerExtenderAmount);
        }
        levelOverTimer.AddToTicker(timerExtenderAmount);
        Score += (int)(finalscoreReward * percentOfMealComplete);

        // Clear meal
        for (int i = 0; i < selectedIngredients.Count; ++i)
        {
            selectedIngredients[i].GetComponent<Food>().RemoveFromBowl();
            PlaySmokeParticle(selectedIngredients[i]);
        }
        selectedIngredients.Clear();

        mealCompletedCount++;

        // Uses the first idle prompt of the four; if all are showing, this meal gets no prompt.
        for (int i = 0; i < MAX_SCORE_PROMPT; ++i)
        {
            if (scorePrompts[i].IsActive == false)
            {
                scorePrompts[i].Initialize(cookingMeals[mealIndex], percentOfMealComplete, timerExtenderAmount);
                break;
            }
        }
    }

    /// <summary>
    /// Checks against the latest CheckBowlContents sample, so the answer can be up to 0.2 s old.
    /// </summary>
    private bool InBowlArea(GameObject ingredientObject)
    {
        // Check through all objects in the circle if a valid ingredient object is found
        for (int i = 0; i < bowlObjects.Length; ++i)
        {
            if (bowlObjects[i].gameObject == ingredientObject)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches any bowl object with the same name, so any copy of an ingredient counts.
    /// </summary>
    private bool InBowlArea(string ingredientName)
    {
        // Check through all objects in the circle if a valid ingredient object is found
        for (int i = 0; i < bowlObjects.Length; ++i)
        {
            if (bowlObjects[i].name == ingredientName)
            {
                return true;
            }
        }
        return false;
    }

    private void ClearAllSelected()
    {
        // Reset all selected ingredients
        for (int i = 0; i < selectedIngredients.Count; ++i)
        {
            selectedIngredients[i].GetComponent<Food>().SetSelected(false);
        }
        selectedIngredients.Clear();
    }

    private void PlaySmokeParticle(GameObject ingredient)
    {
        for (int i = 0; i < MAX_SMOKE_PARTICLES; ++i)
        {
            // Uses the first stopped system; with all eight playing, the ingredient gets no smoke.
            if (smokeParticles[i].isStopped)
            {
                smokeParticles[i].transform.position = ingredient.transform.position;
                smokeParticles[i].transform.rotation = ingredient.transform.rotation;
                smokeParticles[i].Play();
                break;
            }
        }
    }

    protected override void OnGUI()
    {
        // Draws use the development-resolution scaling matrix; it is reset before OnBlackOutGUI,
        // so that draws unscaled.
        base.OnGUI();
        Utility.SetGUIScalingMatrix();
        GUI.skin = skin;
        switch (CurrentState)
        {
            case State.game:
                DrawGameGUI();
                break;
            case State.end:
                DrawGameOverGUI();
                break;
            default:
                break;
        }
        Utility.ResetGUIScalingMatrix();
        OnBlackOutGUI();
    }

    private void DrawGameGUI()
    {
        DrawScoreGUI();

        // Selected Indicator
        Vector2 ingredientScreenPos = Vector2.zero;
        // Markers are placed in real screen pixels, so scaling is switched off while drawing them.
        Utility.ResetGUIScalingMatrix();
        for (int i = 0; i < selectedIngredients.Count; ++i)
        {
            ingredientScreenPos = Camera.main.WorldToScreenPoint(selectedIngredients[i].transform.position);
            // WorldToScreenPoint measures y from the bottom, GUI from the top.
            ingredientScreenPos.y = Screen.height - ingredientScreenPos.y;
            ingredientSelectedRect.center = ingredientScreenPos;
            GUI.DrawTexture(ingredientSelectedRect, ingredientSelectedTexture);
        }
        Utility.SetGUIScalingMatrix();

        DrawPossibleMeals();

        // Spawning Full
        if (!spawnControl.SpawningActive)
        {
            Rect guiRect = new Rect();
            guiRect.width = bowlFullTexture.width;
            guiRect.height = bowlFullTexture.height;
            // Bowl-full banner at native size, centered at 70 percent across and 20 percent down
            // the development screen.
            Vector2 center = new Vector2(Utility.DevScreenSize.x * 0.7f, Utility.DevScreenSize.y * 0.2f);
            guiRect.center = center;
            GUI.DrawTexture(guiRect, bowlFullTexture);
        }
    }

    private void DrawPossibleMeals()
    {
        float xPos = Utility.DevScreenSize.x * 0.006f;
        float yPos = Utility.DevScreenSize.y * 0.25f;
        float ingredientIconSpacing = INGREDIENT_ICON_SPACING;
        float scorePromptVerticalSpacing = 20;

        // Draw possible meals at top left
        if (possibleMeals.Count != 0)
        {
            Rect guiRect = new Rect();
            guiRect.width = 0;
            guiRect.height = INGREDIENT_ICON_SIZE;
            guiRect.x = xPos;
            guiRect.y = yPos;
            Rect ingredientRect = new Rect(0, 0, 130, 130);
            // One row per possible meal, stepping down 160 units (130-unit icon plus 30 spacing);
            // icons sit 140 units apart starting 10 units right of xPos, vertically centered on
            // the row.
            for (int i = 0; i < possibleMeals.Count; ++i)
            {
                ingredientRect.x = xPos + guiRect.width + ingredientIconSpacing;
                ingredientRect.center = new Vector2(ingredientRect.center.x, guiRect.center.y);
                Meal meal = cookingMeals[possibleMeals[i]];
                int numIngredients = meal.IngredientCount;
                
                float widthToMeal = (numIngredients * ingredientRect.width) + (numIngredients + 1) * ingredientIconSpacing
                    + guiRect.width + ingredientIconSpacing;
                GUI.color = Color.white;
                GUI.DrawTexture(guiRect, meal.ScoreTexture);


                for (int k = 0; k < numIngredients; ++k)
                {
                    GUI.color = Color.white;
                    // Looks up the icon by the meal ingredient's name, which must match an
                    // ingredient prefab name; the marker is drawn when any selected food has that
                    // name.
                    GUI.Label(ingredientRect, ingredientTextures[meal.Ingredients[k].name], "MealIcon");

                    // Draw selection indicator
                    for (int j = 0; j < selectedIngredients.Count; ++j)
                    {
                        if (meal.Ingredients[k].name == selectedIngredients[j].name)
                        {
                            GUI.DrawTexture(ingredientRect, ingredientSelectedTexture);
                            break;
                        }
                    }

                    ingredientRect.x += ingredientRect.width + ingredientIconSpacing;
                    
                }
                guiRect.y += ingredientRect.height + scorePromptVerticalSpacing * 1.5f;
            }
        }
    }

    private void DrawScoreGUI()
    {
        string comboMultiplier = null;
        Texture2D scoreTexture = null;
        for (int i = 0; i < MAX_SCORE_PROMPT; ++i)
        {
            if (scorePrompts[i].IsActive)
            {
                scoreTexture = scoreTextures[scorePrompts[i].MealName];
                Rect guiRect = scorePrompts[i].PromptRect;
                // Score art is drawn at a third of its texture size, centered horizontally at 70
                // percent of the development width with its center on the prompt's y.
                guiRect.width = scoreTexture.width / 3f;
                guiRect.height = scoreTexture.height / 3f;
                guiRect.center = new Vector2(Utility.DevScreenSize.x * 0.7f, guiRect.y);
                GUI.color = scorePrompts[i].PromptColor;
                GUI.DrawTexture(guiRect, scoreTextures[scorePrompts[i].MealName]);
                if (scorePrompts[i].ScoreMultiplier > 1)
                {
                    // Combo badge at a quarter of its texture size, directly below the score art.
                    Rect scoreComboRect = guiRect;
                    scoreComboRect.width = scoreComboTexture.width / 4f;
                    scoreComboRect.height = scoreComboTexture.height / 4f;
                    scoreComboRect.center = new Vector2(guiRect.center.x, guiRect.y);
                    scoreComboRect.y = (guiRect.y + guiRect.height);
                    GUI.DrawTexture(scoreComboRect, scoreComboTexture);
                }
            }
        }
        // Restores the tint so later GUI draws are not colored by the last prompt.
        GUI.color = Color.white;
    }

    private void DrawGameOverGUI()
    {
        string finishMessage = null;
        if (mealCompletedCount == 0)
        {
            finishMessage = "You didn't complete any meals!";
        }
        else if (mealCompletedCount == 1)
        {
            finishMessage = "You only managed to complete 1 meal!";
        }
        else
        {
            finishMessage = "You managed to complete " + mealCompletedCount + " meals!";
        }

        GUILayout.Label(finishMessage, "FinalMessage");
        if (GUILayout.Button("Finished", "FinishButton"))
        {
            finishMiniGame();
        }
    }
}
