/*
 * Spawns falling ingredients from a pool, alternating between the left and right hands. Initialise
 * must run first: it builds six instances per ingredient prefab, places four starting ingredients,
 * counts how many meals use each ingredient and starts the spawn timer. UpdateSpawnLogic then
 * spawns an ingredient each time the timer elapses. UpdateSpawner records which pooled ingredients
 * sit in the bowl and how many of each kind are there. getRandomIndex uses those counts so that
 * ingredients used by many meals come up more often and ingredients already in the bowl come up
 * less.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnControl : MonoBehaviour
{
    /// <summary>
    /// Number of instances created per ingredient prefab, and so the most of one kind that can be
    /// out at once.
    /// </summary>
    private const int MAX_INSTANCE_COUNT = 6;
    private const int SPAWN_CHANCE_INCREASE = 3;
    private const int SPAWN_CHANCE_DECREASE = 30;
    private const int DEFAULT_SPAWN_CHANCE = 10;
    private const int MIN_SPAWN_CHANCE = 5;

    private string[] ingredientList;
    private List<Food> ingredientInstances;
    private Dictionary<string, ChanceValue> spawnChances;

    [SerializeField]
    private Hand left;

    [SerializeField]
    private Hand right;

    [SerializeField]
    private float deltaTimeBetweenSpawns;

    [SerializeField]
    private float timeBetweenSpawns = 1f;

    [SerializeField]
    private float minimumTimeBetweenSpawns;

    private Timer spawnTimer;

    [SerializeField]
    private float minGravity;

    [SerializeField]
    private float maxGravity = 0.2f;

    private bool leftOn;

    /// <summary>
    /// Makes the first UpdateSpawnLogic call spawn at once instead of waiting a full interval.
    /// </summary>
    private bool firstUpdateFlag = true;

    public void Initialise()
    {
        this.loadIngredients();
		this.moveStartingIngredients();
        this.determineSpawnChance();

        // Challenge mode spawn rate modifications
        if (NoticeBoardMessageManager.Instance.PlayingChallenge)
        {
            Debug.Log("OldTime: " + this.timeBetweenSpawns);
            // Challenge mode shortens the starting interval by 20%, so 1 s becomes 0.8 s.
            this.timeBetweenSpawns *= 0.8f;
            Debug.Log("NewTime: " + this.timeBetweenSpawns);
        }

        this.spawnTimer = new Timer(this.timeBetweenSpawns);
        this.leftOn = UnityEngine.Random.Range(0, 2) == 0;
        this.SpawningActive = true;
    }

    public void UpdateSpawnLogic()
    {
        if (!this.SpawningActive)
        {
            return;
        }

        // Adjust the time between spawns
        this.timeBetweenSpawns += this.deltaTimeBetweenSpawns * Time.deltaTime;

        // Limit at a minimum time between spawns
        this.timeBetweenSpawns = Mathf.Clamp(this.timeBetweenSpawns, this.minimumTimeBetweenSpawns, float.MaxValue);

        // Update spawn timer
        this.spawnTimer.TimerLength = this.timeBetweenSpawns;
        // The timer length follows the interval every frame, so a negative deltaTimeBetweenSpawns
        // shortens the gaps over time until the clamp holds them at minimumTimeBetweenSpawns.
        if (this.spawnTimer.Tick(true) || this.firstUpdateFlag)
        {
            this.firstUpdateFlag = false;
            spawnRandomIngredient();
        }
    }

    public bool SpawningActive
    {
        get; private set;
    }

    /// <summary>
    /// bowlContents is expected to hold the colliders now in the bowl, and every collider name must
    /// be a key of spawnChances (a meal ingredient), or the indexer at the end throws
    /// KeyNotFoundException.
    /// </summary>
    public void UpdateSpawner(Collider2D[] bowlContents)
    {
        List<Food> activeIngredients = getActiveIngredients();
        bool isInBowl;
        
        // If the bowl is empty
        if (bowlContents.Length == 0)
        {
            // Set all active ingredients as not in bowl
            for (int i = 0; i < activeIngredients.Count; i++)
            {
                activeIngredients[i].SetInBowl(false);
            }
        }
        // Otherwise, set in bowl status according to bowl contents
        else
        {
            for (int i = 0; i < activeIngredients.Count; i++)
            {
                isInBowl = false;
                for (int j = 0; j < bowlContents.Length; j++)
                {
                    if (activeIngredients[i].gameObject == bowlContents[j].gameObject)
                    {
                        isInBowl = true;
                        break;
                    }
                }

                activeIngredients[i].SetInBowl(isInBowl);
            }
        }
        
        // Reset all degrade values 
        foreach(KeyValuePair<string, ChanceValue> pair in this.spawnChances)
        {
            // DiminishValue is rebuilt from zero on each call, so afterwards it equals the number
            // of bowl colliders with that name.
            pair.Value.DiminishValue = 0;
        }


        // Determine decrease in spawn chance for each ingredient currently in bowl;
        for (int i = 0; i < bowlContents.Length; i++)
        {
            this.spawnChances[bowlContents[i].name].DiminishValue++;
        }
    }

    public void ToggleSpawning()
    {
        this.SpawningActive = !this.SpawningActive;
    }

    private void loadIngredients()
    {
        // Load ingredient prefabs resources
        GameObject[] ingredientPrefabs = Resources.LoadAll<GameObject>("Prefabs/Cooking/Ingredients/");

        // Store a list of the ingredient resource names
        this.ingredientList = new string[ingredientPrefabs.Length];
        // Capacity is six slots per prefab, so 8 prefabs give 48 instances.
        this.ingredientInstances = new List<Food>(this.ingredientList.Length * MAX_INSTANCE_COUNT);

        // For each ingredient
        GameObject temp = null;
        Food food = null;
        for (int i = 0; i < ingredientPrefabs.Length; i++)
        {
            this.ingredientList[i] = ingredientPrefabs[i].name;

            // Create a defined amount of instances
            temp = (GameObject)Instantiate(ingredientPrefabs[i]);
            // Stripping "(Clone)" keeps instance names equal to prefab names, which the name
            // lookups here and in Meal depend on.
            temp.name = temp.name.Replace("(Clone)", string.Empty);
            food = temp.GetComponent<Food>();
            // Only the first copy is pool-initialised; the other five are cloned from it, so they
            // start from its state.
            food.PoolInitialize();
            this.ingredientInstances.Add(food);
            for (int j = 0; j < MAX_INSTANCE_COUNT - 1; j++)
            {
                food = (Food)Instantiate(food);
                food.name = food.name.Replace("(Clone)", string.Empty);
                this.ingredientInstances.Add(food);
            }
        }
    }

    private void moveStartingIngredients()
    {
        string[] moveIng = new string[4];
        moveIng[0] = "Cheese";
        moveIng[1] = "Potatoes";
        moveIng[2] = "Meat";
        moveIng[3] = "Sauce";

        GameObject go = null;
        // The four items are laid out left to right at x = 0.85, 2.85, 4.85 and 6.85; an item with
        // no free instance is skipped without advancing x.
        Vector2 refPos = new Vector2(0.85f, 0.26f);
        for (int i = 0; i < moveIng.Length; i++)
        {
            go = this.getPoolIngredient(moveIng[i]);

            if (go != null)
            {
                Food food = go.GetComponent<Food>();
                food.Initialize(0.5f);
                go.transform.position = refPos;

                refPos.x += 2f;
            }
        }
    }
    private List<Food> getActiveIngredients()
    {
        List<Food> tempList = new List<Food>(MAX_INSTANCE_COUNT * 5);
        for (int i = 0; i < this.ingredientInstances.Count; i++)
        {
            if (this.ingredientInstances[i].gameObject.activeSelf == true)
            {
                tempList.Add(this.ingredientInstances[i]);
            }
        }

        return tempList;
    }

    private GameObject getPoolIngredient(string name)
    {
        for (int i = 0; i < this.ingredientInstances.Count; i++)
        {
            // Claims the first free instance by setting IsActive, so repeated calls hand out
            // different instances. Once all six of a name are taken, it logs an error and returns
            // null.
            if (this.ingredientInstances[i].name == name && this.ingredientInstances[i].IsActive == false)
            {
                this.ingredientInstances[i].IsActive = true;
                return this.ingredientInstances[i].gameObject;
            }
        }

        Debug.LogError("Ingredient instance '" + name + "' could not be found.");
        return null;
    }

    /// <summary>
    /// BaseValue counts extra meal appearances: the first appearance adds an entry with 0 and each
    /// later one adds 1, so an ingredient used in three meals ends with 2. Ingredients used in no
    /// meal get no entry.
    /// </summary>
    private void determineSpawnChance()
    {
        // Add all needed values
        this.spawnChances = new Dictionary<string, ChanceValue>();

        // Increase count by amount of ingredients in current combinations
        Meal[] meals = Resources.LoadAll<Meal>("Prefabs/Cooking/Meals");
        for (int i = 0; i < meals.Length; i++)
        {
            GameObject[] ingredients = meals[i].Ingredients;
            for (int j = 0; j < ingredients.Length; j++)
            {
                // If this ingredient has already existed in a previous meal
                if (this.spawnChances.ContainsKey(ingredients[j].name))
                {
                    // Increase value by 1
                    this.spawnChances[ingredients[j].name].BaseValue++;
                }
                else
                {
                    // If this ingredient doesn't exist, add it
                    this.spawnChances.Add(ingredients[j].name, new ChanceValue());
                }
            }
        }
    }

    private void spawnRandomIngredient()
    {
        // Get an active ingredient instance
        GameObject food = null;
        // Keeps drawing indices until the drawn ingredient still has a free instance; each miss
        // logs an error from getPoolIngredient.
        while (food == null)
        {
            int i = this.getRandomIndex();
            food = this.getPoolIngredient(this.ingredientList[i]);
        }
        
        // Translate to hand 
        if (this.leftOn)
        {
            // Flipping the flag sends the next spawn to the other hand.
            this.leftOn = false;
            left.DropSomething(food, new Vector2(minGravity, maxGravity));
        }
        else
        {
            this.leftOn = true;
            right.DropSomething(food, new Vector2(minGravity, maxGravity));
        }
    }

    /// <summary>
    /// Rolls once per meal ingredient in dictionary order, and the first roll to succeed wins, so
    /// earlier keys get the first chance. A key with no loaded prefab of that name never wins. If
    /// no roll wins, the result is a uniform pick over every loaded ingredient, including ones used
    /// by no meal.
    /// </summary>
    private int getRandomIndex()
    {
        bool isFound = false;
        int foundIndex = -1;

        int defaultChance = DEFAULT_SPAWN_CHANCE;
        int baseValue;
        int diminishValue;

        foreach (string s in this.spawnChances.Keys)
        {
            defaultChance = DEFAULT_SPAWN_CHANCE;
            baseValue = this.spawnChances[s].BaseValue * SPAWN_CHANCE_INCREASE;
            diminishValue = this.spawnChances[s].DiminishValue * SPAWN_CHANCE_DECREASE;
            // The roll size is 10 - 3 * BaseValue + 30 * DiminishValue, with a floor of 5.
            // Example: BaseValue 2 with none in the bowl gives 4, which is raised to 5 for a 1 in
            // 5 roll; BaseValue 0 with one in the bowl gives 40, a 1 in 40 roll.
            defaultChance -= baseValue;
            defaultChance += diminishValue;

            // Raise a spawn chance below the minimum to the minimum
            if (defaultChance < MIN_SPAWN_CHANCE)
            {
                defaultChance = MIN_SPAWN_CHANCE;
            }

            // The integer Range excludes its maximum, so this hits with probability 1 /
            // defaultChance.
            if (UnityEngine.Random.Range(0, defaultChance) == 0)
            {
                // Log index of the ingredient to spawn from it's name
                for (int j = 0; j < this.ingredientList.Length; j++)
                {
                    if (s == this.ingredientList[j])
                    {
                        isFound = true;
                        foundIndex = j;

                        break;
                    }
                }
            }

            if (isFound)
            {
                break;
            }
        }

        if (!isFound)
        {
            foundIndex = UnityEngine.Random.Range(0, this.ingredientList.Length);
        }

        return foundIndex;
    }

    /// <summary>
    /// A class rather than a struct, so entries can be changed in place through the dictionary and
    /// through pair.Value.
    /// </summary>
    private class ChanceValue
    {
        public int BaseValue;
        public int DiminishValue;
    }
}
